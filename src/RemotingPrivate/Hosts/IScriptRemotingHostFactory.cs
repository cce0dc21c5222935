namespace Tekla.Technology.Akit.RemotingPrivate.Hosts
{
    using Tekla.Technology.Akit.Remoting.RemotingPrivate.Hosts;
    using Trimble.Remoting.Proxies;

    /// <summary>
    /// IScriptRecordingProxy adds no member to IScript, so its generated host serves exactly the
    /// IScript signatures and is the host of a plain IScript as well.
    /// </summary>
    internal sealed class IScriptRemotingHostFactory : IRemotingHostFactory
    {
        public IRemotingHost CreateProxy(RemotingHostSetup setup)
        {
            return new IScriptRecordingProxyRemotingHost(setup);
        }
    }
}
