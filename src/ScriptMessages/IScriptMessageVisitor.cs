/*
 * Double dispatch for script messages: each message's Accept calls visitor.Visit(this), and
 * overload resolution on the static type picks the matching method below. A handler therefore gets
 * the concrete type without casts. A new message type needs a new overload here, implemented in
 * every visitor. Without one, its Visit(this) call would not compile, because no overload takes
 * the base type.
 */
namespace Tekla.Technology.Akit.ScriptMessages
{
    /// <summary>
    /// Handles each kind of script message; a message calls the Visit for its own type.
    /// </summary>
    public interface IScriptMessageVisitor
    {
        void Visit(InvokeMethodMessage message);

        void Visit(MouseDownMessage message);

        void Visit(MouseUpMessage message);

        void Visit(PushButtonMessage message);

        void Visit(CallbackMessage message);

        void Visit(PopupCallbackMessage message);

        void Visit(CommandStartMessage message);

        void Visit(CommandEndMessage message);

        void Visit(ListSelectMessage message);

        void Visit(TableSelectMessage message);

        void Visit(TableValueChangeMessage message);

        void Visit(TreeSelectMessage message);

        void Visit(ActivateMessage message);

        void Visit(TabChangeMessage message);

        void Visit(ValueChangeMessage message);

        void Visit(ModalDialogMessage message);

        void Visit(FileSelectionMessage message);

        void Visit(CheckValueMessage message);

        void Visit(CustomLineMessage message);

        void Visit(FormScriptSnippetMessage message);
    }
}
