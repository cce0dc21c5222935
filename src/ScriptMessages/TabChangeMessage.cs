/*
 * Records a tab change on a dialog field as one Item string, written after the dialog-field base
 * data.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class TabChangeMessage : DialogFieldMessageBase
    {
        public string Item { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            // Read last, after the base fields, mirroring SerializeCore.
            Item = reader.ReadString();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Item);
        }
    }
}
