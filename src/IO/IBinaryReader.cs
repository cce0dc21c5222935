using System;

namespace Tekla.Technology.Akit.IO
{
    /// <summary>
    /// Reads the values an IBinaryWriter wrote, in the same order.
    /// </summary>
    public interface IBinaryReader : IDisposable
    {
        byte ReadByte();

        int ReadInt32();

        string ReadString();

        IntPtr ReadIntPtr();
    }
}
