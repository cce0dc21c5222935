/*
 * Carries the single integer of a modal dialog event, written as one Int32 after the base message
 * fields.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class ModalDialogMessage : ScriptMessage
    {
        public int Value { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            // Reads in the same order SerializeCore writes, so any change must be made in both
            // methods.
            Value = reader.ReadInt32();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteInt32(Value);
        }
    }
}
