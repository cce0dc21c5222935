/*
 * Builds client proxies for a host process's remoting services: the process id selects the IPC
 * channel, and the interface type name selects the object URI.
 */
using System;
using Tekla.Technology.Akit.Remoting.RemotingPrivate.Proxies;

namespace Tekla.Technology.Akit.Remoting
{
    internal static class AkitServiceFactory
    {
        private static readonly string Guid = "AF93615B-C606-41BB-9942-6A965D1CE444";

        public static T Create<T>(Int32 processId)
        {
            string channelName = GetChannelName(processId);
            string uri = $"ipc://{channelName}/{typeof(T).Name}";
            return (T)Activator.GetObject(typeof(T), uri);
        }

        public static string GetChannelName(Int32 processId)
        {
            return $"Akit5-{processId}-{Guid}";
        }

        public static IScriptService CreateScriptService(Int32 processId)
        {
            return Create<IScriptService>(processId);
        }
    }
}
