/*
 * Registers one table of managed delegates with the native akit library so that recorded
 * user-interface actions arrive as callbacks, and relays each callback to every registered IScript
 * handler. Initialize must succeed once, on the akit thread in the default application domain; it
 * registers either the Unicode table or the ANSI table, and the ANSI table may fall back to the
 * shorter legacy layout. Multi-item selections come as a count callback followed by one Add
 * callback per item, buffered in shared fields until the last item arrives. A nesting counter
 * driven by non-UI start/end callbacks suppresses callback, popup and command events while it is
 * above zero. Handlers that throw are dropped, and remoting proxies are kept alive by a lease
 * sponsor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Lifetime;

namespace Tekla.Technology.Akit.Internal
{
    internal sealed class ScriptRecorder : INewFormScriptSnippetEventHandler
    {
        private static readonly TraceSource Log = new TraceSource("Akit.ScriptRecorder");
        /// <summary>
        /// Value returned by TestingRegisterInterface on success; Initialize treats any other value
        /// as a failed registration.
        /// </summary>
        private static readonly int DakErrorOk = 0;
        /// <summary>
        /// Created during type initialization; the constructor is private, so Instance always
        /// returns this one object and every callback shares its fields.
        /// </summary>
        private static readonly ScriptRecorder DefaultInstance = new ScriptRecorder();

		#region Interface with unmanaged code

		/// <summary>
		/// Delegate and struct definitions handed to native code; all three structs use sequential
		/// layout, so the field order decides which delegate fills which slot, and reordering
		/// fields would route events to the wrong methods.
		/// </summary>
		internal static class C {
			public delegate void Activate(string dialog, string field);
			public delegate void Callback(string callbackName, string parameter, string frame);
			public delegate void CheckValue(string name, int value);
			public delegate void CommandEnd();
			public delegate void CommandStart(string command, string parameter, string frame);
			public delegate void CustomLine(string codeline);
			public delegate void FileSelection(int nitems);
			public delegate void FileSelectionAdd(string item);
			public delegate void ListSelect(string dialog, string field, int nitems);
			public delegate void ListSelectAdd(string item);
			public delegate void ModalDialog(int value);
			public delegate void MouseDown(string frame, string subframe, int x, int y, int modifier);
			public delegate void MouseUp(string frame, string subframe, int x, int y, int modifier);
			public delegate void NonUIEvent(string eventName);
			public delegate void PopupCallback(string callback, string parameter, string frame, string control);
			public delegate void PushButton(string button, string frame);
			public delegate void TabChange(string dialog, string field, string item);
			public delegate void TableSelect(string dialog, string field, int nitems);
			public delegate void TableSelectAdd(int item);
			public delegate void TableValueChange(string dialog, string table, string field, string data);
			public delegate void TreeSelect(string dialog, string field, string rowstring);
			public delegate void ValueChange(string dialog, string field, string data);

			/// <summary>
			/// ANSI table with 23 slots; the last two, for non-UI start and end, are absent from
			/// LegacyEventHandler, which has the first 21 slots in the same order.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
			public struct EventHandler {
				public MouseUp OnMouseUp;
				public MouseDown OnMouseDown;
				public PushButton OnPushButton;
				public Callback OnCallback;
				public CommandStart OnCommandStart;
				public CommandEnd OnCommandEnd;
				public ListSelect OnListSelect;
				public ListSelectAdd OnListSelectAdd;
				public TableSelect OnTableSelect;
				public TableSelectAdd OnTableSelectAdd;
				public TableValueChange OnTableValueChange;
				public TreeSelect OnTreeSelect;
				public Activate OnActivate;
				public TabChange OnTabChange;
				public ValueChange OnValueChange;
				public ModalDialog OnModalDialog;
				public FileSelection OnFileSelection;
				public FileSelectionAdd OnFileSelectionAdd;
				public CheckValue OnCheckValue;
				public CustomLine OnCustomLine;
				public PopupCallback OnPopupCallback;
				public NonUIEvent OnNonUIEventStart;
				public NonUIEvent OnNonUIEventEnd;
			}

			/// <summary>
			/// Unicode counterpart of EventHandler, with the same 23 slots in the same order; its
			/// delegate types carry StdCall and Unicode attributes so string arguments are
			/// marshaled as UTF-16.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
			public struct EventHandlerW {
				public static class Prototypes {
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void Activate(string dialog, string field);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void Callback(string callbackName, string parameter, string frame);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void CheckValue(string name, int value);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void CommandEnd();
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void CommandStart(string command, string parameter, string frame);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void CustomLine(string codeline);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void FileSelection(int nitems);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void FileSelectionAdd(string item);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void ListSelect(string dialog, string field, int nitems);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void ListSelectAdd(string item);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void ModalDialog(int value);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void MouseDown(string frame, string subframe, int x, int y, int modifier);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void MouseUp(string frame, string subframe, int x, int y, int modifier);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void NonUIEvent(string eventName);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void PopupCallback(string callback, string parameter, string frame, string control);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void PushButton(string button, string frame);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void TabChange(string dialog, string field, string item);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void TableSelect(string dialog, string field, int nitems);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void TableSelectAdd(int item);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void TableValueChange(string dialog, string table, string field, string data);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void TreeSelect(string dialog, string field, string rowstring);
					[UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
					public delegate void ValueChange(string dialog, string field, string data);
				}
				/// <summary>
				/// Slot order here must stay identical to EventHandler, since both are filled from
				/// the same set of methods in the constructor.
				/// </summary>
				public Prototypes.MouseUp OnMouseUp;
				public Prototypes.MouseDown OnMouseDown;
				public Prototypes.PushButton OnPushButton;
				public Prototypes.Callback OnCallback;
				public Prototypes.CommandStart OnCommandStart;
				public Prototypes.CommandEnd OnCommandEnd;
				public Prototypes.ListSelect OnListSelect;
				public Prototypes.ListSelectAdd OnListSelectAdd;
				public Prototypes.TableSelect OnTableSelect;
				public Prototypes.TableSelectAdd OnTableSelectAdd;
				public Prototypes.TableValueChange OnTableValueChange;
				public Prototypes.TreeSelect OnTreeSelect;
				public Prototypes.Activate OnActivate;
				public Prototypes.TabChange OnTabChange;
				public Prototypes.ValueChange OnValueChange;
				public Prototypes.ModalDialog OnModalDialog;
				public Prototypes.FileSelection OnFileSelection;
				public Prototypes.FileSelectionAdd OnFileSelectionAdd;
				public Prototypes.CheckValue OnCheckValue;
				public Prototypes.CustomLine OnCustomLine;
				public Prototypes.PopupCallback OnPopupCallback;
				public Prototypes.NonUIEvent OnNonUIEventStart;
				public Prototypes.NonUIEvent OnNonUIEventEnd;
			}

			/// <summary>
			/// Only its size is used, through Marshal.SizeOf, when Initialize retries registration
			/// of the ANSI table with fewer slots.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
			public struct LegacyEventHandler {
				public MouseUp OnMouseUp;
				public MouseDown OnMouseDown;
				public PushButton OnPushButton;
				public Callback OnCallback;
				public CommandStart OnCommandStart;
				public CommandEnd OnCommandEnd;
				public ListSelect OnListSelect;
				public ListSelectAdd OnListSelectAdd;
				public TableSelect OnTableSelect;
				public TableSelectAdd OnTableSelectAdd;
				public TableValueChange OnTableValueChange;
				public TreeSelect OnTreeSelect;
				public Activate OnActivate;
				public TabChange OnTabChange;
				public ValueChange OnValueChange;
				public ModalDialog OnModalDialog;
				public FileSelection OnFileSelection;
				public FileSelectionAdd OnFileSelectionAdd;
				public CheckValue OnCheckValue;
				public CustomLine OnCustomLine;
				public PopupCallback OnPopupCallback;
			}
		}
		#endregion

		#region Event handling

		/// <summary>
		/// Renews the leases of remoting proxies registered as handlers so they are not collected
		/// while still subscribed; the argument is the renewal time handed to each lease.
		/// </summary>
		private readonly ClientSponsor _sponsor = new ClientSponsor(TimeSpan.FromSeconds(30));
		/// <summary>
		/// Also used as the lock object; every read and write of the list happens inside lock on
		/// it.
		/// </summary>
		private readonly List<IScript> _eventHandlers = new List<IScript>();

		/// <summary>
		/// Holding the filled structs in fields of the singleton keeps their delegates reachable,
		/// so the function pointers given to native code stay valid for the life of the process.
		/// </summary>
		private C.EventHandler _events;
		private C.EventHandlerW _eventsW;
		/// <summary>
		/// Incremented by each non-UI start and decremented by each end; zero means events come
		/// from direct user interaction.
		/// </summary>
		private int _nonUIEventReentrancyCount;
		private bool _isInitialized;
        /// <summary>
        /// Buffers and counters shared by the two-phase list, table and file selections;
        /// _stringItems serves both list and file selection, so one sequence must finish before
        /// another begins.
        /// </summary>
        private int[] _intItems;
		private string[] _stringItems;
		private string _tmpDialog;
		private string _tmpField;
		private int _tmpCounter;
		private int _tmpNitems;

		/// <summary>
		/// Binds every slot of both tables to the same private methods; method group conversion
		/// produces the ANSI or Unicode delegate type each field needs.
		/// </summary>
		private ScriptRecorder() {
			_events = new C.EventHandler {
				OnMouseUp = OnMouseUp,
				OnMouseDown = OnMouseDown,
				OnPushButton = OnPushButton,
				OnCallback = OnCallback,
				OnPopupCallback = OnPopupCallback,
				OnCommandStart = OnCommandStart,
				OnCommandEnd = OnCommandEnd,
				OnListSelect = OnListSelect,
				OnListSelectAdd = OnListSelectAdd,
				OnTableSelect = OnTableSelect,
				OnTableSelectAdd = OnTableSelectAdd,
				OnTableValueChange = OnTableValueChange,
				OnTreeSelect = OnTreeSelect,
				OnActivate = OnActivate,
				OnTabChange = OnTabChange,
				OnValueChange = OnValueChange,
				OnModalDialog = OnModalDialog,
				OnFileSelection = OnFileSelection,
				OnFileSelectionAdd = OnFileSelectionAdd,
				OnCheckValue = OnCheckValue,
				OnCustomLine = OnCustomLine,
				OnNonUIEventStart = OnNonUIEventStart,
				OnNonUIEventEnd = OnNonUIEventEnd
			};

			_eventsW = new C.EventHandlerW {
				OnMouseUp = OnMouseUp,
				OnMouseDown = OnMouseDown,
				OnPushButton = OnPushButton,
				OnCallback = OnCallback,
				OnPopupCallback = OnPopupCallback,
				OnCommandStart = OnCommandStart,
				OnCommandEnd = OnCommandEnd,
				OnListSelect = OnListSelect,
				OnListSelectAdd = OnListSelectAdd,
				OnTableSelect = OnTableSelect,
				OnTableSelectAdd = OnTableSelectAdd,
				OnTableValueChange = OnTableValueChange,
				OnTreeSelect = OnTreeSelect,
				OnActivate = OnActivate,
				OnTabChange = OnTabChange,
				OnValueChange = OnValueChange,
				OnModalDialog = OnModalDialog,
				OnFileSelection = OnFileSelection,
				OnFileSelectionAdd = OnFileSelectionAdd,
				OnCheckValue = OnCheckValue,
				OnCustomLine = OnCustomLine,
				OnNonUIEventStart = OnNonUIEventStart,
				OnNonUIEventEnd = OnNonUIEventEnd
			};
		}

		public static ScriptRecorder Instance {
			get { return DefaultInstance; }
		}

        /// <summary>
        /// False while any non-UI event is in progress, including nested ones, which suppresses
        /// Callback, PopupCallback, CommandStart and CommandEnd.
        /// </summary>
        private bool IsInteractiveContext {
			get { return _nonUIEventReentrancyCount == 0; }
		}

		/// <summary>
		/// Repeat calls after success do nothing; _isInitialized is set only at the end, so a call
		/// that throws leaves the recorder uninitialized and a later call retries the whole
		/// sequence.
		/// </summary>
		public void Initialize() {
			if (!_isInitialized) {
				if (!AppDomain.CurrentDomain.IsDefaultAppDomain()) {
					throw new InvalidOperationException("ScriptRecorder must be initialized in default application domain.");
				}
				if (!Synchronize.RunningInAkitThread()) {
					throw new InvalidOperationException("ScriptRecorder must be initialized in akit thread.");
				}

                // The Unicode table has no fallback: a nonzero result throws at once.
                if (Dakbind.IsUnicodeDakit) {
					int newStructSize = Marshal.SizeOf(_eventsW);
                    if (Dakbind.Native.TestingRegisterInterface(ref _eventsW, newStructSize) != DakErrorOk) {
						string message = "Failed to register akit unicode event hooks because of incompatible dakit.dll.";
						Log.TraceEvent(TraceEventType.Error, 0, message);
						throw new InvalidOperationException(message);
					}
				}
				else {
					int newStructSize = Marshal.SizeOf(_events);
					// First attempt passes the full 23-slot size of _events.
					if (Dakbind.Native.TestingRegisterInterface(ref _events, newStructSize) != DakErrorOk) {
						Log.TraceEvent(TraceEventType.Warning, 0, "Failed to register the latest version of akit event hooks. Falling back to the previous version...");
						// Second attempt passes the same struct but the 21-slot legacy size; if
						// that also fails, Initialize throws.
						int legacyStructSize = Marshal.SizeOf(typeof(C.LegacyEventHandler));
						if (Dakbind.Native.TestingRegisterInterface(ref _events, legacyStructSize) != DakErrorOk) {
							string message = "Failed to register akit event hooks because of incompatible dakit.dll.";
							Log.TraceEvent(TraceEventType.Error, 0, message);
							throw new InvalidOperationException(message);
						}
					}
				}
				Log.TraceInformation("Akit event hooks have been registered (testing interface).");

				// Runs only after registration succeeded, so the form manager never calls Invoke
				// on a recorder whose native hooks failed.
				FormScriptSupport.Host.FormManager.SubscribeNewFormScriptSnippetEvent(this);
				_isInitialized = true;
			}
		}

		/// <summary>
		/// Duplicates are not checked, so a handler added twice is invoked twice per event; a
		/// remoting transparent proxy is also registered with the sponsor so its lease keeps being
		/// renewed.
		/// </summary>
		public void RegisterEventHandler(IScript handler) {
			if (handler == null) {
				throw new ArgumentNullException("handler");
			}
			MarshalByRefObject remoteObject = handler as MarshalByRefObject;
			if (remoteObject != null && System.Runtime.Remoting.RemotingServices.IsTransparentProxy(handler)) {
				_sponsor.Register(remoteObject);
			}
			lock (_eventHandlers) {
				_eventHandlers.Add(handler);
			}
		}

		/// <summary>
		/// Removes only the first occurrence of the handler; the sponsor registration is dropped
		/// after the list update whether or not the handler was found.
		/// </summary>
		public void UnregisterEventHandler(IScript handler) {
			if (handler == null) {
				throw new ArgumentNullException("handler");
			}
			lock (_eventHandlers) {
				_eventHandlers.Remove(handler);
			}
			MarshalByRefObject remoteObject = handler as MarshalByRefObject;
			if (remoteObject != null && System.Runtime.Remoting.RemotingServices.IsTransparentProxy(handler)) {
				_sponsor.Unregister(remoteObject);
			}
		}

		/// <summary>
		/// Copies the list under the lock and calls handlers outside it, so a handler can register
		/// or unregister during dispatch without disturbing the loop. Any exception from a handler
		/// marks it dead; for example, with handlers A, B, C where B throws, A and C still receive
		/// the event and B is then unregistered. Exceptions raised while unregistering are
		/// swallowed.
		/// </summary>
		private void InvokeHandlers(Action<IScript> action) {
			IScript[] handlers;
			lock (_eventHandlers) {
				handlers = _eventHandlers.ToArray();
			}
			List<IScript> deadHandlers = new List<IScript>();
			foreach (var handler in handlers) {
				try {
					action.Invoke(handler);
				}
				catch {
					deadHandlers.Add(handler);
				}
			}
			foreach (var handler in deadHandlers) {
				try {
					UnregisterEventHandler(handler);
				}
				catch {
				}
			}
		}

        /// <summary>
        /// Mouse, button, table, tree, value and dialog events are relayed whether or not a non-UI
        /// event is in progress.
        /// </summary>
        private void OnMouseUp(string frame, string subframe, int x, int y, int modifier) {
			InvokeHandlers(handler => handler.MouseUp(frame, subframe, x, y, modifier));
		}

        private void OnMouseDown(string frame, string subframe, int x, int y, int modifier) {
			InvokeHandlers(handler => handler.MouseDown(frame, subframe, x, y, modifier));
		}

        private void OnPushButton(string button, string frame) {
			InvokeHandlers(handler => handler.PushButton(button, frame));
		}

        /// <summary>
        /// Relayed only in interactive context, so callbacks fired during a non-UI event are not
        /// passed on.
        /// </summary>
        private void OnCallback(string callbackname, string parameter, string frame) {
            if (IsInteractiveContext) {
                InvokeHandlers(handler => handler.Callback(callbackname, parameter, frame));
            }
		}

        private void OnPopupCallback(string callback, string parameter, string frame, string control) {
            if (IsInteractiveContext) {
                InvokeHandlers(handler => handler.PopupCallback(callback, parameter, frame, control));
            }
		}

        private void OnCommandStart(string command, string parameter, string frame) {
            if (IsInteractiveContext) {
                InvokeHandlers(handler => handler.CommandStart(command, parameter, frame));
            }
		}

        private void OnCommandEnd() {
            if (IsInteractiveContext) {
                InvokeHandlers(handler => handler.CommandEnd());
            }
		}

        /// <summary>
        /// A positive count starts buffering and nothing is relayed yet; a count of zero or less is
        /// relayed at once with a null item array. For nitems = 2, two OnListSelectAdd calls fill
        /// indexes 0 and 1 before the handlers see the list.
        /// </summary>
        private void OnListSelect(string dialog, string field, int nitems) {
			if (nitems > 0) {
				_stringItems = new string[nitems];
				_tmpCounter = 0;
				_tmpNitems = nitems;
				_tmpDialog = dialog;
				_tmpField = field;
			}
			else {
				InvokeHandlers(handler => handler.ListSelect(dialog, field, null));
			}
		}

		private void OnListSelectAdd(string item) {
			// Stores the item at the current index, then advances it; once the counter reaches the
			// announced count, e.g. 2 of 2, the buffered selection is relayed.
			_stringItems[_tmpCounter++] = item;
			if (_tmpCounter == _tmpNitems) {
				InvokeHandlers(handler => handler.ListSelect(_tmpDialog, _tmpField, _stringItems));
				// Clearing the shared fields after dispatch drops the recorder's reference to the
				// array that was passed to handlers.
				_stringItems = null;
				_tmpDialog = null;
				_tmpField = null;
			}
		}

        /// <summary>
        /// Same two-phase pattern as OnListSelect, but the items are integers collected into
        /// _intItems.
        /// </summary>
        private void OnTableSelect(string dialog, string field, int nitems) {
			if (nitems > 0) {
				_intItems = new int[nitems];
				_tmpCounter = 0;
				_tmpNitems = nitems;
				_tmpDialog = dialog;
				_tmpField = field;
			}
			else {
				InvokeHandlers(handler => handler.TableSelect(dialog, field, null));
			}
		}

		/// <summary>
		/// Completes the table selection when the counter equals the announced count, then clears
		/// the buffer and the stored dialog and field.
		/// </summary>
		private void OnTableSelectAdd(int item) {
			_intItems[_tmpCounter++] = item;
			if (_tmpCounter == _tmpNitems) {
				InvokeHandlers(handler => handler.TableSelect(_tmpDialog, _tmpField, _intItems));
				_intItems = null;
				_tmpDialog = null;
				_tmpField = null;
			}
		}

        private void OnTableValueChange(string dialog, string table, string field, string data) {
			InvokeHandlers(handler => handler.TableValueChange(dialog, table, field, data));
		}

        private void OnTreeSelect(string dialog, string field, string rowstring) {
			InvokeHandlers(handler => handler.TreeSelect(dialog, field, rowstring));
		}

        private void OnActivate(string dialog, string field) {
			InvokeHandlers(handler => handler.Activate(dialog, field));
		}

        private void OnTabChange(string dialog, string field, string item) {
			InvokeHandlers(handler => handler.TabChange(dialog, field, item));
		}

        private void OnValueChange(string dialog, string field, string data) {
			InvokeHandlers(handler => handler.ValueChange(dialog, field, data));
		}

        private void OnModalDialog(int value) {
			InvokeHandlers(handler => handler.ModalDialog(value));
		}

        /// <summary>
        /// Unlike list and table selection, no dialog or field is stored; a zero or negative count
        /// relays null straight away.
        /// </summary>
        private void OnFileSelection(int nitems) {
			if (nitems > 0) {
				_stringItems = new string[nitems];
				_tmpCounter = 0;
				_tmpNitems = nitems;
			}
			else {
				InvokeHandlers(handler => handler.FileSelection(null));
			}
		}

		/// <summary>
		/// Relays the whole path array after the last announced item and then drops the buffer.
		/// </summary>
		private void OnFileSelectionAdd(string item) {
			_stringItems[_tmpCounter++] = item;
			if (_tmpCounter == _tmpNitems) {
				InvokeHandlers(handler => handler.FileSelection(_stringItems));
				_stringItems = null;
			}
		}

        private void OnCheckValue(string name, int value) {
			InvokeHandlers(handler => handler.CheckValue(name, value));
		}

        private void OnCustomLine(string codeline) {
			InvokeHandlers(handler => handler.CustomLine(codeline));
		}

        /// <summary>
        /// Nested non-UI events raise the count further; for example, two starts give 2, and events
        /// stay suppressed until both ends have arrived.
        /// </summary>
        private void OnNonUIEventStart(string eventName) {
			++_nonUIEventReentrancyCount;
			Log.TraceInformation("NonUIEventStart(\"{0}\") -> reentrancy count: {1}.", eventName, _nonUIEventReentrancyCount);
		}

        /// <summary>
        /// An end without a matching start would drive the count below zero; it is reset to 0 so
        /// later interactive events are still relayed.
        /// </summary>
        private void OnNonUIEventEnd(string eventName) {
			--_nonUIEventReentrancyCount;

			Log.TraceInformation("NonUIEventEnd(\"{0}\") -> reentrancy count: {1}.", eventName, _nonUIEventReentrancyCount);

			if (_nonUIEventReentrancyCount < 0) {
				_nonUIEventReentrancyCount = 0;
				Log.TraceEvent(TraceEventType.Warning, 0, "Received an unmatched NonUIEventEnd event. Reentrancy count has been reset.");
			}
		}

		#endregion

		#region Implementation of INewFormScriptSnippetEventHandler

		/// <summary>
		/// Relays the form-script snippet event only to handlers that also implement
		/// INewFormScriptSnippetEventHandler; other handlers are skipped, and an exception from one
		/// still unregisters it through InvokeHandlers.
		/// </summary>
		void INewFormScriptSnippetEventHandler.Invoke(object sender, INewFormScriptSnippetEventArgs e) {
			InvokeHandlers(delegate(IScript item) {
				INewFormScriptSnippetEventHandler handler = item as INewFormScriptSnippetEventHandler;
				if (handler != null) {
					handler.Invoke(sender, e);
                }
			});
		}

		#endregion
	}
}
