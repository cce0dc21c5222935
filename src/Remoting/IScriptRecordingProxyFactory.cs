/*
 * Declares a factory that wraps a recorder IScript in an IScriptRecordingProxy.
 */
namespace Tekla.Technology.Akit.Remoting
{
    public interface IScriptRecordingProxyFactory
    {
        IScriptRecordingProxy Create(IScript recorder);
    }
}
