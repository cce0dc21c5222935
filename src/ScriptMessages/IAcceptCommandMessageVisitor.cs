/*
 * Single-method contract for handing an IScriptMessageVisitor to an object through Accept.
 */
namespace Tekla.Technology.Akit.ScriptMessages
{
    public interface IAcceptCommandMessageVisitor
    {
        void Accept(IScriptMessageVisitor visitor);
    }
}
