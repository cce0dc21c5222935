using System;
using System.Collections.Generic;
using System.Diagnostics;
using Tekla.Technology.Akit.Internal;
using Tekla.Technology.Akit.ScriptMessages;

namespace Tekla.Technology.Akit.Messaging
{
    /// <summary>
    /// Represents a messenger that can marshal remote calls to script through Windows copy data message (WM_COPYDATA)
    /// and named message.
    /// </summary>
    public sealed class ScriptMessenger : CopyDataMessenger, IScriptMessageVisitor
    {
        /// <summary>
        /// Returned as the reply to the version named message, so a remote caller can tell which
        /// features this side supports; change it only when the message set changes.
        /// </summary>
        private static readonly int VersionNumber = 1;
        /// <summary>
        /// Named message strings must match on both processes, because each side resolves them to
        /// the same registered message ID.
        /// </summary>
        private static readonly string SubscribeMessage = "Subscribe";
        private static readonly string UnsubscribeMessage = "Unsubscribe";
        private static readonly string VersionMessage = "Version";

        /// <summary>
        /// Window handles of remote messengers that receive published messages; filled by the
        /// subscribe handler and pruned when a send to them fails.
        /// </summary>
        internal List<IntPtr> Subscribers { get; } = new List<IntPtr>();
        /// <summary>
        /// Remote messengers this instance has subscribed to; on dispose each one gets an
        /// unsubscribe notice.
        /// </summary>
        internal List<IntPtr> Subscriptions { get; } = new List<IntPtr>();

        /// <summary>
        /// The window name comes from the current process and domain IDs, so a remote caller can
        /// rebuild it with GetMessengerName.
        /// </summary>
        private ScriptMessenger(IScript command)
            : base(GetMessengerNameForCurrentContext())
        {
            Command = command;

            // Every message type the remote side may send has to be registered here; an
            // unregistered type cannot be decoded on receipt.
            RegisterCopyDataMessage<InvokeMethodMessage>();
            RegisterCopyDataMessage<MouseDownMessage>();
            RegisterCopyDataMessage<MouseUpMessage>();
            RegisterCopyDataMessage<PushButtonMessage>();
            RegisterCopyDataMessage<CallbackMessage>();
            RegisterCopyDataMessage<PopupCallbackMessage>();
            RegisterCopyDataMessage<CommandStartMessage>();
            RegisterCopyDataMessage<CommandEndMessage>();
            RegisterCopyDataMessage<ListSelectMessage>();
            RegisterCopyDataMessage<TableSelectMessage>();
            RegisterCopyDataMessage<TableValueChangeMessage>();
            RegisterCopyDataMessage<TreeSelectMessage>();
            RegisterCopyDataMessage<ActivateMessage>();
            RegisterCopyDataMessage<TabChangeMessage>();
            RegisterCopyDataMessage<ValueChangeMessage>();
            RegisterCopyDataMessage<ModalDialogMessage>();
            RegisterCopyDataMessage<FileSelectionMessage>();
            RegisterCopyDataMessage<CheckValueMessage>();
            RegisterCopyDataMessage<CustomLineMessage>();
            RegisterCopyDataMessage<FormScriptSnippetMessage>();

            // The subscribe, unsubscribe and version requests carry all their data in wParam or
            // the return value, so they use named messages instead of copy data.
            RegisterNamedMessage(SubscribeMessage, HandleSubscribeMessage);
            RegisterNamedMessage(UnsubscribeMessage, HandleUnsubscribeMessage);
            RegisterNamedMessage(VersionMessage, HandleVersionMessage);
        }

        private IScript Command { get; set; }

        /// <summary>
        /// Creates a messenger with the specified command executed to process command messages from remote caller.
        /// </summary>
        /// <param name="command">Script command (normally from tds file).</param>
        /// <returns>An instance of <see cref="ScriptMessenger"/>.</returns>
        public static ScriptMessenger Create(IScript command)
        {
            return new ScriptMessenger(command);
        }

        /// <summary>Gets handle of messaging window from process and domain IDs.</summary>
        /// <param name="processId">ID of process to which messaging window belongs.</param>
        /// <param name="domainId">Optional ID of domain to which messaging window belongs.</param>
        /// <returns>Handle of messaging window created from process and domain IDs.</returns>
        public static IntPtr GetMessengerHandle(int processId, int? domainId = null)
        {
            return GetMessengerHandle(GetMessengerName(processId, domainId));
        }

        /// <summary>Gets name of <see cref="ScriptMessenger"/> instance in current process and domain.</summary>
        /// <returns>Name of instance of <see cref="ScriptMessenger"/> in current process and domain.</returns>
        public static string GetMessengerNameForCurrentContext()
        {
            // The default domain is named as domain 1, which the remote lookup by process ID
            // assumes, whatever ID the runtime gives it (Mono numbers it 0).
            return GetMessengerName(Process.GetCurrentProcess().Id, AppDomain.CurrentDomain.IsDefaultAppDomain() ? 1 : AppDomain.CurrentDomain.Id);
        }

