/*
 * Registers the remoting marshaler for the new-snippet event handler interface, pairing it with
 * its generated host and proxy factories; the empty body defers everything to the base.
 */
using System.Runtime.Remoting;
using Tekla.Technology.Akit.Internal.RemotingPrivate.Hosts;
using Tekla.Technology.Akit.Internal.RemotingPrivate.Proxies;
using Trimble.Remoting;
using Trimble.Remoting.CodeGeneration;

namespace Tekla.Technology.Akit.Internal
{
    [RemotingServiceMarshaler(typeof(INewFormScriptSnippetEventHandler))]
    internal class NewFormScriptSnippetEventHandlerMarshaler :
        GeneratedRemotingServiceMarshaler<
            INewFormScriptSnippetEventHandler,
            INewFormScriptSnippetEventHandlerRemotingHostFactory, INewFormScriptSnippetEventHandlerRemotingProxyFactory>
    { }
}
