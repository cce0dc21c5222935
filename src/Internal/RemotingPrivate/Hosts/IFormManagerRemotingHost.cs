/*
 * Serves the IFormManager side of a remoting link: it receives calls made through the matching
 * proxy, reads their arguments from the connection, calls the real form manager and writes a
 * response. InvokeMemberCore picks a handler by member token; each handler reads the arguments in
 * the order the proxy wrote them, and any exception while reading or calling is written into the
 * response header instead of escaping. Only Invoke has a return value, written after a successful
 * header.
 */
namespace Tekla.Technology.Akit.Internal.RemotingPrivate.Hosts
{
    using System;
    using Trimble.Remoting;
    using Trimble.Remoting.Channels.Messages;
    using Trimble.Remoting.Proxies;

    internal class IFormManagerRemotingHost : RemotingHost
    {
        /// <summary>
        /// Listed in the order of the tokens 1 to 5 that InvokeMemberCore handles, and identical to
        /// the signature strings the proxy sends, so a change to a method must be made in both
        /// places.
        /// </summary>
        protected override string[] Signatures { get; } =
        {
            "RegisterAkitForm(Tekla.Technology.Akit.IAkitForm);void;Tekla.Technology.Akit.Internal.IFormManager",
            "UnregisterAkitForm(Tekla.Technology.Akit.IAkitForm);void;Tekla.Technology.Akit.Internal.IFormManager",
            "Invoke(System.String,System.String,System.String,Tekla.Technology.Akit.IFormCommand);System.Object;Tekla.Technology.Akit.Internal.IFormManager",
            "SubscribeNewFormScriptSnippetEvent(Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler);void;Tekla.Technology.Akit.Internal.IFormManager",
            "UnsubscribeNewFormScriptSnippetEvent(Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler);void;Tekla.Technology.Akit.Internal.IFormManager"
        };

        public IFormManagerRemotingHost(RemotingHostSetup setup) : base(setup)
        {
        }

        #region Invoke delegates

        private void Invoke_0001(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                IAkitForm akitForm;
                // Arguments must be read in exactly the order and count the proxy wrote them, or
                // every later read on the connection would be misaligned.
                c.Deserialize(out akitForm);

                ((IFormManager)RealObject).RegisterAkitForm(akitForm);
            }
            catch(Exception ex)
            {
                // After an error header the handler returns at once, so nothing follows it and the
                // caller receives no return value.
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0002(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                IAkitForm akitForm;
                c.Deserialize(out akitForm);

                ((IFormManager)RealObject).UnregisterAkitForm(akitForm);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0003(IRemoteConnection c, Int32 memberToken)
        {
            Object response;

            try
            {
                String groupName;
                c.Deserialize(out groupName);
                String formName;
                c.Deserialize(out formName);
                String controlName;
                c.Deserialize(out controlName);
                IFormCommand formCommand;
                c.Deserialize(out formCommand);

                // response is assigned only when the call succeeds, which is why it is serialized
                // outside the try.
                response = ((IFormManager)RealObject).Invoke(groupName, formName, controlName, formCommand);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            // Header first, then the returned object: the proxy reads them in that order, so
            // swapping them would break every Invoke call.
            InvokeMemberResponse.SerializeHeader(c, memberToken, null);

            c.Serialize(response);
        }

        private void Invoke_0004(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                INewFormScriptSnippetEventHandler handler;
                c.Deserialize(out handler);

                ((IFormManager)RealObject).SubscribeNewFormScriptSnippetEvent(handler);
            }
            catch(Exception ex)
            {
                InvokeMemberResponse.SerializeHeader(c, memberToken, ex);
                return;
            }

            InvokeMemberResponse.SerializeHeader(c, memberToken, null);
        }

        private void Invoke_0005(IRemoteConnection c, Int32 memberToken)
        {
            try
            {
                INewFormScriptSnippetEventHandler handler;
                c.Deserialize(out handler);

                ((IFormManager)RealObject).UnsubscribeNewFormScriptSnippetEvent(handler);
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
                //void IFormManager.RegisterAkitForm(Tekla.Technology.Akit.IAkitForm akitForm)
                case 1:
                    Invoke_0001(c, memberToken);
                    break;
                //void IFormManager.UnregisterAkitForm(Tekla.Technology.Akit.IAkitForm akitForm)
                case 2:
                    Invoke_0002(c, memberToken);
                    break;
                //System.Object IFormManager.Invoke(System.String groupName, System.String formName, System.String controlName, Tekla.Technology.Akit.IFormCommand formCommand)
                case 3:
                    Invoke_0003(c, memberToken);
                    break;
                //void IFormManager.SubscribeNewFormScriptSnippetEvent(Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler handler)
                case 4:
                    Invoke_0004(c, memberToken);
                    break;
                //void IFormManager.UnsubscribeNewFormScriptSnippetEvent(Tekla.Technology.Akit.Internal.INewFormScriptSnippetEventHandler handler)
                case 5:
                    Invoke_0005(c, memberToken);
                    break;
                default:
                    // An unknown token throws out of InvokeMemberCore without writing any response
                    // header.
                    throw new InvalidOperationException("Target member not found.");
            }
        }
    }

    /// <summary>
    /// Creates one host for each setup the remoting layer supplies.
    /// </summary>
    internal sealed class IFormManagerRemotingHostFactory : IRemotingHostFactory
    {
        public IRemotingHost CreateProxy(RemotingHostSetup setup)
        {
            return new IFormManagerRemotingHost(setup);
        }
    }
}
