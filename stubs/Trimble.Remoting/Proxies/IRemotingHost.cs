// Stand-in for the outside remoting framework that the generated hosts and proxies call.
namespace Trimble.Remoting.Proxies
{
    /// <summary>
    /// The receiving end of an object id: answers the calls a channel hands to it.
    /// </summary>
    public interface IRemotingHost
    {
        /// <summary>
        /// Reads one request from the connection and writes its response.
        /// </summary>
        void InvokeMember(IRemoteConnection connection);
    }
}
