/*
 * Serializes arrays as an Int32 count followed by each item through a caller callback, and reads
 * them back in the same order; a count of -1 marks null.
 */
using System;

namespace Tekla.Technology.Akit.IO.Extensions
{
    internal static class BinaryArrayExtensions
    {
        public static T[] ReadArray<T>(this IBinaryReader reader, Func<T> readItem)
        {
            int size = reader.ReadInt32();
            // Any negative count reads as null, and a zero count gives an empty array, so null and
            // empty stay distinct after a round trip.
            if (size < 0) return null;
            T[] array = new T[size];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = readItem.Invoke();
            }
            return array;
        }

        public static void WriteArray<T>(this IBinaryWriter writer, T[] array, Action<T> writeItem)
        {
            if (array == null)
            {
                writer.WriteInt32(-1);
            }
            else
            {
                writer.WriteInt32(array.Length);

                for (int i = 0; i < array.Length; i++)
                {
                    writeItem.Invoke(array[i]);
                }
            }
        }
    }
}
