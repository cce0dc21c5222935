/*
 * Wraps the host's ANSI testing functions so managed code can call them through IDakit. Each
 * nested delegate type describes one native function with the C calling convention and ANSI
 * strings, a public field of that type holds the bound function, and each explicit IDakit member
 * passes its arguments to the field of the same name and returns the host's integer result
 * unchanged. Registering the recorder's hooks is the one call that does more: the hook structure
 * is first copied to unmanaged memory so the host receives a pointer to it.
 */
using System;
using System.Runtime.InteropServices;
using Tekla.Technology.Akit.Internal;

namespace Tekla.Technology.Akit
{
    /// <summary>
    /// The host's ANSI testing interface as a table of function pointers. Field order must match
    /// the table the host hands over through InitializeDakbindDakitInterface, since it is copied
    /// by position; each field is named as the host's export, so DllImporter.Resolve can bind it
    /// by name. No other instance fields may be added.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal sealed class DakitA : IDakit
    {
        /// <summary>
        /// Delegate types for the native signatures; their names match the fields below and the
        /// host's exports, and the attributes on them decide how arguments are marshaled when a
        /// function pointer is called through one of these delegates.
        /// </summary>
        public static class Prototypes
        {
            /// <summary>
            /// Cdecl makes the caller pop the arguments, and CharSet.Ansi sends every string
            /// parameter in these prototypes to the host as a null-terminated ANSI char pointer, so
            /// characters outside the current ANSI code page do not reach the host unchanged.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingRegisterInterface(IntPtr eventHandler, int size);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingMouseUp(int handle, string frame, string subframe, int x, int y, int modifier);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingMouseDown(int handle, string frame, string subframe, int x, int y, int modifier);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingPushButton(int handle, string button, string frame);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingCallback(int handle, string callback, string parameter, string frame);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingPopupCallback(int handle, string callback, string parameter, string frame, string control);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingListSelect(int handle, string dialog, string field, int index, string item);
            /// <summary>
            /// The int array reaches the host as a pointer to its first element with no length
            /// attached, which is why count travels as a separate argument; a null array is passed
            /// as a null pointer.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingTableSelect(int handle, string dialog, string field, int count, int[] items);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingTableValueChange(int handle, string dialog, string table, string field, string data);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingTreeSelect(int handle, string dialog, string field, string rowstring);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingActivate(int handle, string dialog, string field);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingTabChange(int handle, string dialog, string field, string item);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingValueChange(int handle, string dialog, string field, string data);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingModalDialog(int handle, int value);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingFileSelection(int handle, int index, string item);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int TestingCheckValue(int handle, string name, int value);
            /// <summary>
            /// The two start functions take no handle, unlike every Testing prototype except
            /// TestingRegisterInterface, and receive only their string arguments.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int das_startcommand(string command, string parameter);
            [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
            public delegate int das_startaction(string action);
        }

        /// <summary>
        /// Fields are matched by position when the host's table is copied in, so inserting,
        /// removing or reordering one shifts every later function pointer onto the wrong delegate;
        /// for example, swapping TestingMouseUp and TestingMouseDown would make playback of a
        /// mouse-up call the host's mouse-down function.
        /// </summary>
        public Prototypes.TestingRegisterInterface TestingRegisterInterface;
        public Prototypes.TestingMouseUp TestingMouseUp;
        public Prototypes.TestingMouseDown TestingMouseDown;
        public Prototypes.TestingPushButton TestingPushButton;
        public Prototypes.TestingCallback TestingCallback;
        public Prototypes.TestingPopupCallback TestingPopupCallback;
        public Prototypes.TestingListSelect TestingListSelect;
        public Prototypes.TestingTableSelect TestingTableSelect;
        public Prototypes.TestingTableValueChange TestingTableValueChange;
        public Prototypes.TestingTreeSelect TestingTreeSelect;
        public Prototypes.TestingActivate TestingActivate;
        public Prototypes.TestingTabChange TestingTabChange;
        public Prototypes.TestingValueChange TestingValueChange;
        public Prototypes.TestingModalDialog TestingModalDialog;
        public Prototypes.TestingFileSelection TestingFileSelection;
        public Prototypes.TestingCheckValue TestingCheckValue;
        /// <summary>
        /// Position counts here: das_startcommand must be the seventeenth slot, after the sixteen
        /// Testing fields, and das_startaction the eighteenth.
        /// </summary>
        public Prototypes.das_startcommand das_startcommand;
        public Prototypes.das_startaction das_startaction;

        #region IDakit Members

        /// <summary>
        /// Both overloads reach RegisterInterface, which boxes the structure; the ref avoids a copy
        /// at the call only, since the host gets its own unmanaged copy and nothing is written back
        /// into the caller's structure.
        /// </summary>
        int IDakit.TestingRegisterInterface(ref ScriptRecorder.C.EventHandler eventHandler, int size)
        {
            return this.RegisterInterface(eventHandler, size);
        }

        /// <summary>
        /// The wide hook structure takes the same path; only its marshaled layout and size differ,
        /// and Marshal.SizeOf measures whichever structure is boxed.
        /// </summary>
        int IDakit.TestingRegisterInterface(ref ScriptRecorder.C.EventHandlerW eventHandler, int size)
        {
            return this.RegisterInterface(eventHandler, size);
        }

        /// <summary>
        /// Inside the class the simple name binds to the delegate field, not to this explicit
        /// interface member, so the call goes to the host instead of recursing; the same holds for
        /// every forwarding member below.
        /// </summary>
        int IDakit.TestingMouseUp(int handle, string frame, string subframe, int x, int y, int modifier)
        {
            return this.TestingMouseUp(handle, frame, subframe, x, y, modifier);
        }

        int IDakit.TestingMouseDown(int handle, string frame, string subframe, int x, int y, int modifier)
        {
            return this.TestingMouseDown(handle, frame, subframe, x, y, modifier);
        }

        int IDakit.TestingPushButton(int handle, string button, string frame)
        {
            return this.TestingPushButton(handle, button, frame);
        }

        int IDakit.TestingCallback(int handle, string callback, string parameter, string frame)
        {
            return this.TestingCallback(handle, callback, parameter, frame);
        }

        int IDakit.TestingPopupCallback(int handle, string callback, string parameter, string frame, string control)
        {
            return this.TestingPopupCallback(handle, callback, parameter, frame, control);
        }

        int IDakit.TestingListSelect(int handle, string dialog, string field, int index, string item)
        {
            return this.TestingListSelect(handle, dialog, field, index, item);
        }

        int IDakit.TestingTableSelect(int handle, string dialog, string field, int count, int[] items)
        {
            return this.TestingTableSelect(handle, dialog, field, count, items);
        }

        int IDakit.TestingTableValueChange(int handle, string dialog, string table, string field, string data)
        {
            return this.TestingTableValueChange(handle, dialog, table, field, data);
        }

        int IDakit.TestingTreeSelect(int handle, string dialog, string field, string rowstring)
        {
            return this.TestingTreeSelect(handle, dialog, field, rowstring);
        }

        int IDakit.TestingActivate(int handle, string dialog, string field)
        {
            return this.TestingActivate(handle, dialog, field);
        }

        int IDakit.TestingTabChange(int handle, string dialog, string field, string item)
        {
            return this.TestingTabChange(handle, dialog, field, item);
        }

        int IDakit.TestingValueChange(int handle, string dialog, string field, string data)
        {
            return this.TestingValueChange(handle, dialog, field, data);
        }

        int IDakit.TestingModalDialog(int handle, int value)
        {
            return this.TestingModalDialog(handle, value);
        }

        int IDakit.TestingFileSelection(int handle, int index, string item)
        {
            return this.TestingFileSelection(handle, index, item);
        }

        int IDakit.TestingCheckValue(int handle, string name, int value)
        {
            return this.TestingCheckValue(handle, name, value);
        }

        int IDakit.das_startcommand(string command, string parameter)
        {
            return this.das_startcommand(command, parameter);
        }

        int IDakit.das_startaction(string action)
        {
            return this.das_startaction(action);
        }

        #endregion

        /// <summary>
        /// The hooks are passed as a pointer to their unmanaged copy, which is valid only during
        /// the call; the host keeps its own copy of the function pointers, and the delegates behind
        /// them are kept alive by the caller.
        /// </summary>
        private int RegisterInterface(object eventHandler, int size)
        {
            // Marshal.SizeOf on the boxed structure gives its unmanaged size, which can differ
            // from its managed size because delegate fields are laid out as native function
            // pointers.
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(eventHandler));
            try
            {
                // fDeleteOld is false because the buffer is fresh from AllocHGlobal and holds
                // nothing to release; each delegate field is written as a function pointer the
                // host can call back.
                Marshal.StructureToPtr(eventHandler, buffer, false);
                // size is passed through exactly as the caller gave it, independent of the buffer
                // size computed above.
                return this.TestingRegisterInterface(buffer, size);
            }
            finally
            {
                // Freed in finally so the buffer is released whether the host returns normally or
                // the call throws.
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
