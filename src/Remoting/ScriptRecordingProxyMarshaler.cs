/*
 * Ties IScriptRecordingProxy to its generated host and proxy factories through the marshaler
 * attribute; the empty class inherits all behaviour from its generic base.
 */
using Trimble.Remoting;
using Tekla.Technology.Akit.Remoting.RemotingPrivate.Hosts;
using Tekla.Technology.Akit.Remoting.RemotingPrivate.Proxies;

namespace Tekla.Technology.Akit.Remoting
{
    [RemotingServiceMarshaler(typeof(IScriptRecordingProxy))]
    internal class ScriptRecordingProxyMarshaler : Trimble.Remoting.CodeGeneration.GeneratedRemotingServiceMarshaler<IScriptRecordingProxy, IScriptRecordingProxyRemotingHostFactory, IScriptRecordingProxyRemotingProxyFactory>
    {
    }
}
