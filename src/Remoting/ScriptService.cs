/*
 * Serves the host's remote API as one long-lived object. Simple getters report the process id,
 * base directory and assembly facts, and GetScriptCommand hands out a serializable wrapper around
 * the command singleton. Recording proxies supplied by clients are added to or removed from the
 * global ScriptRecorder.
 */
using System;
using System.Diagnostics;
using Tekla.Technology.Akit.Internal;
using Tekla.Technology.Akit.Remoting.RemotingPrivate.Hosts;

namespace Tekla.Technology.Akit.Remoting
{
    internal sealed class ScriptService : MarshalByRefObject, IScriptService
    {
        public int GetVersion() => 1;

        public int GetProcessId() => Process.GetCurrentProcess().Id;

        public string GetBaseDirectory() => AppDomain.CurrentDomain.BaseDirectory;

        public string GetAkit5Location() => typeof(ScriptService).Assembly.Location;

        public string GetScriptRecordingProxyFactoryTypeName() => typeof(ScriptRecordingProxyFactory).FullName;

        /// <summary>
        /// The wrapper is sent by value and carries the singleton in its field, rather than
        /// exposing the singleton directly.
        /// </summary>
        public IScript GetScriptCommand() => new SerializableScriptCommand(ScriptCommand.SingletonInstance);

        public IScriptRecordingProxyFactory GetScriptRecordingProxyFactory()
        {
            return new ScriptRecordingProxyFactory();
        }

        public void RegisterScriptRecordingProxy(IScriptRecordingProxy handler)
        {
            ScriptRecorder.Instance.RegisterEventHandler(handler);
        }

        public void UnregisterScriptRecordingProxy(IScriptRecordingProxy handler)
        {
            ScriptRecorder.Instance.UnregisterEventHandler(handler);
        }

        /// <summary>
        /// A null lease means the object never expires, so the singleton survives idle periods
        /// between client calls.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