        /// <summary>Gets name of <see cref="ScriptMessenger"/> instance from process and domain IDs.</summary>
        /// <param name="processId">ID of process to which messaging window belongs.</param>
        /// <param name="domainId">Optional ID of domain to which messaging window belongs.</param>
        /// <returns>Name of instance of <see cref="ScriptMessenger"/> created from process and domain IDs.</returns>
        public static string GetMessengerName(int processId, int? domainId = null)
        {
            // Without a domain ID, the default domain 1 is assumed. For example, process 4200
            // gives "ScriptMessenger/4200:1".
            domainId = domainId ?? 1;

            return $"{nameof(ScriptMessenger)}/{processId}:{domainId}";
        }

        /// <summary>Creates a remote script adapter using a remote messaging window handle.</summary>
        /// <param name="receiver">Handle of remote messaging window.</param>
        /// <returns>An instance of <see cref="IScript"/> that communicates with the remote caller.</returns>
        public IScript GetRemoteScriptAdapter(IntPtr receiver)
        {
            // Each call through the adapter is sent synchronously to the receiver as a copy data
            // message.
            return new ScriptMessageAdapter(message => SendCopyDataMessage(receiver, message));
        }

        /// <summary>Subscribes to event messages from the specified subscribee.</summary>
        /// <param name="subscribee">Subscribee to subscribe from.</param>
        /// <returns>True if successfully subscribed, false otherwise.</returns>
        public bool Subscribe(IntPtr subscribee)
        {
            // Our own window handle goes in wParam so the remote side can add it to its subscriber
            // list; a zero reply means the remote did not accept it.
            var canSubscribe = SendNamedMessage(subscribee, SubscribeMessage, Handle, IntPtr.Zero) != IntPtr.Zero;
            if (canSubscribe)
            {
                // Only accepted subscriptions are recorded, so dispose sends unsubscribe notices
                // only to these. Subscribing twice adds the handle twice.
                Subscriptions.Add(subscribee);
            }
            return canSubscribe;
        }

        /// <summary>Unsubscribes to event messages from the specified subscribee.</summary>
        /// <param name="subscribee">Subscribee from which to unsubscribe.</param>
        /// <returns>True if successfully unsubscribed, false otherwise.</returns>
        public bool Unsubscribe(IntPtr subscribee)
        {
            // The local record is removed even when the remote side does not confirm, so a dead
            // remote cannot keep a stale entry.
            var canUnsubscribe = SendNamedMessage(subscribee, UnsubscribeMessage, Handle, IntPtr.Zero) != IntPtr.Zero;
            Subscriptions.Remove(subscribee);
            return canUnsubscribe;
        }

        /// <summary>
        /// Gets the version of messenger on remote application.
        /// </summary>
        /// <param name="hwnd">Window handle to remote messaging messenger.</param>
        /// <returns>An integer representing version of remote messenger.</returns>
        /// <remarks>
        /// The remote messaging messenger might be of different version than the local messaging messenger since older version of Tekla Structures
        /// might be driven by messenger created from newer version of Akit, or vice versa. Use <see cref="GetVersion"/> to retrieve version
        /// number of remote messenger and use that to gauge the feature wanted from remote. If remote messenger is of a different version, feature
        /// might not be available and automation’s behavior might be different.
        /// </remarks>
        public int GetVersion(IntPtr hwnd)
        {
            // A zero result can come from a missing window or one that does not reply.
            return (int)SendNamedMessage(hwnd, VersionMessage, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Publishes specified copy data message to all the subscribers of this script messenger.
        /// </summary>
        /// <param name="message">Copy data message to publish to subscribers.</param>
        public int Publish(CopyDataMessage message)
        {
            // Returns how many subscribers got the message; it is 0 when nobody has subscribed.
            var numberOfSubscribersReceived = 0;

            if (Subscribers.Count > 0)
            {
                numberOfSubscribersReceived = SendCopyDataMessageToMany(Subscribers, message);
                // Subscribers whose windows failed to receive are dropped, so a closed client
                // stops being sent messages.
                RemoveFailedSubscribers();
            }

            return numberOfSubscribersReceived;
        }

        /// <summary>
        /// Implements dispose.
        /// </summary>
        /// <param name="disposing">True if called from <see cref="IDisposable.Dispose()"/>, via finalizer otherwise.</param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribe notices are posted only on explicit dispose, while the window still
            // exists to send them.
            if (disposing)
            {
                // Unsubscribe all the events that we have subscribed
                SendNamedNotifyMessageToMany(Subscriptions, UnsubscribeMessage, Handle, IntPtr.Zero);
                // Cleared so a second dispose does not notify the remotes again.
                Subscriptions.Clear();
            }

            // Need to do it here after all the messages are sent
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when a copy data message is received on the message loop thread.
        /// </summary>
        /// <param name="e">Instance of <see cref="CopyDataMessageEventArgs"/> that contains the event data.</param>
        protected override void OnMessageReceived(CopyDataMessageEventArgs e)
        {
            // Messages that are not script messages go only to the base handling.
            var scriptMessage = e.Message as ScriptMessage;
            scriptMessage?.Accept(this);

            base.OnMessageReceived(e);
        }

        /// <summary>
        /// Removes failed subscribers.
        /// </summary>
        private void RemoveFailedSubscribers()
        {
            // FailedReceivers is filled by the last multi-send; it is cleared afterwards so old
            // failures do not remove subscribers on the next publish.
            foreach (var item in FailedReceivers)
            {
                Subscribers.Remove(item);
            }
            FailedReceivers.Clear();
        }

        private IntPtr HandleSubscribeMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            // wParam holds the subscriber's window handle; duplicates are not checked, so a client
            // that subscribes twice gets each message twice.
            Subscribers.Add(wParam);
            // A non-zero reply tells the caller the subscription succeeded.
            return new IntPtr(1);
        }

        private IntPtr HandleUnsubscribeMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            // List.Remove removes only the first match, so a doubly added subscriber stays
            // subscribed once.
            Subscribers.Remove(wParam);
            return new IntPtr(1);
        }

