/*
 * Script message for a dialog field that dispatches to its own visitor overload.
 */
namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class ActivateMessage : DialogFieldMessageBase
    {
        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);
    }
}
