using System;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace Tekla.Technology.Akit.Internal
{
    /// <summary>
    /// ISP_AKIT0 INTERFACE IMPLEMENTATION.
    /// </summary>
    public class ScriptPlayer : IScript, ISynchronizeInvoke
    {
        /* ISP_AKIT0 DAK ERROR CODE */
        enum dak_error_t
        {
            /// <summary>
            /// The values are not in numeric order (9 and 10 follow 7, and 8 is last), so match
            /// them by value, not by position.
            /// </summary>
            DAK_ERROR_OK = 0,       /* Operation succeeded */
            DAK_ERROR_OUTOFMEMORY = 1,  /* Couldn't allocate memory */
            DAK_ERROR_OBJECTNOTFOUND = 2,/* Object not known */
            DAK_ERROR_OBJECTNOTUNIQUE = 3,/* Object not unique */
            DAK_ERROR_OBJECTDISPLAYED = 4,/* Object already on screen */
            DAK_ERROR_OBJECTNOTDISPLAYED = 9,/* Object not on screen */
            DAK_ERROR_ATTRIBUTENOTFOUND = 5,/* Unknown attribute */
            DAK_ERROR_FRAMENOTINITIALZIED = 6,/* Can't initialize frame */
            DAK_ERROR_OBJECTEXISTS = 7, /* Object already exists */
            DAK_ERROR_NOCOMMAND = 10, /* No Current Command */
            DAK_ERROR_NOSELECTOR = 11, /* No Current Selector */
            DAK_ERROR_FIELDNOTFOUND = 12, /* ADA Dialog Field not found */
            DAK_ERROR_FAILURE = 8       /* Failure */
        }

        /// <summary>
        /// Every testing hook receives this same fixed handle; nothing in this class changes it.
        /// </summary>
        readonly int _handle = 42;

        #region ISynchronizeInvoke Members

        /// <summary>
        /// If thread safety is not implemented, this is an alert we need to require invoke for the main thread
        /// </summary>
        public bool InvokeRequired
        {
            get
            {
                // A call made off the Akit thread must go through Invoke or BeginInvoke so it runs
                // on the main thread.
                return !Synchronize.RunningInAkitThread();
            }
        }

        /// <summary>
        /// Method executes any call across to the main thread
        /// </summary>
        /// <param name="method">Method to execute on the main thread</param>
        /// <param name="args">Arguments supplied to main thread method</param>
        /// <returns>Returns as an async wait handle for response</returns>
        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            // The request is queued, not run here; the returned handle is signalled only once the
            // main thread has processed the queue entry.
            var result = new AsyncResult(method, args);
            Synchronize.Enqueue(result);
            return result;
        }

        /// <summary>
        /// Waits for the result from the cross thread call to the main thread
        /// </summary>
        /// <param name="result">Wait handle to wait on for response</param>
        /// <returns>Set as a result from the method called on the main thread</returns>
        public object EndInvoke(IAsyncResult result)
        {
            // Blocks the caller until the main thread has run the delegate, so calling this from
            // the main thread itself would wait on its own queue.
            result.AsyncWaitHandle.WaitOne();
            return ((AsyncResult)result).Result;
        }

        /// <summary>
        /// Method executes any call across to the main thread
        /// </summary>
        /// <param name="method">Method to execute on the main thread</param>
        /// <param name="args">Arguments supplied to main thread method</param>
        /// <returns>Result from any call which is a main thread call.</returns>
        public object Invoke(Delegate method, object[] args)
        {

            // build request
            var result = BeginInvoke(method, args);

            // Synchronous form: it returns only once the queued call has finished on the main
            // thread.
            return EndInvoke(result);
        }

        /// <summary>
        /// Method executes any call across to the main thread
        /// </summary>
        /// <param name="action">Action to perform on the main thread</param>
        public void Invoke(Action action)
        {
            // A null argument array is passed through for a delegate taking no parameters.
            Invoke(action, null);
        }

        #endregion

        public void MouseUp(string frame, string subframe, int x, int y, int modifier)
        {
            global::Dakbind.Native.TestingMouseUp(_handle, frame, subframe, x, y, modifier);
        }

        public void MouseDown(string frame, string subframe, int x, int y, int modifier)
        {
            global::Dakbind.Native.TestingMouseDown(_handle, frame, subframe, x, y, modifier);
        }

        public void PushButton(string button, string frame)
        {
            global::Dakbind.Native.TestingPushButton(_handle, button, frame);
        }

        public void Callback(string callback, string parameter, string frame)
        {
            global::Dakbind.Native.TestingCallback(_handle, callback, parameter, frame);
        }

        public void PopupCallback(string callback, string parameter, string frame, string control)
        {
            global::Dakbind.Native.TestingPopupCallback(_handle, callback, parameter, frame, control);
        }

        public void CommandStart(string command, string parameter, string frame)
        {
            // The frame argument is not forwarded; only the command and its parameter reach the
            // application.
            global::Dakbind.Native.das_startcommand(command, parameter);
        }

        public void CommandEnd()
        {
            // Ending a command is replayed by switching back to the selector action rather than by
            // a command-specific call.
            global::Dakbind.Native.das_startaction("SELECTOR");
        }

        /// <summary>
        /// Sends the item count first with a null item, then each item with its zero-based index,
        /// so a null or empty array sends only the count message with zero.
        /// </summary>
        public void ListSelect(string dialog, string field, string[] items)
        {
            int count = items?.Length ?? 0;
            global::Dakbind.Native.TestingListSelect(_handle, dialog, field, count, null);
            for (int i = 0; i < count; ++i)
                global::Dakbind.Native.TestingListSelect(_handle, dialog, field, i, items[i]);
        }

        public void TableSelect(string dialog, string field, int[] items)
        {
            // Unlike the list and file calls, the whole index array goes over in one call along
            // with its length; a null array is passed on as null with a count of zero.
            int count = items?.Length ?? 0;
            global::Dakbind.Native.TestingTableSelect(_handle, dialog, field, count, items);
        }

        public void TableValueChange(string dialog, string table, string field, string data)
        {
            global::Dakbind.Native.TestingTableValueChange(_handle, dialog, table, field, data);
        }

        public void TreeSelect(string dialog, string field, string rowstring)
        {
            global::Dakbind.Native.TestingTreeSelect(_handle, dialog, field, rowstring);
        }

        public void Activate(string dialog, string field)
        {
            global::Dakbind.Native.TestingActivate(_handle, dialog, field);
        }

        public void TabChange(string dialog, string field, string item)
        {
            global::Dakbind.Native.TestingTabChange(_handle, dialog, field, item);
        }

        public void ValueChange(string dialog, string field, string data)
        {
            global::Dakbind.Native.TestingValueChange(_handle, dialog, field, data);
        }

        public void ModalDialog(int value)
        {
            global::Dakbind.Native.TestingModalDialog(_handle, value);
        }

        /// <summary>
        /// Same protocol as ListSelect: a count message with a null item, then one message per file
        /// with its index; a null array reports a count of zero.
        /// </summary>
        public void FileSelection(string[] items)
        {
            int count = items?.Length ?? 0;
            global::Dakbind.Native.TestingFileSelection(_handle, count, null);
            for (int i = 0; i < count; ++i)
                global::Dakbind.Native.TestingFileSelection(_handle, i, items[i]);
        }

        public void CheckValue(string name, int value)
        {
            global::Dakbind.Native.TestingCheckValue(_handle, name, value);
        }

        public void CustomLine(string codeline)
        {
            // These two members of IScript have no replay support and fail every time they are
            // called.
            throw new NotSupportedException();
        }

        public object FormInvoke(string groupName, string formName, string controlName, IFormCommand formCommand)
        {
            throw new NotSupportedException();
        }
    }
}
