namespace Tekla.Technology.Akit.Messaging
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using IO;

    /// <summary>
    /// Sends and receives <see cref="CopyDataMessage"/> instances (WM_COPYDATA) and named messages
    /// through a message-only window that the constructor creates on the calling thread.
    /// </summary>
    public abstract class CopyDataMessenger : IDisposable
    {
        private const uint WM_COPYDATA = 0x004A;

        private static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);

        /// <summary>
        /// Number of window procedure calls running on the current thread.
        /// </summary>
        [ThreadStatic]
        private static int handlingDepth;

        /// <summary>
        /// Creates the message type for each registered id (the COPYDATASTRUCT.dwData value).
        /// </summary>
        private readonly ConcurrentDictionary<IntPtr, Func<CopyDataMessage>> copyDataMessages =
            new ConcurrentDictionary<IntPtr, Func<CopyDataMessage>>();

        private readonly ConcurrentDictionary<uint, Func<IntPtr, int, IntPtr, IntPtr, IntPtr>> namedMessages =
            new ConcurrentDictionary<uint, Func<IntPtr, int, IntPtr, IntPtr, IntPtr>>();

        /// <summary>
        /// Sends in progress; a response arriving during them answers the latest one to its sender.
        /// </summary>
        private readonly List<PendingSend> pendingSends = new List<PendingSend>();

        private readonly object sendLock = new object();

        /// <summary>
        /// Kept in a field so the delegate, and the native entry point made for it, live as long as
        /// the window does.
        /// </summary>
        private readonly NativeMethods.WindowProcedure windowProcedure;

        private readonly string className;

        private readonly IntPtr instance;

        /// <summary>
        /// Creates the messaging window with the specified name, by which other processes find it.
        /// </summary>
        /// <param name="name">Name (title) of the messaging window.</param>
        protected CopyDataMessenger(string name)
        {
            this.windowProcedure = this.WindowProcedure;
            this.instance = Marshal.GetHINSTANCE(typeof(CopyDataMessenger).Module);
            // Each instance gets its own window class, so disposing one never touches another's.
            this.className = typeof(CopyDataMessenger).FullName + "." + Guid.NewGuid().ToString("N");

            this.RegisterCopyDataMessage<CopyDataResponseMessage>();

            var windowClass = new NativeMethods.WindowClass
            {
                WindowProcedure = Marshal.GetFunctionPointerForDelegate(this.windowProcedure),
                Instance = this.instance,
                ClassName = this.className
            };

            if (NativeMethods.RegisterClassW(ref windowClass) == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            this.Handle = NativeMethods.CreateWindowExW(0, this.className, name, 0, 0, 0, 0, 0,
                HWND_MESSAGE, IntPtr.Zero, this.instance, IntPtr.Zero);

            if (this.Handle == IntPtr.Zero)
            {
                var error = Marshal.GetLastWin32Error();
                NativeMethods.UnregisterClassW(this.className, this.instance);
                throw new Win32Exception(error);
            }
        }

        ~CopyDataMessenger()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Gets the handle of the messaging window; zero once disposed.
        /// </summary>
        public IntPtr Handle { get; private set; }

        /// <summary>
        /// Gets the receivers that did not take a message sent by <see cref="SendCopyDataMessageToMany"/>;
        /// the list is only added to here, clearing it is up to the subclass.
        /// </summary>
        protected List<IntPtr> FailedReceivers { get; } = new List<IntPtr>();

        /// <summary>
        /// Finds the messaging window with the specified name in any process.
        /// </summary>
        /// <param name="name">Name of the messaging window.</param>
        /// <returns>Handle of the window, or zero if there is none.</returns>
        public static IntPtr GetMessengerHandle(string name)
        {
            return NativeMethods.FindWindowExW(HWND_MESSAGE, IntPtr.Zero, null, name);
        }

        /// <summary>
        /// Sends a copy data message and waits until the receiver has handled it.
        /// </summary>
        /// <param name="receiver">Handle of the receiving messaging window.</param>
        /// <param name="message">Message to send; its sender is set to this messenger.</param>
        /// <returns>
        /// The response the receiver sent back to this messenger while handling the message, or null.
        /// </returns>
        public CopyDataResponseMessage SendCopyDataMessage(IntPtr receiver, CopyDataMessage message)
        {
            // A response names only its sender, so sends from other threads take turns; a send from
            // inside a window procedure (such as a response) goes at once, as a send in progress may
            // be waiting for it.
            var takeTurns = handlingDepth == 0;
            var pending = new PendingSend(receiver);

            if (takeTurns)
            {
                Monitor.Enter(this.sendLock);
            }

            try
            {
                lock (this.pendingSends)
                {
                    this.pendingSends.Add(pending);
                }

                this.SendCopyData(receiver, GetMessageId(message.GetType()), this.Serialize(message));
            }
            finally
            {
                lock (this.pendingSends)
                {
                    this.pendingSends.Remove(pending);
                }

                if (takeTurns)
                {
                    Monitor.Exit(this.sendLock);
                }
            }

            return pending.Response;
        }

        /// <summary>
        /// Sends a copy data message to each receiver in turn; those that do not take it are added to
        /// <see cref="FailedReceivers"/>.
        /// </summary>
        /// <param name="receivers">Handles of the receiving messaging windows.</param>
        /// <param name="message">Message to send; its sender is set to this messenger.</param>
        /// <returns>The number of receivers that took the message.</returns>
        public int SendCopyDataMessageToMany(IEnumerable<IntPtr> receivers, CopyDataMessage message)
        {
            var id = GetMessageId(message.GetType());
            var data = this.Serialize(message);
            var received = 0;

            // A copy, as handlers running during the sends may change the caller's list.
            foreach (var receiver in receivers.ToArray())
            {
                if (this.SendCopyData(receiver, id, data) != IntPtr.Zero)
                {
                    received++;
                }
                else
                {
                    this.FailedReceivers.Add(receiver);
                }
            }

            return received;
        }

        /// <summary>
        /// Sends a named message and waits for its result.
        /// </summary>
        /// <param name="receiver">Handle of the receiving messaging window.</param>
        /// <param name="name">Name of the message, registered on both sides.</param>
        /// <param name="wParam">First message parameter.</param>
        /// <param name="lParam">Second message parameter.</param>
        /// <returns>The receiver's result, or zero if the window does not exist.</returns>
        public IntPtr SendNamedMessage(IntPtr receiver, string name, IntPtr wParam, IntPtr lParam)
        {
            return NativeMethods.SendMessageW(receiver, RegisterMessage(name), wParam, lParam);
        }

        /// <summary>
        /// Sends a named message to each receiver without waiting for it to be handled.
        /// </summary>
        /// <param name="receivers">Handles of the receiving messaging windows.</param>
        /// <param name="name">Name of the message, registered on both sides.</param>
        /// <param name="wParam">First message parameter.</param>
        /// <param name="lParam">Second message parameter.</param>
        public void SendNamedNotifyMessageToMany(IEnumerable<IntPtr> receivers, string name, IntPtr wParam, IntPtr lParam)
        {
            var id = RegisterMessage(name);

            foreach (var receiver in receivers.ToArray())
            {
                NativeMethods.SendNotifyMessageW(receiver, id, wParam, lParam);
            }
        }

        /// <summary>
        /// Destroys the messaging window.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destroys the messaging window and unregisters its window class.
        /// </summary>
        /// <param name="disposing">True if called from <see cref="Dispose()"/>, from the finalizer otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.Handle != IntPtr.Zero)
            {
                NativeMethods.DestroyWindow(this.Handle);
                NativeMethods.UnregisterClassW(this.className, this.instance);

                this.Handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Registers a message type this messenger can receive; the id is the same in every process.
        /// </summary>
        /// <typeparam name="T">Type of the message.</typeparam>
        protected void RegisterCopyDataMessage<T>() where T : CopyDataMessage, new()
        {
            this.copyDataMessages[GetMessageId(typeof(T))] = () => new T();
        }

        /// <summary>
        /// Registers a handler for the named message; its return value is the message result.
        /// </summary>
        /// <param name="name">Name of the message.</param>
        /// <param name="handler">Handler called with the window handle, message id, wParam and lParam.</param>
        protected void RegisterNamedMessage(string name, Func<IntPtr, int, IntPtr, IntPtr, IntPtr> handler)
        {
            this.namedMessages[RegisterMessage(name)] = handler;
        }

        /// <summary>
        /// Called when a registered copy data message is received. The base keeps a received
        /// <see cref="CopyDataResponseMessage"/> as the answer to the send in progress to its sender.
        /// </summary>
        /// <param name="e">Instance of <see cref="CopyDataMessageEventArgs"/> that contains the event data.</param>
        protected virtual void OnMessageReceived(CopyDataMessageEventArgs e)
        {
            var response = e.Message as CopyDataResponseMessage;

            if (response != null)
            {
                lock (this.pendingSends)
                {
                    var pending = this.pendingSends.FindLast(p => p.Receiver == response.Sender);

                    if (pending != null)
                    {
                        pending.Response = response;
                    }
                }
            }
        }

        private static IntPtr GetMessageId(Type messageType)
        {
            return new IntPtr(RegisterMessage(messageType.FullName));
        }

        private static uint RegisterMessage(string name)
        {
            var id = NativeMethods.RegisterWindowMessageW(name);

            if (id == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            return id;
        }

        private byte[] Serialize(CopyDataMessage message)
        {
            message.Sender = this.Handle;

            using (var stream = new MemoryStream())
            {
                using (var writer = new VarIntBinaryWriter(stream))
                {
                    message.Serialize(writer);
                }

                // Still readable after the writer has closed it.
                return stream.ToArray();
            }
        }

        private IntPtr SendCopyData(IntPtr receiver, IntPtr id, byte[] data)
        {
            var pinned = GCHandle.Alloc(data, GCHandleType.Pinned);

            try
            {
                var copyData = new NativeMethods.CopyDataStruct
                {
                    Data = id,
                    Size = data.Length,
                    Pointer = pinned.AddrOfPinnedObject()
                };

                return NativeMethods.SendMessageW(receiver, WM_COPYDATA, this.Handle, ref copyData);
            }
            finally
            {
                pinned.Free();
            }
        }

        /// <summary>
        /// Answers registered copy data and named messages. Nothing thrown here may reach native
        /// code: it is traced and the message answered with zero, which the sender sees as a failure.
        /// </summary>
        private IntPtr WindowProcedure(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            handlingDepth++;

            try
            {
                Func<CopyDataMessage> createMessage;
                Func<IntPtr, int, IntPtr, IntPtr, IntPtr> handler;

                if (msg == WM_COPYDATA && lParam != IntPtr.Zero)
                {
                    var copyData = Marshal.PtrToStructure<NativeMethods.CopyDataStruct>(lParam);

                    if (this.copyDataMessages.TryGetValue(copyData.Data, out createMessage))
                    {
                        var data = new byte[copyData.Size];

                        if (data.Length > 0)
                        {
                            Marshal.Copy(copyData.Pointer, data, 0, data.Length);
                        }

                        var message = createMessage();

                        using (var reader = new VarIntBinaryReader(new MemoryStream(data)))
                        {
                            message.Deserialize(reader);
                        }

                        this.OnMessageReceived(new CopyDataMessageEventArgs(message));

                        return new IntPtr(1);
                    }
                }
                else if (this.namedMessages.TryGetValue(msg, out handler))
                {
                    return handler(hwnd, (int)msg, wParam, lParam);
                }

                return NativeMethods.DefWindowProcW(hwnd, msg, wParam, lParam);
            }
            catch (Exception exception)
            {
                Trace.TraceError("{0}: message 0x{1:X4} failed: {2}", this.GetType().Name, msg, exception);

                return IntPtr.Zero;
            }
            finally
            {
                handlingDepth--;
            }
        }

        private sealed class PendingSend
        {
            public PendingSend(IntPtr receiver)
            {
                this.Receiver = receiver;
            }

            public IntPtr Receiver { get; }

            public CopyDataResponseMessage Response { get; set; }
        }

        private static class NativeMethods
        {
            [UnmanagedFunctionPointer(CallingConvention.Winapi)]
            public delegate IntPtr WindowProcedure(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct WindowClass
            {
                public uint Style;
                public IntPtr WindowProcedure;
                public int ClassExtraBytes;
                public int WindowExtraBytes;
                public IntPtr Instance;
                public IntPtr Icon;
                public IntPtr Cursor;
                public IntPtr Background;
                public string MenuName;
                public string ClassName;
            }

            /// <summary>COPYDATASTRUCT: dwData, cbData, lpData.</summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct CopyDataStruct
            {
                public IntPtr Data;
                public int Size;
                public IntPtr Pointer;
            }

            [DllImport("user32", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern ushort RegisterClassW([In] ref WindowClass windowClass);

            [DllImport("user32", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern bool UnregisterClassW(string className, IntPtr instance);

            [DllImport("user32", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr CreateWindowExW(int exStyle, string className, string windowName, int style,
                int x, int y, int width, int height, IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

            [DllImport("user32", SetLastError = true)]
            public static extern bool DestroyWindow(IntPtr hwnd);

            [DllImport("user32")]
            public static extern IntPtr DefWindowProcW(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

            [DllImport("user32", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr FindWindowExW(IntPtr parent, IntPtr childAfter, string className, string windowName);

            [DllImport("user32", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern uint RegisterWindowMessageW(string name);

            [DllImport("user32", SetLastError = true)]
            public static extern IntPtr SendMessageW(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

            [DllImport("user32", SetLastError = true)]
            public static extern IntPtr SendMessageW(IntPtr hwnd, uint msg, IntPtr wParam, ref CopyDataStruct lParam);

            [DllImport("user32", SetLastError = true)]
            public static extern bool SendNotifyMessageW(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);
        }
    }
}
