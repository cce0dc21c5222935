// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Trimble.Remoting.Channels.Messages;
using Trimble.Remoting.CodeGeneration;
using Trimble.Remoting.Proxies;

namespace Trimble.Remoting.Channels
{
    /// <summary>
    /// An in-process channel. Each call travels as bytes from a proxy to the host registered
    /// under the proxy's object id and the answer travels back, on the calling thread. An object
    /// declared as an interface with a [RemotingServiceMarshaler] crosses by reference: a host
    /// on the sending side, a proxy on the receiving side. Anything else is copied.
    /// </summary>
    public sealed class RemotingChannel
    {
        private readonly object _sync = new object();
        private readonly Dictionary<long, IRemotingHost> _hosts = new Dictionary<long, IRemotingHost>();
        private readonly Dictionary<PublishedObject, long> _objectIds = new Dictionary<PublishedObject, long>();
        private readonly Dictionary<long, object> _proxies = new Dictionary<long, object>();
        private long _lastObjectId;

        /// <summary>
        /// Publishes the object as the service interface T and returns a proxy through which
        /// calls reach it over this channel.
        /// </summary>
        public T Connect<T>(T service) where T : class
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }

            if (RemotingServiceMarshalers.Find(typeof(T)) == null)
            {
                throw new ArgumentException($"{typeof(T).FullName} has no remoting service marshaler.", nameof(service));
            }

            byte[] message;
            using (var sender = new ChannelConnection(this, new byte[0]))
            {
                sender.Serialize(service);
                message = sender.ToArray();
            }

            using (var receiver = new ChannelConnection(this, message))
            {
                receiver.Deserialize(out T proxy);
                return proxy;
            }
        }

        internal IRemoteConnection NewCommand(CommandType commandType)
        {
            if (commandType != CommandType.CallWriteResponse)
            {
                throw new ArgumentOutOfRangeException(nameof(commandType));
            }

            return new ChannelConnection(this);
        }

        /// <summary>
        /// Hands a request to the host of its object id and returns the host's answer. No lock
        /// is held while the host runs, so it may call back through the channel.
        /// </summary>
        internal byte[] Dispatch(byte[] request)
        {
            long objectId;
            int memberToken;
            using (var header = new ChannelConnection(this, request))
            {
                InvokeMemberRequest.DeserializeHeader(header, out objectId, out memberToken, out _);
            }

            IRemotingHost host;
            lock (_sync)
            {
                _hosts.TryGetValue(objectId, out host);
            }

            using (var connection = new ChannelConnection(this, request))
            {
                if (host == null)
                {
                    InvokeMemberResponse.SerializeHeader(connection, memberToken, new InvalidOperationException("Target object not found."));
                }
                else
                {
                    host.InvokeMember(connection);
                }

                return connection.ToArray();
            }
        }

        /// <summary>
        /// The object id of an object sent by reference: the same id each time the same object
        /// is sent as the same interface, a proxy of this channel keeps its own id.
        /// </summary>
        internal long Export(object value, IServiceMarshaler marshaler)
        {
            if (value is RemotingProxy proxy && proxy.Channel == this)
            {
                return proxy.ObjectId;
            }

            var key = new PublishedObject(value, marshaler.ServiceType);
            lock (_sync)
            {
                if (!_objectIds.TryGetValue(key, out long objectId))
                {
                    objectId = ++_lastObjectId;
                    _hosts.Add(objectId, marshaler.CreateHost(new RemotingHostSetup(value)));
                    _objectIds.Add(key, objectId);
                }

                return objectId;
            }
        }

        /// <summary>
        /// The proxy of an object id received by reference, one per id.
        /// </summary>
        internal object Import(long objectId, IServiceMarshaler marshaler)
        {
            lock (_sync)
            {
                if (!_proxies.TryGetValue(objectId, out object proxy))
                {
                    proxy = marshaler.CreateProxy(new RemotingProxySetup(this, objectId));
                    _proxies.Add(objectId, proxy);
                }

                return proxy;
            }
        }

        /// <summary>
        /// An object by reference identity together with the interface it was published as.
        /// </summary>
        private struct PublishedObject : IEquatable<PublishedObject>
        {
            private readonly object _value;
            private readonly Type _serviceType;

            public PublishedObject(object value, Type serviceType)
            {
                _value = value;
                _serviceType = serviceType;
            }

            public bool Equals(PublishedObject other) => ReferenceEquals(_value, other._value) && _serviceType == other._serviceType;

            public override bool Equals(object obj) => obj is PublishedObject other && Equals(other);

            public override int GetHashCode() => RuntimeHelpers.GetHashCode(_value) ^ _serviceType.GetHashCode();
        }
    }
}
