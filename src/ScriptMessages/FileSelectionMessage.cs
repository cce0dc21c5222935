/*
 * Script message carrying selected file items as a string array. The array goes through the
 * ReadArray and WriteArray extensions, with ReadString and WriteString passed in to handle each
 * element, so both sides must use the same element codec.
 */
using Tekla.Technology.Akit.IO;
using Tekla.Technology.Akit.IO.Extensions;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class FileSelectionMessage : ScriptMessage
    {
        public string[] Items { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            Items = reader.ReadArray(reader.ReadString);
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteArray(Items, writer.WriteString);
        }
    }
}
