using System;

namespace Tekla.Technology.Akit.IO.Extensions
{
    internal static class BinaryVarIntExtensions
    {
        /// <summary>
        /// Reads a signed varint integer (32 bits) from stream.
        /// <para>VarInt uses only the necessary amount of space to represent the value (1 to 5 bytes).</para>
        /// <para>VarInt uses ZigZag encoding for signed values.</para>
        /// </summary>
        /// <param name="reader">Binary reader.</param>
        /// <returns>Signed varint integer.</returns>
        public static int ReadVarInt32(this IBinaryReader reader)
        {
            // See ZigZag and VarInt in Google Protocol Buffers for more information.
            uint e = reader.ReadVarUInt32();
            // ZigZag decode: the low bit holds the sign. For example, 3 shifts to 1, then XOR with
            // all ones gives -2.
            bool negative = (e & 0x01) != 0;
            e = e >> 1;
            // Flipping every bit gives -(n+1), undoing the writer's mapping of -1 to 1 and -2 to
            // 3.
            if (negative) e = e ^ uint.MaxValue;
            return (int)e;
        }

        /// <summary>
        /// Writes a signed varint (32 bits) to stream.
        /// <para>VarInt uses only the necessary amount of space to represent the value (1 to 5 bytes).</para>
        /// <para>VarInt uses ZigZag encoding for signed values.</para>
        /// </summary>
        /// <param name="writer">Binary writer.</param>
        /// <param name="value">Signed varint integer.</param>
        public static void WriteVarInt32(this IBinaryWriter writer, int value)
        {
            // See ZigZag and VarInt in Google Protocol Buffers for more information.
            value = (value << 1) ^ (value >> 31);
            // ZigZag keeps small negatives small: 0→0, -1→1, 1→2, -2→3, so they encode in one
            // byte.
            writer.WriteVarUInt32((uint)value);
        }

        /// <summary>
        /// Reads an unsigned varint integer (32 bits) from stream.
        /// <para>VarInt uses only the necessary amount of space to represent the value (1 to 5 bytes).</para>
        /// </summary>
        /// <param name="reader">Binary reader.</param>
        /// <returns>Unsigned varint integer.</returns>
        public static uint ReadVarUInt32(this IBinaryReader reader)
        {
            uint value = 0;
            int bytePosition = 0;

            while (true)
            {
                var b = reader.ReadByte();
                // Little-endian groups of seven bits; the high bit of each byte means more bytes
                // follow.
                value |= (uint)(b & 0x7f) << bytePosition;
                bytePosition += 7;

                // A 32-bit value needs at most 5 bytes; a sixth continuation byte is rejected
                // instead of being read on.
                if (b < 0x80) break;
                else if (bytePosition >= 35) throw new FormatException("Invalid VarInt in input stream.");
            }

            return value;
        }

        /// <summary>
        /// Writes an unsigned varint (32 bits) to stream.
        /// <para>VarInt uses only the necessary amount of space to represent the value (1 to 5 bytes).</para>
        /// </summary>
        /// <param name="writer">Binary writer.</param>
        /// <param name="value">Unsigned varint integer.</param>
        public static void WriteVarUInt32(this IBinaryWriter writer, uint value)
        {
            // Writes seven bits per byte, least significant first. For example, 300 becomes 0xAC
            // 0x02.
            while (value >= 0x80)
            {
                writer.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            writer.WriteByte((byte)value);
        }

        /// <summary>
        /// Reads a signed varint integer (64 bits) from stream.
        /// <para>VarInt uses only the necessary amount of space to represent the value (1 to 10 bytes).</para>
        /// <para>VarInt uses ZigZag encoding for signed values.</para>
        /// </summary>
        /// <param name="reader">Binary reader.</param>
        /// <returns>Signed varint integer.</returns>
        public static long ReadVarInt64(this IBinaryReader reader)
        {
            // See ZigZag and VarInt in Google Protocol Buffers for more information.
            ulong e = reader.ReadVarUInt64();
            // Same ZigZag decode as the 32-bit version, over 64 bits.
            bool negative = (e & 0x01) != 0;
            e = e >> 1;
            if (negative) e = e ^ ulong.MaxValue;
            return (long)e;
        }

        /// <summary>
        /// Writes a signed varint (64 bits) to stream.
        /// <para>VarInt uses only the necessary amount of space to represent the value (1 to 10 bytes).</para>
        /// <para>VarInt uses ZigZag encoding for signed values.</para>
        /// </summary>
        /// <param name="writer">Binary writer.</param>
        /// <param name="value">Signed varint integer.</param>
        public static void WriteVarInt64(this IBinaryWriter writer, long value)
        {
            // See ZigZag and VarInt in Google Protocol Buffers for more information.
            value = (value << 1) ^ (value >> 63);
            // The arithmetic shift by 63 gives all ones for negatives and zero otherwise.
            writer.WriteVarUInt64((ulong)value);
        }

        /// <summary>
        /// Reads an unsigned varint integer (64 bits) from stream.
        /// <para>VarInt uses only the necessary amount of space to represent the value (1 to 10 bytes).</para>
        /// </summary>
        /// <param name="reader">Binary reader.</param>
        /// <returns>Unsigned varint integer.</returns>
        public static ulong ReadVarUInt64(this IBinaryReader reader)
        {
            ulong value = 0;
            int bytePosition = 0;

            while (true)
            {
                byte b = reader.ReadByte();
                value |= (ulong)(b & 0x7f) << bytePosition;
                bytePosition += 7;

                // A 64-bit value fits in 10 bytes; more continuation bytes throw a
                // FormatException.
                if (b < 0x80) break;
                else if (bytePosition >= 70) throw new FormatException("Invalid VarInt in input stream.");
            }

            return value;
        }

        /// <summary>
        /// Writes an unsigned varint (64 bits) to stream.
        /// <para>VarInt uses only the necessary amount of space to represent the value (1 to 10 bytes).</para>
        /// </summary>
        /// <param name="writer">Binary writer.</param>
        /// <param name="value">Unsigned varint integer.</param>
        public static void WriteVarUInt64(this IBinaryWriter writer, ulong value)
        {
            while (value >= 0x80)
            {
                writer.WriteByte((byte)(value | 0x80));
                value >>= 7;
            }
            writer.WriteByte((byte)value);
        }
    }
}
