/*
 * Registers a remoting marshaler for IScript, built through the generic base class from the
 * generated host and proxy factories for that interface.
 */
using Trimble.Remoting;
using Trimble.Remoting.CodeGeneration;

using Tekla.Technology.Akit.RemotingPrivate.Hosts;
using Tekla.Technology.Akit.RemotingPrivate.Proxies;

namespace Tekla.Technology.Akit
{
    [RemotingServiceMarshaler(typeof(IScript))]
    internal class ScriptMarshaler : GeneratedRemotingServiceMarshaler<IScript, IScriptRemotingHostFactory, IScriptRemotingProxyFactory>
    {
    }
}