        private IntPtr HandleVersionMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            // The version is returned directly as the message result.
            return new IntPtr(VersionNumber);
        }

        // Message handlers
        void IScriptMessageVisitor.Visit(InvokeMethodMessage message)
        {
            // With no command, calls are dropped and no response is sent, so the sender gets no
            // result.
            if (Command != null)
            {
                // A response goes back to the sender only when the invoked method returns a value;
                // void calls give no reply.
                var result = message.InvokeOn(Command);
                if (result != null)
                {
                    var response = new CopyDataResponseMessage
                    {
                        Result = result
                    };
                    SendCopyDataMessage(message.Sender, response);
                }
            }
        }

        void IScriptMessageVisitor.Visit(MouseDownMessage message)
        {
            // Every input handler below passes the message on to the command as is and does
            // nothing when there is no command.
            Command?.MouseDown(message.Frame, message.Subframe, message.X, message.Y, message.Modifier);
        }

        void IScriptMessageVisitor.Visit(MouseUpMessage message)
        {
            Command?.MouseUp(message.Frame, message.Subframe, message.X, message.Y, message.Modifier);
        }

        void IScriptMessageVisitor.Visit(PushButtonMessage message)
        {
            Command?.PushButton(message.Button, message.Frame);
        }

        void IScriptMessageVisitor.Visit(CallbackMessage message)
        {
            Command?.Callback(message.Callback, message.Parameter, message.Frame);
        }

        void IScriptMessageVisitor.Visit(PopupCallbackMessage message)
        {
            Command?.PopupCallback(message.Callback, message.Parameter, message.Frame, message.Control);
        }

        void IScriptMessageVisitor.Visit(CommandStartMessage message)
        {
            Command?.CommandStart(message.Command, message.Parameter, message.Frame);
        }

        void IScriptMessageVisitor.Visit(CommandEndMessage message)
        {
            Command?.CommandEnd();
        }

        void IScriptMessageVisitor.Visit(ListSelectMessage message)
        {
            Command?.ListSelect(message.Dialog, message.Field, message.Items);
        }

        void IScriptMessageVisitor.Visit(TableSelectMessage message)
        {
            Command?.TableSelect(message.Dialog, message.Field, message.Items);
        }

        void IScriptMessageVisitor.Visit(TableValueChangeMessage message)
        {
            Command?.TableValueChange(message.Dialog, message.Table, message.Field, message.Data);
        }

        void IScriptMessageVisitor.Visit(TreeSelectMessage message)
        {
            Command?.TreeSelect(message.Dialog, message.Field, message.RowString);
        }

        void IScriptMessageVisitor.Visit(ActivateMessage message)
        {
            Command?.Activate(message.Dialog, message.Field);
        }

        void IScriptMessageVisitor.Visit(TabChangeMessage message)
        {
            Command?.TabChange(message.Dialog, message.Field, message.Item);
        }

        void IScriptMessageVisitor.Visit(ValueChangeMessage message)
        {
            Command?.ValueChange(message.Dialog, message.Field, message.Data);
        }

        void IScriptMessageVisitor.Visit(ModalDialogMessage message)
        {
            Command?.ModalDialog(message.Value);
        }

        void IScriptMessageVisitor.Visit(FileSelectionMessage message)
        {
            Command?.FileSelection(message.Items);
        }

        void IScriptMessageVisitor.Visit(CheckValueMessage message)
        {
            Command?.CheckValue(message.Name, message.Value);
        }

        void IScriptMessageVisitor.Visit(CustomLineMessage message)
        {
            Command?.CustomLine(message.CodeLine);
        }

        /// <summary>
        /// Snippet messages reach the command only when it also implements the form-script snippet
        /// handler; otherwise they are ignored.
        /// </summary>
        void IScriptMessageVisitor.Visit(FormScriptSnippetMessage message)
        {
            (Command as INewFormScriptSnippetEventHandler)?.Invoke(message.EventSender, message.EventArgs);
        }
    }
}
