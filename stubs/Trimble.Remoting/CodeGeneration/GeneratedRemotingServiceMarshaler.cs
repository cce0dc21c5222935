// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;
using Trimble.Remoting.Proxies;

namespace Trimble.Remoting.CodeGeneration
{
    /// <summary>
    /// Base of the [RemotingServiceMarshaler] classes: creates the generated host for a published
    /// object and the generated proxy for an object id through the two factories.
    /// </summary>
    public abstract class GeneratedRemotingServiceMarshaler<TService, THostFactory, TProxyFactory> : IServiceMarshaler
        where TService : class
        where THostFactory : IRemotingHostFactory
        where TProxyFactory : IRemotingProxyFactory
    {
        private readonly IRemotingHostFactory _hostFactory;
        private readonly IRemotingProxyFactory _proxyFactory;

        protected GeneratedRemotingServiceMarshaler()
        {
            _hostFactory = (IRemotingHostFactory)Activator.CreateInstance(typeof(THostFactory), nonPublic: true);
            _proxyFactory = (IRemotingProxyFactory)Activator.CreateInstance(typeof(TProxyFactory), nonPublic: true);
        }

        Type IServiceMarshaler.ServiceType => typeof(TService);

        IRemotingHost IServiceMarshaler.CreateHost(RemotingHostSetup setup) => _hostFactory.CreateProxy(setup);

        object IServiceMarshaler.CreateProxy(RemotingProxySetup setup) => (TService)_proxyFactory.CreateProxy(setup);
    }

    internal interface IServiceMarshaler
    {
        Type ServiceType { get; }

        IRemotingHost CreateHost(RemotingHostSetup setup);

        object CreateProxy(RemotingProxySetup setup);
    }
}
