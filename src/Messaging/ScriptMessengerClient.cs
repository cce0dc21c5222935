using System;

namespace Tekla.Technology.Akit.Messaging
{
    /// <summary>
    /// A script messenger client that can communicate with a script messenger server and vice versa.
    /// </summary>
    public sealed class ScriptMessengerClient
    {
        /// <summary>
        /// Creates a new instance of script messenger client using the specified script command that will be invoked
        /// when remote calls invokes methods in the command.
        /// </summary>
        /// <param name="command">IScript that will be invoked during remote calls.</param>
        public ScriptMessengerClient(IScript command)
        {
            // Each client owns its own messenger window, which the remote side uses to find and
            // call back this client.
            Messenger = ScriptMessenger.Create(command);
        }

        internal ScriptMessenger Messenger { get; }

        /// <summary>Gets the version of messenger on remote application.</summary>
        /// <param name="processId">Remote process ID.</param>
        /// <returns>An integer representing version of remote messenger.</returns>
        /// <remarks>
        /// The remote messaging messenger might be of different version than the local messaging messenger since older version of Tekla Structures
        /// might be driven by messenger created from newer version of Akit, or vice versa. Use <see cref="GetVersion(int)"/> to retrieve version
        /// number of remote messenger and use that to gauge the feature wanted from remote. If remote messenger is of a different version, feature
        /// might not be available and automation’s behavior might be different.
        /// </remarks>
        public int GetVersion(int processId)
        {
            // The domain ID defaults to 1, so this finds only a messenger created in domain 1 of
            // the remote process.
            var hwnd = ScriptMessenger.GetMessengerHandle(processId);
            return Messenger.GetVersion(hwnd);
        }

        /// <summary>
        /// Subscribes this client for event messages from remote application.
        /// </summary>
        /// <param name="processId">ID of remote process to subscribe to.</param>
        /// <returns>True if successfully subscribed, false otherwise.</returns>
        public bool Subscribe(int processId)
        {
            // Finds the remote messenger window by process ID, again assuming domain 1.
            var subscribee = ScriptMessenger.GetMessengerHandle(processId);
            return Messenger.Subscribe(subscribee);
        }

        /// <summary>
        /// Unsubscribes this client from event messages from remote application.
        /// </summary>
        /// <param name="processId">Process ID that was subscribed to.</param>
        /// <returns>True if successfully unsubscribed, false otherwise.</returns>
        public bool Unsubscribe(int processId)
        {
            // The handle is looked up again, so unsubscribing works even when the remote window
            // was recreated; a missing window gives false.
            var subscribee = ScriptMessenger.GetMessengerHandle(processId);
            return Messenger.Unsubscribe(subscribee);
        }

        /// <summary>Gets the version of messenger on remote application.</summary>
        /// <param name="hwnd">Window handle to remote script.</param>
        /// <returns>An integer representing version of remote messenger.</returns>
        /// <remarks>
        /// The remote messaging messenger might be of different version than the local messaging messenger since older version of Tekla Structures
        /// might be driven by messenger created from newer version of Akit, or vice versa. Use <see cref="GetVersion(IntPtr)"/> to retrieve version
        /// number of remote messenger and use that to gauge the feature wanted from remote. If remote messenger is of a different version, feature
        /// might not be available and automation’s behavior might be different.
        /// </remarks>
        public int GetVersion(IntPtr hwnd)
        {
            return Messenger.GetVersion(hwnd);
        }

        /// <summary>
        /// Subscribes to event messages from the specified subscribee.
        /// </summary>
        /// <param name="subscribee">
        /// Script messenger to be subscribed to. This could be the script messenger of remote Tekla Structures, or form script dialog hosted
        /// by remote Tekla Structures.
        /// </param>
        /// <returns>True if successfully subscribed, false otherwise.</returns>
        public bool Subscribe(IntPtr subscribee)
        {
            // Used for messengers outside domain 1, such as a form script dialog, whose handle the
            // caller already has.
            return Messenger.Subscribe(subscribee);
        }

        /// <summary>
        /// Unsubscribes from event messages from the specified subscribee.
        /// </summary>
        /// <param name="subscribee">Subscribee from which to unsubscribe.</param>
        /// <returns>True if successfully unsubscribed, false otherwise.</returns>
        public bool Unsubscribe(IntPtr subscribee)
        {
            return Messenger.Unsubscribe(subscribee);
        }


        /// <summary>Gets a remote adapter to IScript messenger of remote application.</summary>
        /// <param name="processId">Remote process ID.</param>
        /// <returns>Adapter of IScript used to communicate to remote IScript messenger.</returns>
        public IScript GetRemoteScriptAdapter(int processId)
        {
            // Calls on the returned adapter go synchronously to the remote messenger in domain 1
            // of that process.
            var hwnd = ScriptMessenger.GetMessengerHandle(processId);
            return Messenger.GetRemoteScriptAdapter(hwnd);
        }
    }
}
