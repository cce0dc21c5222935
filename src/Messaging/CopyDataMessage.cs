/*
 * Wraps a message in a fixed binary frame for an IBinaryWriter and reads it back from an
 * IBinaryReader. Serialize writes a start byte, a format version of 1, a second marker byte, the
 * Sender handle, the subclass payload and an end byte. Deserialize reads the same fields in the
 * same order and throws InvalidOperationException at the first mismatch. Subclasses add fields
 * only through the two Core overrides, so the frame is the same for every message type.
 */
namespace Tekla.Technology.Akit.Messaging
{
    using System;
    using IO;

    public abstract class CopyDataMessage
    {
        private static readonly Byte SOH = 1;
        private static readonly Byte STX = 2;
        private static readonly Byte ETX = 3;

        /// <summary>
        /// Written before the payload and restored by Deserialize; only code in this assembly can
        /// set it.
        /// </summary>
        public IntPtr Sender { get; internal set; }

        public void Serialize(IBinaryWriter writer)
        {
            writer.WriteByte(SOH);

            writer.WriteByte(1); // Message format version number

            writer.WriteByte(STX);

            writer.WriteIntPtr(this.Sender);

            this.SerializeCore(writer);

            writer.WriteByte(ETX);
        }

        public void Deserialize(IBinaryReader reader)
        {
            if(reader.ReadByte() != SOH)
            {
                throw new InvalidOperationException("SOH byte is missing in the message.");
            }

            // Only version 1 is accepted; any other value stops reading before Sender or the
            // payload is touched.
            Byte messageFormatVersion = reader.ReadByte();

            if(messageFormatVersion != 1)
            {
                throw new InvalidOperationException(String.Format("Unsupported message format version: {0}.",
                    messageFormatVersion));
            }

            if(reader.ReadByte() != STX)
            {
                throw new InvalidOperationException("STX byte is missing in the message.");
            }

            this.Sender = reader.ReadIntPtr();

            this.DeserializeCore(reader);

            // Checked after DeserializeCore, so a subclass whose reads do not match its writes
            // will usually land on a byte other than the end marker.
            if(reader.ReadByte() != ETX)
            {
                throw new InvalidOperationException("ETX byte is missing in the message.");
            }
        }

        protected virtual void SerializeCore(IBinaryWriter writer)
        {
        }

        protected virtual void DeserializeCore(IBinaryReader reader)
        {
        }
    }
}
