/*
 * Adds a Data string to the dialog-field message, written after the base fields;
 * ValueChangeMessage and TableValueChangeMessage build on it.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public abstract class ValueChangeMessageBase : DialogFieldMessageBase
    {
        public string Data { get; set; }

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            Data = reader.ReadString();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Data);
        }
    }
}
