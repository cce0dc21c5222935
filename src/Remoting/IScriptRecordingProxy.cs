namespace Tekla.Technology.Akit.Remoting
{
    /// <summary>
    /// A recorder registered with the host's script service; it adds nothing to IScript.
    /// </summary>
    public interface IScriptRecordingProxy : IScript
    {
    }
}
