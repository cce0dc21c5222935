// Stand-in for the outside remoting framework that the generated hosts and proxies call.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Trimble.Remoting.CodeGeneration;

namespace Trimble.Remoting.Channels
{
    /// <summary>
    /// One call as bytes. A command (the proxy's side) collects the request and sends it on its
    /// first read; the host's side reads the request and collects the response.
    /// </summary>
    /// <remarks>
    /// Each value is a tag byte: null; a copy (length and BinaryFormatter bytes); or a reference
    /// (the object id), used when the declared type has a [RemotingServiceMarshaler].
    /// </remarks>
    internal sealed class ChannelConnection : IRemoteConnection
    {
        private const byte NullValue = 0;
        private const byte CopiedValue = 1;
        private const byte ReferencedValue = 2;

        private readonly RemotingChannel _channel;
        private readonly bool _isCommand;
        private readonly MemoryStream _output = new MemoryStream();
        private readonly BinaryWriter _writer;
        private BinaryReader _reader;
        private bool _disposed;

        /// <summary>
        /// Creates a command whose first read sends what was written to the channel.
        /// </summary>
        internal ChannelConnection(RemotingChannel channel)
        {
            _channel = channel;
            _isCommand = true;
            _writer = new BinaryWriter(_output);
        }

        /// <summary>
        /// Creates the receiving side of a message.
        /// </summary>
        internal ChannelConnection(RemotingChannel channel, byte[] input)
        {
            _channel = channel;
            _writer = new BinaryWriter(_output);
            _reader = new BinaryReader(new MemoryStream(input, writable: false));
        }

        public void Serialize<T>(T value)
        {
            ThrowIfDisposed();
            if (_isCommand && _reader != null)
            {
                throw new InvalidOperationException("The request has already been sent.");
            }

            if (value == null)
            {
                _writer.Write(NullValue);
                return;
            }

            IServiceMarshaler marshaler = RemotingServiceMarshalers.Find(typeof(T));
            if (marshaler != null)
            {
                long objectId = _channel.Export(value, marshaler);
                _writer.Write(ReferencedValue);
                _writer.Write(objectId);
                return;
            }

            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                bytes = stream.ToArray();
            }

            _writer.Write(CopiedValue);
            _writer.Write(bytes.Length);
            _writer.Write(bytes);
        }

        public void Deserialize<T>(out T value)
        {
            ThrowIfDisposed();
            if (_reader == null)
            {
                _writer.Flush();
                byte[] response = _channel.Dispatch(_output.ToArray());
                _reader = new BinaryReader(new MemoryStream(response, writable: false));
            }

            byte tag = _reader.ReadByte();
            switch (tag)
            {
                case NullValue:
                    value = default(T);
                    break;
                case CopiedValue:
                    byte[] bytes = _reader.ReadBytes(_reader.ReadInt32());
                    using (var stream = new MemoryStream(bytes, writable: false))
                    {
                        value = (T)new BinaryFormatter().Deserialize(stream);
                    }
                    break;
                case ReferencedValue:
                    long objectId = _reader.ReadInt64();
                    IServiceMarshaler marshaler = RemotingServiceMarshalers.Find(typeof(T));
                    if (marshaler == null)
                    {
                        throw new InvalidOperationException($"{typeof(T).FullName} cannot be received by reference.");
                    }

                    value = (T)_channel.Import(objectId, marshaler);
                    break;
                default:
                    throw new InvalidDataException($"Unknown value tag {tag}.");
            }
        }

        /// <summary>
        /// The bytes written so far.
        /// </summary>
        internal byte[] ToArray()
        {
            _writer.Flush();
            return _output.ToArray();
        }

        /// <summary>
        /// Drops what was written, so that a failed answer can be replaced.
        /// </summary>
        internal void ClearOutput()
        {
            _writer.Flush();
            _output.SetLength(0);
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                _writer.Dispose();
                _reader?.Dispose();
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(ChannelConnection));
            }
        }
    }
}
