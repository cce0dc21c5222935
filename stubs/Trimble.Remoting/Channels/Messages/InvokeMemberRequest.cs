// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;

namespace Trimble.Remoting.Channels.Messages
{
    /// <summary>
    /// The header of a call: the object it goes to, the member token the caller knows (zero
    /// before the first answer) and the member's signature. The arguments follow it.
    /// </summary>
    public static class InvokeMemberRequest
    {
        public static void SerializeHeader(IRemoteConnection connection, long objectId, int memberToken, string signature)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            connection.Serialize(objectId);
            connection.Serialize(memberToken);
            connection.Serialize(signature);
        }

        internal static void DeserializeHeader(IRemoteConnection connection, out long objectId, out int memberToken, out string signature)
        {
            connection.Deserialize(out objectId);
            connection.Deserialize(out memberToken);
            connection.Deserialize(out signature);
        }
    }
}
