// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;
using Trimble.Remoting.Channels;

namespace Trimble.Remoting.Proxies
{
    /// <summary>
    /// Base of the generated proxies: each call opens a command on the channel, writes the
    /// request into it and reads the response back.
    /// </summary>
    public abstract class RemotingProxy
    {
        protected RemotingProxy(RemotingProxySetup setup)
        {
            if (setup == null)
            {
                throw new ArgumentNullException(nameof(setup));
            }

            Channel = setup.Channel;
            ObjectId = setup.ObjectId;
        }

        public long ObjectId { get; }

        internal RemotingChannel Channel { get; }

        protected IRemoteConnection NewCommand(CommandType commandType)
        {
            return Channel.NewCommand(commandType);
        }
    }
}
