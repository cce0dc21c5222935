// Stand-in for the outside remoting framework that the generated hosts and proxies call.
namespace Trimble.Remoting.Channels
{
    public enum CommandType
    {
        /// <summary>
        /// A call that writes a request and waits for the response.
        /// </summary>
        CallWriteResponse,
    }
}
