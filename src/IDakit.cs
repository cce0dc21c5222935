/*
 * Declares the native testing functions as a managed contract so callers stay independent of how
 * the table was bound; DakitA implements it over the host's ANSI table. Most playback members
 * mirror an IScript action but take a leading window handle, and every member returns the host's
 * integer result as it is.
 */
using Tekla.Technology.Akit.Internal;

namespace Tekla.Technology.Akit
{
    /// <summary>
    /// The host's testing interface: plays actions back into the host's dialogs and registers the
    /// hooks through which the host reports what the user does.
    /// </summary>
    internal interface IDakit
    {
        /// <summary>
        /// Two overloads let the caller pass either hook structure; DakitA sends both through the
        /// same unmanaged-copy path.
        /// </summary>
        int TestingRegisterInterface(ref ScriptRecorder.C.EventHandler eventHandler, int size);

        int TestingRegisterInterface(ref ScriptRecorder.C.EventHandlerW eventHandler, int size);

        int TestingMouseUp(int handle, string frame, string subframe, int x, int y, int modifier);

        int TestingMouseDown(int handle, string frame, string subframe, int x, int y, int modifier);

        int TestingPushButton(int handle, string button, string frame);

        int TestingCallback(int handle, string callback, string parameter, string frame);

        int TestingPopupCallback(int handle, string callback, string parameter, string frame, string control);

        int TestingListSelect(int handle, string dialog, string field, int index, string item);

        /// <summary>
        /// count is passed apart from items because the native side receives only the array's
        /// elements.
        /// </summary>
        int TestingTableSelect(int handle, string dialog, string field, int count, int[] items);

        int TestingTableValueChange(int handle, string dialog, string table, string field, string data);

        int TestingTreeSelect(int handle, string dialog, string field, string rowstring);

        int TestingActivate(int handle, string dialog, string field);

        int TestingTabChange(int handle, string dialog, string field, string item);

        int TestingValueChange(int handle, string dialog, string field, string data);

        int TestingModalDialog(int handle, int value);

        int TestingFileSelection(int handle, int index, string item);

        int TestingCheckValue(int handle, string name, int value);

        /// <summary>
        /// The start functions take no handle, so they are not tied to a particular window.
        /// </summary>
        int das_startcommand(string command, string parameter);

        int das_startaction(string action);
    }
}
