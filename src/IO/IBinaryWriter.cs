using System;

namespace Tekla.Technology.Akit.IO
{
    /// <summary>
    /// Writes the values of a message for an IBinaryReader to read back.
    /// </summary>
    public interface IBinaryWriter : IDisposable
    {
        void WriteByte(Byte value);

        void WriteInt32(Int32 value);

        void WriteString(String value);

        void WriteIntPtr(IntPtr value);
    }
}
