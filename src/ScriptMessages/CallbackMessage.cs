/*
 * Callback script message whose data comes from CallbackMessageBase and whose dispatch goes to
 * Visit(CallbackMessage).
 */
namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class CallbackMessage : CallbackMessageBase
    {
        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);
    }
}
