using System;
using System.Collections.Generic;
using System.IO;

using Tekla.Technology.Akit.IO.Extensions;

namespace Tekla.Technology.Akit.IO
{
    /// <summary>
    /// An optimized implementation of the BinaryWriter optomizing data usage.
    /// </summary>
    public sealed class VarIntBinaryWriter : IBinaryWriter
    {
        /// <summary>
        /// The internal instance of the BinaryWriter.
        /// </summary>
        private readonly BinaryWriter _writer;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        public VarIntBinaryWriter(Stream stream)
        {
            // The BinaryWriter takes over the stream, so disposing this writer closes it.
            _writer = new BinaryWriter(stream);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~VarIntBinaryWriter()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the writer.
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
            return _writer.BaseStream.Seek(offset, origin);
        }

        /// <summary>
        /// Writes a one-byte Boolean value to the current stream with 0 representing false and 1 representing true.
        /// </summary>
        /// <param name="value">The Boolean value to write(0 or 1).</param>
        public void WriteBoolean(Boolean value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes an unsigned byte to the current stream and advances the stream position by one byte.
        /// </summary>
        /// <param name="value">The unsigned byte to write.</param>
        public void WriteByte(Byte value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes a signed byte to the current stream and advances the stream position by one byte.
        /// </summary>
        /// <param name="value">The signed byte to write.</param>
        public void WriteSByte(SByte value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes a Unicode character to the current stream as a variable-length integer and advances the current position of the stream accordingly.
        /// </summary>
        /// <param name="value">The non-surrogate, Unicode character to write.</param>
        public void WriteChar(Char value)
        {
            // Zero-extends the UTF-16 code unit to a value from 0 to 65535. Surrogate halves are
            // written as separate values, which ReadChar reverses one by one.
            this.WriteVarUInt32(value);
        }

        /// <summary>
        /// Writes a sequence of characters to the current stream, one at a time, without prefixing the length.
        /// </summary>
        /// <param name="value">The characters to write.</param>
        public void WriteChars(IEnumerable<Char> value)
        {
            // No length is written, so the reader must learn the count elsewhere before calling
            // ReadChars. A null sequence throws.
            foreach (var c in value)
                this.WriteChar(c);
        }

        /// <summary>
        /// Writes a 2-byte signed integer to the current stream as a variable-length integer and advances the stream position accordingly.
        /// </summary>
        /// <param name="value">The 2-byte signed integer to write.</param>
        public void WriteInt16(Int16 value)
        {
            // Widened so ReadInt16 can narrow back without loss.
            this.WriteVarInt32(value);
        }

        /// <summary>
        /// Writes a 4-byte signed integer to the current stream as a variable-length integer and advances the stream position accordingly.
        /// </summary>
        /// <param name="value">The 4-byte signed integer to write.</param>
        public void WriteInt32(Int32 value)
        {
            this.WriteVarInt32(value);
        }

        /// <summary>
        /// Writes an 8-byte signed integer to the current stream as a variable-length integer and advances the stream position accordingly.
        /// </summary>
        /// <param name="value">The 8-byte signed integer to write.</param>
        public void WriteInt64(Int64 value)
        {
            this.WriteVarInt64(value);
        }

        /// <summary>
        /// Writes a 2-byte unsigned integer to the current stream as a variable-length integer and advances the stream position accordingly.
        /// </summary>
        /// <param name="value">The 2-byte unsigned integer to write.</param>
        public void WriteUInt16(UInt16 value)
        {
            // Widened so ReadUInt16 can narrow back without loss.
            this.WriteVarUInt32(value);
        }

        /// <summary>
        /// Writes a 4-byte unsigned integer to the current stream as a variable-length integer and advances the stream position accordingly.
        /// </summary>
        /// <param name="value">The 4-byte unsigned integer to write.</param>
        public void WriteUInt32(UInt32 value)
        {
            this.WriteVarUInt32(value);
        }

        /// <summary>
        /// Writes an 8-byte unsigned integer to the current stream as a variable-length integer and advances the stream position accordingly.
        /// </summary>
        /// <param name="value">The 8-byte unsigned integer to write.</param>
        public void WriteUInt64(UInt64 value)
        {
            this.WriteVarUInt64(value);
        }

        /// <summary>
        /// Writes a decimal value to the current stream as two variable-length integers and advances the stream position accordingly.
        /// </summary>
        /// <param name="value">The decimal value to write.</param>
        public void WriteDecimal(Decimal value)
        {
            int[] bits = Decimal.GetBits(value);

            // Packs the low and middle mantissa words into one value, and the flags word (sign and
            // scale) with the high word into the other. For example, 1.5m has bits {15, 0, 0,
            // 65536} and is written as 15 then 65536. ReadDecimal depends on this word order.
            this.WriteVarUInt64((uint)bits[0] | ((ulong)(uint)bits[1] << 32));
            this.WriteVarUInt64((uint)bits[3] | ((ulong)(uint)bits[2] << 32));
        }

        /// <summary>
        /// Writes a four-byte floating-point value to the current stream and advances the stream position by four bytes.
        /// </summary>
        /// <param name="value">The four-byte floating-point value to write.</param>
        public void WriteSingle(Single value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes an eight-byte floating-point value to the current stream and advances the stream position by eight bytes.
        /// </summary>
        /// <param name="value">The eight-byte floating-point value to write.</param>
        public void WriteDouble(Double value)
        {
            _writer.Write(value);
        }

        /// <summary>
        /// Writes a string to the current stream.
        /// </summary>
        /// <remarks>
        /// The string is prefixed with the length, encoded as an integer seven bits at a time.
        /// </remarks>
        /// <param name="value">The value to write.</param>
        public void WriteString(String value)
        {
            // A false marker alone stands for null, and no length follows.
            if (value == null)
            {
                this.WriteBoolean(false);
                return;
            }

            this.WriteBoolean(true);

            // The length counts UTF-16 code units, which is exactly how many chars ReadString
            // reads back.
            this.WriteInt32(value.Length);

            foreach (char c in value)
            {
                this.WriteChar(c);
            }
        }

        /// <summary>
        /// Writes a 32bit value in 64bit mode.
        /// </summary>
        /// <param name="value">The value to write in the size of the running systems architecture.</param>
        public void WriteIntPtr(IntPtr value)
        {
            // Always written as 64 bits, whatever the process bitness. A 32-bit process reading a
            // value beyond the Int32 range throws.
            this.WriteInt64(value.ToInt64());
        }

        /// <summary>
        /// Disposes of this class and any managed resources.
        /// </summary>
        /// <param name="disposing">Specifies if the resources are being disposed by dispose or the garbage collector.</param>
        private void Dispose(bool disposing)
        {
            // Only Dispose() releases the BinaryWriter, flushing it and closing the stream. The
            // finalizer skips it because it may already have been finalized.
            if (disposing)
            {
                _writer.Dispose();
            }
        }
    }
}
