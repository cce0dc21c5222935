/*
 * A plain value change; it adds nothing beyond ValueChangeMessageBase except its own visitor
 * dispatch.
 */
namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class ValueChangeMessage : ValueChangeMessageBase
    {
        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);
    }
}
