/*
 * Creates ScriptRecordingProxy instances; because the factory is [Serializable] and not
 * marshal-by-reference, it is copied to whoever receives it, so Create runs in the receiver's
 * process.
 */
using System;

namespace Tekla.Technology.Akit.Remoting
{
    [Serializable]
    public sealed class ScriptRecordingProxyFactory : IScriptRecordingProxyFactory
    {
        internal ScriptRecordingProxyFactory()
        {
        }

        public IScriptRecordingProxy Create(IScript recorder)
        {
            return new ScriptRecordingProxy(recorder);
        }
    }
}
