/*
 * Base for messages that carry a callback name, a parameter and a frame string. Serialization
 * writes the base fields first, then these three strings in that order. Deserialization reads them
 * back in the same order, so the two methods must change together.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public abstract class CallbackMessageBase : ScriptMessage
    {
        public string Callback { get; set; }

        public string Parameter { get; set; }

        public string Frame { get; set; }

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            Callback = reader.ReadString();
            Parameter = reader.ReadString();
            Frame = reader.ReadString();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Callback);
            writer.WriteString(Parameter);
            writer.WriteString(Frame);
        }
    }
}
