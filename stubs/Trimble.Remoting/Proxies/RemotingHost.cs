// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;
using Trimble.Remoting.Channels;
using Trimble.Remoting.Channels.Messages;

namespace Trimble.Remoting.Proxies
{
    /// <summary>
    /// Base of the generated hosts: reads the request header, finds the member by its token or,
    /// when the caller has none yet, by its signature, and lets the generated code run it. A
    /// member the host does not know is answered with the exception its lookup throws.
    /// </summary>
    public abstract class RemotingHost : IRemotingHost
    {
        protected RemotingHost(RemotingHostSetup setup)
        {
            if (setup == null)
            {
                throw new ArgumentNullException(nameof(setup));
            }

            RealObject = setup.RealObject;
        }

        protected object RealObject { get; }

        protected abstract string[] Signatures { get; }

        protected abstract void InvokeMemberCore(IRemoteConnection c, Int32 memberToken);

        void IRemotingHost.InvokeMember(IRemoteConnection connection)
        {
            InvokeMemberRequest.DeserializeHeader(connection, out _, out int memberToken, out string signature);

            string[] signatures = Signatures;
            if (memberToken <= 0 || memberToken > signatures.Length || signatures[memberToken - 1] != signature)
            {
                memberToken = Array.IndexOf(signatures, signature) + 1;
            }

            try
            {
                InvokeMemberCore(connection, memberToken);
            }
            catch (Exception ex)
            {
                (connection as ChannelConnection)?.ClearOutput();
                InvokeMemberResponse.SerializeHeader(connection, memberToken, ex);
            }
        }
    }
}
