using System;
using System.IO;

using Tekla.Technology.Akit.IO.Extensions;

namespace Tekla.Technology.Akit.IO
{
    /// <summary>
    /// An optimized implementation of the BinaryReader optomizing data usage.
    /// </summary>
    public sealed class VarIntBinaryReader : IBinaryReader
    {
        /// <summary>
        /// The internal instance of the BinaryReader.
        /// </summary>
        private readonly BinaryReader _reader;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        public VarIntBinaryReader(Stream stream)
        {
            // The BinaryReader takes over the stream, so disposing this reader closes it.
            _reader = new BinaryReader(stream);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~VarIntBinaryReader()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the reader.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Seeks the the specified position in the stream without advancing.
        /// </summary>
        /// <param name="offset">The number of bytes to move.</param>
        /// <param name="origin">The position to search from.</param>
        /// <returns>If the function succeeds, the return value is the current file position.</returns>
        public long Seek(long offset, SeekOrigin origin)
        {
            return _reader.BaseStream.Seek(offset, origin);
        }

        /// <summary>
        /// Peeks the next character, but doesn't move the position.
        /// </summary>
        /// <returns>The next character.</returns>
        public int PeekChar()
        {
            // Reads the variable-length form ReadChar uses, then goes back. Like BinaryReader, -1
            // at the end of the stream or when the stream cannot seek.
            Stream stream = _reader.BaseStream;
            if (!stream.CanSeek || stream.Position >= stream.Length)
            {
                return -1;
            }

            long position = stream.Position;
            try
            {
                return ReadChar();
            }
            finally
            {
                stream.Position = position;
            }
        }

        /// <summary>
        /// Reads a Boolean value from the current stream and advances the current position of the stream by one byte.
        /// </summary>
        /// <returns>A Boolean value read from the current stream.</returns>
        public bool ReadBoolean()
        {
            return _reader.ReadBoolean();
        }

        /// <summary>
        /// Reads the next byte from the current stream and advances the current position of the stream by one byte.
        /// </summary>
        /// <returns>The next byte read from the current stream.</returns>
        public byte ReadByte()
        {
            return _reader.ReadByte();
        }

        /// <summary>
        /// Reads the next byte from the current stream and advances the current position of the stream by one byte.
        /// </summary>
        /// <returns>The next byte read from the current stream.</returns>
        public sbyte ReadSByte()
        {
            return _reader.ReadSByte();
        }

        /// <summary>
        /// Reads a Unicode character stored as a variable-length integer from the current stream and advances the current position of the stream accordingly.
        /// </summary>
        /// <returns>A Unicode character read from the current stream.</returns>
        public char ReadChar()
        {
            // Keeps only the low 16 bits. The writer stores values 0 to 65535, so characters
            // round-trip, including each half of a surrogate pair.
            return (char)this.ReadVarUInt32();
        }

        /// <summary>
        /// Reads the specified number of Unicode character from the current stream, advancing the stream according to the encoding used and the specific character read.
        /// </summary>
        /// <param name="length">The number of characters to read.</param>
        /// <returns>The array of characters read from the current stream.</returns>
        public char[] ReadChars(int length)
        {
            // A negative length throws OverflowException here. Zero gives an empty array.
            char[] buffer = new char[length];

            for (int i = 0; i < length; ++i)
            {
                buffer[i] = ReadChar();
            }

            return buffer;
        }

        /// <summary>
        /// Reads a 2-byte signed integer stored as a variable-length integer from the current stream and advances the position of the stream accordingly.
        /// </summary>
        /// <returns>A 2-byte signed integer read from the current stream.</returns>
        public short ReadInt16()
        {
            // The narrowing cast silently drops high bits. It is exact only because the writer
            // widened from short.
            return (short)this.ReadVarInt32();
        }

        /// <summary>
        /// Reads a 4-byte signed integer stored as a variable-length integer from the current stream and advances the position of the stream accordingly.
        /// </summary>
        /// <returns>A 4-byte signed integer read from the current stream.</returns>
        public int ReadInt32()
        {
            return this.ReadVarInt32();
        }

        /// <summary>
        /// Reads an 8-byte signed integer stored as a variable-length integer from the current stream and advances the position of the stream accordingly.
        /// </summary>
        /// <returns>An 8-byte signed integer read from the current stream.</returns>
        public long ReadInt64()
        {
            return this.ReadVarInt64();
        }

        /// <summary>
        /// Reads a 2-byte unsigned integer stored as a variable-length integer from the current stream and advances the position of the stream accordingly.
        /// </summary>
        /// <returns>A 2-byte unsigned integer read from the current stream.</returns>
        public ushort ReadUInt16()
        {
            // Same as ReadInt16: exact only for values the writer widened from ushort.
            return (ushort)this.ReadVarUInt32();
        }

        /// <summary>
        /// Reads a 4-byte unsigned integer stored as a variable-length integer from the current stream and advances the position of the stream accordingly.
        /// </summary>
        /// <returns>A 4-byte unsigned integer read from the current stream.</returns>
        public uint ReadUInt32()
        {
            return this.ReadVarUInt32();
        }

        /// <summary>
        /// Reads an 8-byte unsigned integer stored as a variable-length integer from the current stream and advances the position of the stream accordingly.
        /// </summary>
        /// <returns>An 8-byte unsigned integer read from the current stream.</returns>
        public ulong ReadUInt64()
        {
            return this.ReadVarUInt64();
        }

        /// <summary>
        /// Reads a decimal value stored as two variable-length integers from the current stream and advances the current position of the stream accordingly.
        /// </summary>
        /// <returns>A decimal value read from the current stream.</returns>
        public decimal ReadDecimal()
        {
            int[] bits = new int[4];

            // The first value carries bits[0] in its low half and bits[1] in its high half. The
            // second carries the flags word in its low half and bits[2] in its high half, matching
            // WriteDecimal. For 1.5m the writer sends 15 and 65536 (scale 1 in the flags), which
            // rebuilds {15, 0, 0, 65536}.
            ulong lowBits = this.ReadVarUInt64();
            ulong highBits = this.ReadVarUInt64();

            bits[0] = (int)lowBits;
            bits[1] = (int)(lowBits >> 32);

            bits[2] = (int)(highBits >> 32);
            bits[3] = (int)highBits;

            // Throws ArgumentException if the flags word holds a scale above 28 or stray bits, so
            // input read out of step usually surfaces here.
            return new decimal(bits);
        }

        /// <summary>
        /// Reads a 4-byte floating point value from the current stream and advances the current position of the stream by four bytes.
        /// </summary>
        /// <returns>A 4-byte floating point value read from the current stream.</returns>
        public float ReadSingle()
        {
            return _reader.ReadSingle();
        }

        /// <summary>
        /// Reads an 8-byte floating point value from the current stream and advances the current position of the stream by eight bytes.
        /// </summary>
        /// <returns>An 8-byte floating point value read from the current stream.</returns>
        public double ReadDouble()
        {
            return _reader.ReadDouble();
        }

        /// <summary>
        /// Reads a string from the current stream.
        /// </summary>
        /// <remarks>
        /// The string is prefixed with the length, encoded as an integer seven bits at a time.
        /// </remarks>
        /// <returns>The string being read.</returns>
        public string ReadString()
        {
            // The marker keeps null apart from empty. False means null with nothing after it,
            // while an empty string is true followed by length 0.
            if (!this.ReadBoolean())
            {
                return null;
            }

            // The length counts UTF-16 code units, each stored as its own variable-length value,
            // not bytes.
            int length = this.ReadInt32();

            return new string(ReadChars(length));
        }

        /// <summary>
        /// Reads an 32bit value in 64bit mode.
        /// </summary>
        /// <returns>A pointer of the size of the running system architecture.</returns>
        public IntPtr ReadIntPtr()
        {
            // Always read as 64 bits. In a 32-bit process IntPtr throws OverflowException for
            // values outside the Int32 range.
            return new IntPtr(ReadInt64());
        }

        /// <summary>
        /// Disposes of this class and any managed resources.
        /// </summary>
        /// <param name="disposing">Specifies if the resources are being disposed by dispose or the garbage collector.</param>
        private void Dispose(bool disposing)
        {
            // Only Dispose() releases the BinaryReader, which also closes the stream. The
            // finalizer leaves it alone because it may already have been finalized.
            if (disposing)
            {
                _reader.Dispose();
            }
        }
    }
}
