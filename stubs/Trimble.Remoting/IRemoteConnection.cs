// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;

namespace Trimble.Remoting
{
    /// <summary>
    /// One call on a channel: the values written form the message, the values read come from the
    /// message of the other side, in the same order.
    /// </summary>
    public interface IRemoteConnection : IDisposable
    {
        void Serialize<T>(T value);

        void Deserialize<T>(out T value);
    }
}
