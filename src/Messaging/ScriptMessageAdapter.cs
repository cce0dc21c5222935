/*
 * Turns each scripted user action and each new-form script snippet event into a matching message
 * object and passes it to a single handler supplied at construction. Every member builds one
 * message from its arguments and calls that handler synchronously. The handler's response is
 * discarded everywhere except FormInvoke, which hands back the response's Result. The interface
 * members are implemented explicitly, so callers reach them only through an IScript or
 * INewFormScriptSnippetEventHandler reference.
 */
using System;
using Tekla.Technology.Akit.Messaging;
using Tekla.Technology.Akit.ScriptMessages;
using Tekla.Technology.Akit.Internal;

namespace Tekla.Technology.Akit.Messaging
{
    /// <summary>
    /// A implementation of @IScript which will convert all interactions to ScriptMessage and pass
    /// them to the provided @Func&lt;ScriptMessages.ScriptMessage, CopyDataResponseMessage&gt;.
    /// </summary>
    public sealed class ScriptMessageAdapter : IScript, INewFormScriptSnippetEventHandler
    {
        /// <summary>
        /// The handler is stored without a null check, so a null handler throws
        /// NullReferenceException on the first interaction rather than here.
        /// </summary>
        public ScriptMessageAdapter(Func<ScriptMessage, CopyDataResponseMessage> messageHandler)
        {
            this.MessageHandler = messageHandler;
        }

        /// <summary>
        /// The property is getter-only and set once in the constructor, so every message for this
        /// instance goes to the same handler.
        /// </summary>
        private Func<ScriptMessage, CopyDataResponseMessage> MessageHandler { get; }

        /// <summary>
        /// For void members the CopyDataResponseMessage the handler returns is dropped, so any
        /// result or status it carries never reaches the caller.
        /// </summary>
        void IScript.Activate(string dialog, string field) =>
            MessageHandler(new ActivateMessage { Dialog = dialog, Field = field });

        void IScript.Callback(string callback, string parameter, string frame) =>
            MessageHandler(new CallbackMessage { Callback = callback, Parameter = parameter, Frame = frame });

        void IScript.CheckValue(string name, int value) =>
            MessageHandler(new CheckValueMessage { Name = name, Value = value });

        /// <summary>
        /// This message carries no fields and marks only the end of a command begun by
        /// CommandStart.
        /// </summary>
        void IScript.CommandEnd() =>
            MessageHandler(new CommandEndMessage());

        void IScript.CommandStart(string command, string parameter, string frame) =>
            MessageHandler(new CommandStartMessage { Command = command, Parameter = parameter, Frame = frame });

        void IScript.CustomLine(string codeline) =>
            MessageHandler(new CustomLineMessage { CodeLine = codeline });

        /// <summary>
        /// With params, a call with no items passes an empty array, not null, into Items.
        /// </summary>
        void IScript.FileSelection(params string[] items) =>
            MessageHandler(new FileSelectionMessage { Items = items });

        /// <summary>
        /// The arguments travel as a positional array in the order groupName, formName,
        /// controlName, formCommand, under the method name "FormInvoke". The null-conditional
        /// returns null when the handler returns no response, otherwise the response's Result.
        /// </summary>
        object IScript.FormInvoke(string groupName, string formName, string controlName, IFormCommand formCommand) =>
            MessageHandler(new InvokeMethodMessage("FormInvoke", new object[] { groupName, formName, controlName, formCommand }))?.Result;

        void IScript.ListSelect(string dialog, string field, params string[] items) =>
            MessageHandler(new ListSelectMessage { Dialog = dialog, Field = field, Items = items });

        void IScript.ModalDialog(int value) =>
            MessageHandler(new ModalDialogMessage { Value = value });

        void IScript.MouseDown(string frame, string subframe, int x, int y, int modifier) =>
            MessageHandler(new MouseDownMessage { Frame = frame, Subframe = subframe, X = x, Y = y, Modifier = modifier });

        void IScript.MouseUp(string frame, string subframe, int x, int y, int modifier) =>
            MessageHandler(new MouseUpMessage { Frame = frame, Subframe = subframe, X = x, Y = y, Modifier = modifier });

        void IScript.PopupCallback(string callback, string parameter, string frame, string control) =>
            MessageHandler(new PopupCallbackMessage { Callback = callback, Parameter = parameter, Frame = frame, Control = control });

        void IScript.PushButton(string button, string frame) =>
            MessageHandler(new PushButtonMessage { Button = button, Frame = frame });

        void IScript.TabChange(string dialog, string field, string item) =>
            MessageHandler(new TabChangeMessage { Dialog = dialog, Field = field, Item = item });

        /// <summary>
        /// Table rows are passed as integers, unlike ListSelect, which passes items as strings.
        /// </summary>
        void IScript.TableSelect(string dialog, string field, params int[] items) =>
            MessageHandler(new TableSelectMessage { Dialog = dialog, Field = field, Items = items });

        void IScript.TableValueChange(string dialog, string table, string field, string data) =>
            MessageHandler(new TableValueChangeMessage { Dialog = dialog, Table = table, Field = field, Data = data });

        void IScript.TreeSelect(string dialog, string field, string rowstring) =>
            MessageHandler(new TreeSelectMessage { Dialog = dialog, Field = field, RowString = rowstring });

        void IScript.ValueChange(string dialog, string field, string data) =>
            MessageHandler(new ValueChangeMessage { Dialog = dialog, Field = field, Data = data });

        /// <summary>
        /// The event's sender and arguments are wrapped unchanged, so this instance can be
        /// subscribed directly as a new-form snippet event handler.
        /// </summary>
        void INewFormScriptSnippetEventHandler.Invoke(object sender, INewFormScriptSnippetEventArgs e) =>
            MessageHandler(new FormScriptSnippetMessage { EventSender = sender, EventArgs = e });
    }
}
