/*
 * Adds an optional object result to the framed message. SerializeCore turns Result into a
 * BinaryFormatter byte array, or writes a null array when Result is null. DeserializeCore reads
 * that array back and rebuilds the object with CopyDataMessageBinder set as the binder.
 */
namespace Tekla.Technology.Akit.Messaging
{
    using System;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using IO;
    using IO.Extensions;

    public class CopyDataResponseMessage : CopyDataMessage
    {
        public virtual Object Result { get; set; }

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);

            // Cleared first so that a null array leaves Result null instead of keeping a value
            // from an earlier read.
            this.Result = null;

            var resultData = reader.ReadArray(reader.ReadByte);

            if (resultData != null)
            {
                using (var stream = new MemoryStream(resultData))
                {
                    var binaryFormatter = new BinaryFormatter { Binder = new CopyDataMessageBinder() };

                    this.Result = binaryFormatter.Deserialize(stream);
                }
            }
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);

            byte[] resultData = null;

            if (this.Result != null)
            {
                using (var stream = new MemoryStream())
                {
                    var binaryFormatter = new BinaryFormatter();

                    binaryFormatter.Serialize(stream, this.Result);

                    resultData = stream.ToArray();
                }
            }

            // Written even when null, so the reader always finds an array between the Sender and
            // the end byte.
            writer.WriteArray(resultData, writer.WriteByte);
        }
    }
}
