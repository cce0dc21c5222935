/*
 * A value change inside a table: adds the Table name to the dialog-field and Data values of
 * ValueChangeMessageBase.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class TableValueChangeMessage : ValueChangeMessageBase
    {
        public string Table { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            // On the wire Table comes after Data, because the base class writes Data first.
            Table = reader.ReadString();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Table);
        }
    }
}
