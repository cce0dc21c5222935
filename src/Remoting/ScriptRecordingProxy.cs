/*
 * Forwards recorder events through a marshal-by-reference object: a remote caller holds a
 * reference to it, so each IScript call runs here and is passed unchanged to the wrapped recorder.
 * Every IScript member goes through one of the two InvokeHandler helpers, and the generic one is
 * used only by FormInvoke so that its result travels back. New-form snippet events are forwarded
 * only when the recorder itself handles them.
 */
using System;
using System.Runtime.Remoting.Lifetime;
using Tekla.Technology.Akit.Internal;

namespace Tekla.Technology.Akit.Remoting
{
    public sealed class ScriptRecordingProxy : MarshalByRefObject, IScriptRecordingProxy, IScript, INewFormScriptSnippetEventHandler
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards, so the forwarding helpers need no
        /// null check.
        /// </summary>
        private readonly IScript _recorder;

        /// <summary>
        /// Internal, so instances come from ScriptRecordingProxyFactory.Create; a null recorder
        /// throws ArgumentNullException at once rather than on the first forwarded event.
        /// </summary>
        internal ScriptRecordingProxy(IScript recorder)
        {
            if (recorder == null)
            {
                throw new ArgumentNullException(nameof(recorder));
            }

            _recorder = recorder;
        }

        #region IScript

        /// <summary>
        /// These are explicit implementations, so they are reachable only through an IScript
        /// reference, which is what remote callers hold.
        /// </summary>
        void IScript.MouseUp(string frame, string subframe, int x, int y, int modifier) =>
            InvokeHandler(akit => akit.MouseUp(frame, subframe, x, y, modifier));

        void IScript.MouseDown(string frame, string subframe, int x, int y, int modifier) =>
            InvokeHandler(akit => akit.MouseDown(frame, subframe, x, y, modifier));

        void IScript.PushButton(string button, string frame) =>
            InvokeHandler(akit => akit.PushButton(button, frame));

        void IScript.Callback(string callback, string parameter, string frame) =>
            InvokeHandler(akit => akit.Callback(callback, parameter, frame));

        void IScript.PopupCallback(string callback, string parameter, string frame, string control) =>
            InvokeHandler(akit => akit.PopupCallback(callback, parameter, frame, control));

        void IScript.CommandStart(string command, string parameter, string frame) =>
            InvokeHandler(akit => akit.CommandStart(command, parameter, frame));

        void IScript.CommandEnd() => InvokeHandler(akit => akit.CommandEnd());

        /// <summary>
        /// The params array is passed on as the same array, so an empty or null items value reaches
        /// the recorder unchanged.
        /// </summary>
        void IScript.ListSelect(string dialog, string field, params string[] items) =>
            InvokeHandler(akit => akit.ListSelect(dialog, field, items));

        void IScript.TableSelect(string dialog, string field, params int[] items) =>
            InvokeHandler(akit => akit.TableSelect(dialog, field, items));

        void IScript.TableValueChange(string dialog, string table, string field, string data) =>
            InvokeHandler(akit => akit.TableValueChange(dialog, table, field, data));

        void IScript.TreeSelect(string dialog, string field, string rowstring) =>
            InvokeHandler(akit => akit.TreeSelect(dialog, field, rowstring));

        void IScript.Activate(string dialog, string field) =>
            InvokeHandler(akit => akit.Activate(dialog, field));

        void IScript.TabChange(string dialog, string field, string item) =>
            InvokeHandler(akit => akit.TabChange(dialog, field, item));

        void IScript.ValueChange(string dialog, string field, string data) =>
            InvokeHandler(akit => akit.ValueChange(dialog, field, data));

        void IScript.ModalDialog(int value) => InvokeHandler(akit => akit.ModalDialog(value));

        void IScript.FileSelection(params string[] items) => InvokeHandler(akit => akit.FileSelection(items));

        void IScript.CheckValue(string name, int value) => InvokeHandler(akit => akit.CheckValue(name, value));

        void IScript.CustomLine(string codeline) => InvokeHandler(akit => akit.CustomLine(codeline));

        /// <summary>
        /// Uses the generic InvokeHandler so that the recorder's result object is returned to the
        /// caller.
        /// </summary>
        object IScript.FormInvoke(string groupName, string formName, string controlName, IFormCommand formCommand) =>
            InvokeHandler(akit => akit.FormInvoke(groupName, formName, controlName, formCommand));

        #endregion

        #region INewFormScriptSnippetEventHandler

        void INewFormScriptSnippetEventHandler.Invoke(object sender, INewFormScriptSnippetEventArgs e)
        {
            // A recorder that does not implement the handler interface drops the event without
            // notice, and the sender is replaced by null before forwarding.
            if (_recorder is INewFormScriptSnippetEventHandler handler)
            {
                handler.Invoke(null, e); // must be registered on the global recorder
            }
        }

        #endregion

        /// <summary>
        /// Runs the call against the recorder on the calling thread, and exceptions from the
        /// recorder propagate to the caller.
        /// </summary>
        private void InvokeHandler(Action<IScript> handler)
        {
            handler.Invoke(_recorder);
        }

        private TResult InvokeHandler<TResult>(Func<IScript, TResult> handler)
        {
            return handler.Invoke(_recorder);
        }
    }
}
