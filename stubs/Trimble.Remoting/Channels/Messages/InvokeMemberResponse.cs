// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;

namespace Trimble.Remoting.Channels.Messages
{
    /// <summary>
    /// The header of an answer: the member token the host found and the exception the call
    /// threw, if any. A return value follows it only when there was no exception.
    /// </summary>
    public static class InvokeMemberResponse
    {
        public static void SerializeHeader(IRemoteConnection connection, int memberToken, Exception ex)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            connection.Serialize(memberToken);
            try
            {
                connection.Serialize(ex);
            }
            catch (SerializationException)
            {
                // The exception cannot be copied; its type and message still reach the caller.
                connection.Serialize(new InvalidOperationException(ex.GetType().FullName + ": " + ex.Message));
            }
        }

        /// <summary>
        /// Reads the header and throws the exception the other side sent.
        /// </summary>
        public static void DeserializeHeader(IRemoteConnection connection, out int memberToken)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            connection.Deserialize(out memberToken);
            connection.Deserialize(out Exception ex);
            if (ex != null)
            {
                ExceptionDispatchInfo.Capture(ex).Throw();
            }
        }
    }
}
