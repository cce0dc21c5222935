// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Trimble.Remoting.CodeGeneration;

namespace Trimble.Remoting.Channels
{
    /// <summary>
    /// Finds the [RemotingServiceMarshaler] class of an interface in the loaded assemblies.
    /// </summary>
    internal static class RemotingServiceMarshalers
    {
        private static readonly object Sync = new object();
        private static readonly HashSet<Assembly> ScannedAssemblies = new HashSet<Assembly>();
        private static readonly Dictionary<Type, Type> MarshalerTypes = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, IServiceMarshaler> Marshalers = new Dictionary<Type, IServiceMarshaler>();

        /// <summary>
        /// The marshaler of the interface, or null when it has none and crosses by value.
        /// </summary>
        public static IServiceMarshaler Find(Type serviceType)
        {
            if (!serviceType.IsInterface)
            {
                return null;
            }

            lock (Sync)
            {
                if (Marshalers.TryGetValue(serviceType, out IServiceMarshaler marshaler))
                {
                    return marshaler;
                }

                ScanLoadedAssemblies();
                if (!MarshalerTypes.TryGetValue(serviceType, out Type marshalerType))
                {
                    return null;
                }

                marshaler = Activator.CreateInstance(marshalerType, nonPublic: true) as IServiceMarshaler;
                if (marshaler == null)
                {
                    throw new InvalidOperationException($"{marshalerType.FullName} is not a generated remoting service marshaler.");
                }

                Marshalers.Add(serviceType, marshaler);
                return marshaler;
            }
        }

        private static void ScanLoadedAssemblies()
        {
            Assembly framework = typeof(RemotingServiceMarshalerAttribute).Assembly;
            string frameworkName = framework.GetName().Name;

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!ScannedAssemblies.Add(assembly) || assembly.IsDynamic)
                {
                    continue;
                }

                if (assembly != framework && !assembly.GetReferencedAssemblies().Any(name => name.Name == frameworkName))
                {
                    continue;
                }

                foreach (Type type in GetTypes(assembly))
                {
                    var attribute = type.GetCustomAttribute<RemotingServiceMarshalerAttribute>(inherit: false);
                    if (attribute != null)
                    {
                        MarshalerTypes[attribute.ServiceType] = type;
                    }
                }
            }
        }

        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(type => type != null);
            }
        }
    }
}
