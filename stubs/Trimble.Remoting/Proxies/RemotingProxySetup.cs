// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using Trimble.Remoting.Channels;

namespace Trimble.Remoting.Proxies
{
    /// <summary>
    /// What a proxy is created with: the channel its calls travel on and the id of the object
    /// they reach.
    /// </summary>
    public sealed class RemotingProxySetup
    {
        internal RemotingProxySetup(RemotingChannel channel, long objectId)
        {
            Channel = channel;
            ObjectId = objectId;
        }

        internal long ObjectId { get; }

        internal RemotingChannel Channel { get; }
    }
}
