/*
 * Defines one set of dialog actions shared by recording and playback, so the same calls can be
 * written from host events and sent back into the host. Unlike IDakit, no action takes a window
 * handle; targets are named by frame, dialog, field or control.
 */
namespace Tekla.Technology.Akit
{
    /// <summary>
    /// The actions a script performs in the host's dialogs. A recorder receives them as the user
    /// acts, a player sends them back into the host.
    /// </summary>
    public interface IScript
    {
        void MouseUp(string frame, string subframe, int x, int y, int modifier);

        void MouseDown(string frame, string subframe, int x, int y, int modifier);

        void PushButton(string button, string frame);

        void Callback(string callback, string parameter, string frame);

        void PopupCallback(string callback, string parameter, string frame, string control);

        void CommandStart(string command, string parameter, string frame);

        void CommandEnd();

        /// <summary>
        /// Items is a params array, so a call may name any number of entries, including none.
        /// </summary>
        void ListSelect(string dialog, string field, params string[] items);

        void TableSelect(string dialog, string field, params int[] items);

        void TableValueChange(string dialog, string table, string field, string data);

        void TreeSelect(string dialog, string field, string rowstring);

        void Activate(string dialog, string field);

        void TabChange(string dialog, string field, string item);

        void ValueChange(string dialog, string field, string data);

        void ModalDialog(int value);

        void FileSelection(params string[] items);

        void CheckValue(string name, int value);

        void CustomLine(string codeline);

        /// <summary>
        /// Returns whatever the form command yields; IFormManager.Invoke takes the same four
        /// arguments and its remoting proxy carries the result back as an object.
        /// </summary>
        object FormInvoke(string groupName, string formName, string controlName, IFormCommand formCommand);
    }
}
