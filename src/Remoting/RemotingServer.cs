/*
 * Publishes the script service from the host process, but only from the default AppDomain. It
 * registers one IPC channel named after the current process id, then exposes ScriptService under
 * the IScriptService type name, which is the address AkitServiceFactory builds. A second
 * Initialize in the same domain throws because the channel name is already taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Security.Principal;

namespace Tekla.Technology.Akit.Remoting
{
    internal static class RemotingServer
    {
        public static void Initialize()
        {
            if (!AppDomain.CurrentDomain.IsDefaultAppDomain())
            {
                return; // only for the main host
            }

            RegisterChannel(AkitServiceFactory.GetChannelName(Process.GetCurrentProcess().Id));
            // Singleton mode sends every client call to one ScriptService instance, and that
            // instance's null lease keeps it alive between calls.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ScriptService), typeof(IScriptService).Name, WellKnownObjectMode.Singleton);
        }

        private static void RegisterChannel(string channelName)
        {
            // The lookup matches the channel's "name" property, which is set below to the same
            // per-process string as the pipe name.
            if (ChannelServices.GetChannel(channelName) != null)
            {
                throw new InvalidOperationException($"Channel registration failed because the channel '{channelName}' exists already.");
            }

            // Full filtering lets clients hand in their recording proxies by reference, so only
            // processes of the current user may connect.
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;

            // The client sink serves outgoing calls from this process over the same channel, such
            // as calls on objects that clients passed in by reference.
            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();

            IDictionary channelProperties = new Dictionary<string, string>
            {
                ["portName"] = channelName,
                ["name"] = channelName,
                ["priority"] = "32",
                ["authorizedGroup"] = WindowsIdentity.GetCurrent().Name
            };

            IpcChannel channel = new IpcChannel(channelProperties, clientProvider, serverProvider);

            ChannelServices.RegisterChannel(channel, false);
        }
    }
}
