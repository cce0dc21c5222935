// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;

namespace Trimble.Remoting
{
    /// <summary>
    /// Marks the class that binds a service interface to its generated host and proxy factories.
    /// A value declared as that interface crosses a channel by reference.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class RemotingServiceMarshalerAttribute : Attribute
    {
        public RemotingServiceMarshalerAttribute(Type serviceType)
        {
            ServiceType = serviceType ?? throw new ArgumentNullException(nameof(serviceType));
        }

        public Type ServiceType { get; }
    }
}
