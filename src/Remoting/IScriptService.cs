/*
 * Declares what a host exposes remotely: its version, process id and directories, the script
 * command, the recording proxy factory and its type name, and proxy registration.
 */
namespace Tekla.Technology.Akit.Remoting
{
    /// <summary>
    /// The script service a host publishes for other processes.
    /// </summary>
    public interface IScriptService
    {
        int GetVersion();

        int GetProcessId();

        string GetBaseDirectory();

        string GetAkit5Location();

        string GetScriptRecordingProxyFactoryTypeName();

        IScript GetScriptCommand();

        IScriptRecordingProxyFactory GetScriptRecordingProxyFactory();

        void RegisterScriptRecordingProxy(IScriptRecordingProxy proxy);

        void UnregisterScriptRecordingProxy(IScriptRecordingProxy proxy);
    }
}
