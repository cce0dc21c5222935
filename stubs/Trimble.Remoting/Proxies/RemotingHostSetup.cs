// Stand-in for the outside remoting framework that the generated hosts and proxies call.
namespace Trimble.Remoting.Proxies
{
    /// <summary>
    /// What a host is created with: the published object its calls run on.
    /// </summary>
    public sealed class RemotingHostSetup
    {
        internal RemotingHostSetup(object realObject)
        {
            RealObject = realObject;
        }

        internal object RealObject { get; }
    }
}
