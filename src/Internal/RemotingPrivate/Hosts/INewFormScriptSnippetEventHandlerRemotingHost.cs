/*
 * Serves calls to a snippet handler across the remoting link: the single member, Invoke, reads the
 * sender and the event arguments from the connection, passes them to the real handler and answers
 * with a header that is empty on success or carries the exception thrown while reading or
 * handling.
 */
namespace Tekla.Technology.Akit.Internal.RemotingPrivate.Hosts
{
    using System;
    using Trimble.Remoting;
    using Trimble.Remoting.Channels.Messages;
    using Trimble.Remoting.Proxies;

    internal class INewFormScriptSnippetEventHandlerRemotingHost : RemotingHost
    {
        protected override string[] Signatures { get; } =
        {
            "Invoke(System.Object,Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventArgs);void;Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler"
        };

        public INewFormScriptSnippetEventHandlerRemotingHost(RemotingHostSetup setup) : base(setup)
        {
        }

        #region Invoke delegates

        private void Invoke_0001(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                Object sender;
                // sender is read before e because the proxy writes them in that order.
                c.Deserialize(out sender);
                INewFormScriptSnippetEventArgs e;
                c.Deserialize(out e);

                ((INewFormScriptSnippetEventHandler)RealObject).Invoke(sender, e);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

#endregion

        protected override void InvokeMemberCore(IRemoteConnection c, Int32 memberToken)
        {
            switch (memberToken)
            {
                //void INewFormScriptSnippetEventHandler.Invoke(System.Object sender, Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventArgs e)
                case 1:
                    Invoke_0001(c, memberToken);
                    break;
                default:
                    // Any token other than 1 throws here without writing a response.
                    throw new InvalidOperationException("Target member not found.");
            }
        }
    }

    internal sealed class INewFormScriptSnippetEventHandlerRemotingHostFactory : IRemotingHostFactory
    {
        public IRemotingHost CreateProxy(RemotingHostSetup setup)
        {
            return new INewFormScriptSnippetEventHandlerRemotingHost(setup);
        }
    }
}
