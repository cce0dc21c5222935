/*
 * Script message carrying command, parameter and frame strings. It has the same three-string
 * layout as CallbackMessageBase but derives from ScriptMessage directly, so visitors tell the two
 * apart by type, not by data. After the base fields, the write and read order is Command,
 * Parameter, Frame.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class CommandStartMessage : ScriptMessage
    {
        public string Command { get; set; }

        public string Parameter { get; set; }

        public string Frame { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            Command = reader.ReadString();
            Parameter = reader.ReadString();
            Frame = reader.ReadString();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Command);
            writer.WriteString(Parameter);
            writer.WriteString(Frame);
        }
    }
}
