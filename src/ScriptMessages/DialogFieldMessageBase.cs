/*
 * Base for messages aimed at a dialog field. It adds the Dialog and Field strings after
 * ScriptMessage's own data, in the same order for writing and reading. ActivateMessage adds
 * nothing beyond them.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public abstract class DialogFieldMessageBase : ScriptMessage
    {
        public string Dialog { get; set; }

        public string Field { get; set; }

        protected override void DeserializeCore(IBinaryReader reader)
        {
            base.DeserializeCore(reader);
            Dialog = reader.ReadString();
            Field = reader.ReadString();
        }

        protected override void SerializeCore(IBinaryWriter writer)
        {
            base.SerializeCore(writer);
            writer.WriteString(Dialog);
            writer.WriteString(Field);
        }
    }
}
