/*
 * Mouse-up event; its data and wire format are exactly those of MouseMessageBase.
 */
using Tekla.Technology.Akit.IO;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public sealed class MouseUpMessage : MouseMessageBase
    {
        public override void Accept(IScriptMessageVisitor visitor) => visitor.Visit(this);
    }
}
