/*
 * Extends the callback message with a Control string, written after all CallbackMessageBase fields
 * and read back at the same position.
 */
using Tekla.Technology.Akit.IO;
using Tekla.Technology.Akit.Messaging;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class PopupCallbackMessage : CallbackMessageBase
    {
        public string Control { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            // Read last, matching the write order in SerializeCore.
            Control = reader.ReadString();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Control);
        }
    }
}
