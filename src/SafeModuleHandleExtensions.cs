/*
 * Provides extension methods on SafeModuleHandle. Some look up exported functions by name with
 * GetProcAddress and turn them into delegates of a requested type. Others read the module's file
 * path and file name with GetModuleFileNameW. The file also declares a method attribute that
 * carries a name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Tekla.Technology.Akit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MethodAttribute : Attribute
    {
        private readonly string name;

        public MethodAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }
    }

    public static class SafeModuleHandleExtensions
    {
        private static class NativeMethods
        {
            /// <summary>
            /// GetProcAddress accepts only ANSI export names, so the name is marshaled as LPStr
            /// with exact spelling.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern IntPtr GetProcAddress(SafeModuleHandle hModule, [MarshalAs(UnmanagedType.LPStr)] string procName);

            [return: MarshalAs(UnmanagedType.U4)]
            [DllImport("kernel32.dll", EntryPoint = "GetModuleFileNameW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern UInt32 GetModuleFileNameW([In]SafeModuleHandle hModule, [Out]StringBuilder lpFilename, [MarshalAs(UnmanagedType.U4), In] int nSize);
        }

        /// <summary>
        /// Uses the delegate type's name as the export name, so the delegate must be named exactly
        /// like the native function.
        /// </summary>
        public static T GetDelegate<T>(this SafeModuleHandle @this, bool suppressErrors = false)
        {
            return GetDelegate<T>(@this, typeof(T).Name, suppressErrors);
        }

        public static T GetDelegate<T>(this SafeModuleHandle @this, string functionName, bool suppressErrors = false)
        {
            return (T)@this.GetDelegate(functionName, typeof(T), suppressErrors);
        }

        /// <summary>
        /// Returns null when the export is missing, tracing a warning unless suppressErrors is set;
        /// otherwise wraps the pointer in a delegate of delegateType.
        /// </summary>
        public static object GetDelegate(this SafeModuleHandle @this, string functionName, Type delegateType, bool suppressErrors = false)
        {
            IntPtr functionPointer = NativeMethods.GetProcAddress(@this, functionName);

            if (functionPointer == IntPtr.Zero)
            {
                if (!suppressErrors)
                {
                    // The error code is captured before GetModuleName runs, because that call
                    // makes another native call that can overwrite the last error.
                    int error = Marshal.GetLastWin32Error();
                    Trace.TraceWarning("Cannot find function '{0}' in module '{1}' (error = {2}).", functionName, GetModuleName(@this), error);
                }

                return null;
            }

            return Marshal.GetDelegateForFunctionPointer(functionPointer, delegateType);
        }

        public static string GetModuleName(this SafeModuleHandle @this)
        {
            return Path.GetFileName(GetModuleLocation(@this));
        }

        /// <summary>
        /// Reads the full path into a 1024-character buffer and returns whatever text the buffer
        /// holds; the length returned by the native call is not checked.
        /// </summary>
        public static string GetModuleLocation(this SafeModuleHandle module)
        {
            var sb = new StringBuilder(1024);
            NativeMethods.GetModuleFileNameW(module, sb, sb.Capacity);
            return sb.ToString();
        }
    }
}
