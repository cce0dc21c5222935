/*
 * Moves a form script snippet event's sender and arguments through the script message stream as
 * opaque byte arrays. Each object is turned into bytes with BinaryFormatter, and the bytes go out
 * through WriteArray with WriteByte per element. On the other side, ReadArray with ReadByte
 * rebuilds the array before BinaryFormatter, limited by CopyDataMessageBinder, restores the
 * object. The sender is written before the args and read back in the same order.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Tekla.Technology.Akit.Internal;
using Tekla.Technology.Akit.IO;
using Tekla.Technology.Akit.IO.Extensions;
using Tekla.Technology.Akit.Messaging;

namespace Tekla.Technology.Akit.ScriptMessages
{
    /// <summary>
    /// Carries a form script snippet event; the sender and the event args cross as
    /// BinaryFormatter data, so both must be serializable (or null) and of a type that
    /// CopyDataMessageBinder accepts.
    /// </summary>
    public sealed class FormScriptSnippetMessage : ScriptMessage
    {
        public object EventSender { get; set; }

        public INewFormScriptSnippetEventArgs EventArgs { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            EventSender = ReadObject(reader);
            // If the restored object is not an INewFormScriptSnippetEventArgs, the as cast yields
            // null instead of throwing.
            EventArgs = ReadObject(reader) as INewFormScriptSnippetEventArgs;
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            WriteObject(writer, EventSender);
            WriteObject(writer, EventArgs);
        }

        private static object ReadObject(IBinaryReader reader)
        {
            object result = null;
            // A null array is taken as a null object; WriteObject passes null data for a null
            // value.
            byte[] data = reader.ReadArray(reader.ReadByte);
            if (data != null)
            {
                using (MemoryStream memoryStream = new MemoryStream(data))
                {
                    // Only the reading side sets a binder; the writing side uses a plain
                    // formatter.
                    BinaryFormatter formatter = new BinaryFormatter { Binder = new CopyDataMessageBinder() };
                    result = formatter.Deserialize(memoryStream);
                }
            }
            return result;
        }

        private static void WriteObject(IBinaryWriter writer, object value)
        {
            byte[] data = null;
            if (value != null)
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(memoryStream, value);
                    data = memoryStream.ToArray();
                }
            }
            writer.WriteArray(data, writer.WriteByte);
        }
    }
}
