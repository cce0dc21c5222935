/*
 * Records a button press as a Button name and a Frame string, serialized after the base message
 * fields.
 */
using Tekla.Technology.Akit.IO;
using Tekla.Technology.Akit.Messaging;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class PushButtonMessage : ScriptMessage
    {
        public string Button { get; set; }

        public string Frame { get; set; }

        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            // Button comes before Frame here and in SerializeCore; swapping the order on one side
            // only would exchange the two values on read.
            Button = reader.ReadString();
            Frame = reader.ReadString();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Button);
            writer.WriteString(Frame);
        }
    }
}
