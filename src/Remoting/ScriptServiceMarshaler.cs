/*
 * Ties IScriptService to its generated remoting host and proxy factories through the marshaler
 * attribute; all behaviour comes from the generic base.
 */
using Tekla.Technology.Akit.Remoting.RemotingPrivate.Hosts;
using Tekla.Technology.Akit.Remoting.RemotingPrivate.Proxies;

namespace Tekla.Technology.Akit.Remoting
{
    [Trimble.Remoting.RemotingServiceMarshaler(typeof(IScriptService))]
    internal class ScriptServiceMarshaler : Trimble.Remoting.CodeGeneration.GeneratedRemotingServiceMarshaler<IScriptService, IScriptServiceRemotingHostFactory, IScriptServiceRemotingProxyFactory>
    {
    }
}
