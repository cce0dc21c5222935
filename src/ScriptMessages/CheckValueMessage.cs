/*
 * Script message carrying a named integer value. After the base fields it writes Name as a string,
 * then Value as a 32-bit integer, and reads them back in that order. Reordering either side breaks
 * the layout.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class CheckValueMessage : ScriptMessage
    {
        public string Name { get; set; }

        public int Value { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            Name = reader.ReadString();
            Value = reader.ReadInt32();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Name);
            writer.WriteInt32(Value);
        }
    }
}
