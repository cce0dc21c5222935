/*
 * Forwards every IScript call to one ScriptPlayer and makes sure the call runs on the player's
 * thread. Each void member wraps its arguments in a lambda and passes it to Run. Run checks the
 * player's InvokeRequired and either goes through the player's Invoke or calls the player
 * directly. FormInvoke returns a value, so it builds its own Func<object> and returns whatever
 * either path yields. The private constructor leaves SingletonInstance as the only instance, and
 * the null lease keeps it alive for remote clients.
 */
using System;

namespace Tekla.Technology.Akit.Internal
{
    /// <summary>
    /// Plays script actions back into the host. Remote callers drive the single instance; a call
    /// made off the akit thread is run there through the player's own Invoke.
    /// </summary>
    internal sealed class ScriptCommand : MarshalByRefObject, IScript
    {
        /// <summary>
        /// Built when the class is first used, so its ScriptPlayer exists before any member can be
        /// called.
        /// </summary>
        public static readonly ScriptCommand SingletonInstance = new ScriptCommand();

        /// <summary>
        /// Target of every forwarded call, and also the object whose InvokeRequired and Invoke
        /// decide which thread the call runs on.
        /// </summary>
        private readonly ScriptPlayer player = new ScriptPlayer();

        private ScriptCommand()
        {
        }

        /// <summary>
        /// Remote clients hold the singleton for as long as the host runs, so no lease expires.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region IScript Members

        public void MouseUp(string frame, string subframe, int x, int y, int modifier) =>
            Run(akit => akit.MouseUp(frame, subframe, x, y, modifier));

        public void MouseDown(string frame, string subframe, int x, int y, int modifier) =>
            Run(akit => akit.MouseDown(frame, subframe, x, y, modifier));

        public void PushButton(string button, string frame) =>
            Run(akit => akit.PushButton(button, frame));

        public void Callback(string callback, string parameter, string frame) =>
            Run(akit => akit.Callback(callback, parameter, frame));

        public void PopupCallback(string callback, string parameter, string frame, string control) =>
            Run(akit => akit.PopupCallback(callback, parameter, frame, control));

        public void CommandStart(string command, string parameter, string frame) =>
            Run(akit => akit.CommandStart(command, parameter, frame));

        public void CommandEnd() => Run(akit => akit.CommandEnd());

        /// <summary>
        /// The params array is passed on unchanged, so a call with no items forwards an empty
        /// array.
        /// </summary>
        public void ListSelect(string dialog, string field, params string[] items) =>
            Run(akit => akit.ListSelect(dialog, field, items));

        public void TableSelect(string dialog, string field, params int[] items) =>
            Run(akit => akit.TableSelect(dialog, field, items));

        public void TableValueChange(string dialog, string table, string field, string data) =>
            Run(akit => akit.TableValueChange(dialog, table, field, data));

        public void TreeSelect(string dialog, string field, string rowstring) =>
            Run(akit => akit.TreeSelect(dialog, field, rowstring));

        public void Activate(string dialog, string field) =>
            Run(akit => akit.Activate(dialog, field));

        public void TabChange(string dialog, string field, string item) =>
            Run(akit => akit.TabChange(dialog, field, item));

        public void ValueChange(string dialog, string field, string data) =>
            Run(akit => akit.ValueChange(dialog, field, data));

        public void ModalDialog(int value) => Run(akit => akit.ModalDialog(value));

        public void FileSelection(params string[] items) => Run(akit => akit.FileSelection(items));

        public void CheckValue(string name, int value) => Run(akit => akit.CheckValue(name, value));

        public void CustomLine(string codeline) => Run(akit => akit.CustomLine(codeline));

        public object FormInvoke(string groupName, string formName, string controlName, IFormCommand formCommand)
        {
            Func<object> call = () => this.player.FormInvoke(groupName, formName, controlName, formCommand);
            // Off the player's thread, the call goes through Invoke with a null argument list and
            // Invoke's result is returned; on the player's thread, the lambda runs directly.
            return this.player.InvokeRequired ? this.player.Invoke(call, null) : call();
        }

        #endregion IScript Members

        private void Run(Action<IScript> action)
        {
            // The test runs on every call, so a caller already on the player's thread never goes
            // through Invoke.
            if (this.player.InvokeRequired)
            {
                // The lambda captures action and the player, so the player is the IScript the
                // action is applied to.
                this.player.Invoke(() => action(this.player));
            }
            else
            {
                action(this.player);
            }
        }
    }
}
