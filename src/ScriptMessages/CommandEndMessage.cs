/*
 * Script message with no data of its own, so only ScriptMessage's fields are serialized.
 */
namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class CommandEndMessage : ScriptMessage
    {
        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);
    }
}
