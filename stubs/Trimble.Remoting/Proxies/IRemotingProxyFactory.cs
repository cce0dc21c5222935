// Stand-in for the outside remoting framework that the generated hosts and proxies call.
namespace Trimble.Remoting.Proxies
{
    public interface IRemotingProxyFactory
    {
        object CreateProxy(RemotingProxySetup setup);
    }
}
