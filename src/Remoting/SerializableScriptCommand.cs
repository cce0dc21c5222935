/*
 * Wraps any IScript in a [Serializable] object that forwards each call, with its arguments
 * untouched, to the wrapped instance and returns FormInvoke's result. The wrapper holds no state
 * beyond that one reference, so serializing it also serializes or marshals the wrapped script.
 */
using System;

namespace Tekla.Technology.Akit.Remoting
{
    /// <summary>
    /// Binary serialization includes the _script field, so the wrapped object's type must be
    /// serializable or marshal-by-reference, or serialization throws.
    /// </summary>
    [Serializable]
    public class SerializableScriptCommand : IScript
    {
        private readonly IScript _script;

        /// <summary>
        /// There is no null check: a null script is stored, and the first forwarded call throws
        /// NullReferenceException.
        /// </summary>
        public SerializableScriptCommand(IScript script)
        {
            _script = script;
        }

        /// <summary>
        /// Each forwarder calls the IScript member of the same name and does not validate, log or
        /// catch, so exceptions from the target reach the caller.
        /// </summary>
        public void MouseUp(string frame, string subframe, int x, int y, int modifier)
        {
            _script.MouseUp(frame, subframe, x, y, modifier);
        }

        public void MouseDown(string frame, string subframe, int x, int y, int modifier)
        {
            _script.MouseDown(frame, subframe, x, y, modifier);
        }

        public void PushButton(string button, string frame)
        {
            _script.PushButton(button, frame);
        }

        public void Callback(string callback, string parameter, string frame)
        {
            _script.Callback(callback, parameter, frame);
        }

        public void PopupCallback(string callback, string parameter, string frame, string control)
        {
            _script.PopupCallback(callback, parameter, frame, control);
        }

        public void CommandStart(string command, string parameter, string frame)
        {
            _script.CommandStart(command, parameter, frame);
        }

        public void CommandEnd()
        {
            _script.CommandEnd();
        }

        /// <summary>
        /// params arrays are passed on as received, neither copied nor expanded, so null and empty
        /// arrays reach the target as given.
        /// </summary>
        public void ListSelect(string dialog, string field, params string[] items)
        {
            _script.ListSelect(dialog, field, items);
        }

        public void TableSelect(string dialog, string field, params int[] items)
        {
            _script.TableSelect(dialog, field, items);
        }

        public void TableValueChange(string dialog, string table, string field, string data)
        {
            _script.TableValueChange(dialog, table, field, data);
        }

        public void TreeSelect(string dialog, string field, string rowstring)
        {
            _script.TreeSelect(dialog, field, rowstring);
        }

        public void Activate(string dialog, string field)
        {
            _script.Activate(dialog, field);
        }

        public void TabChange(string dialog, string field, string item)
        {
            _script.TabChange(dialog, field, item);
        }

        public void ValueChange(string dialog, string field, string data)
        {
            _script.ValueChange(dialog, field, data);
        }

        public void ModalDialog(int value)
        {
            _script.ModalDialog(value);
        }

        public void FileSelection(params string[] items)
        {
            _script.FileSelection(items);
        }

        public void CheckValue(string name, int value)
        {
            _script.CheckValue(name, value);
        }

        public void CustomLine(string codeline)
        {
            _script.CustomLine(codeline);
        }

        /// <summary>
        /// This is the only member that returns a value, and the target's result is returned as is,
        /// including null.
        /// </summary>
        public object FormInvoke(string groupName, string formName, string controlName, IFormCommand formCommand)
        {
            return _script.FormInvoke(groupName, formName, controlName, formCommand);
        }
    }
}
