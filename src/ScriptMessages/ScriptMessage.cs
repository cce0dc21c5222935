/*
 * Common base for script messages: adds visitor dispatch on top of the CopyDataMessage wire
 * format.
 */
using Tekla.Technology.Akit.Messaging;

namespace Tekla.Technology.Akit.ScriptMessages
{
    public abstract class ScriptMessage : CopyDataMessage, IAcceptCommandMessageVisitor
    {
        public abstract void Accept(IScriptMessageVisitor visitor);
    }
}
