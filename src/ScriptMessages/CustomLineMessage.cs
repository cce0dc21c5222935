/*
 * Script message holding one line of code text. Its payload is the base fields followed by a
 * single string, written and read in matching order.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class CustomLineMessage : ScriptMessage
    {
        public string CodeLine { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            CodeLine = reader.ReadString();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(CodeLine);
        }
    }
}
