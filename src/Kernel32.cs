/*
 * Wraps the kernel32 GetModuleHandle and LoadLibrary calls, marshaling their results into two
 * private SafeModuleHandle subclasses and giving callers either a valid handle or null.
 */
using System.Runtime.InteropServices;

namespace Tekla.Technology.Akit
{
    public static class Kernel32
    {
        private static class NativeMethods
        {
            /// <summary>
            /// SetLastError lets callers read the failure code with Marshal.GetLastWin32Error after
            /// a null result, as DllImporter.Resolve does.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern LeasedModuleHandle GetModuleHandle([In] string lpModuleName);
            
            [DllImport("kernel32", EntryPoint = "LoadLibrary",
                CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern OwnedModuleHandle LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string lpFileName);
        }

        /// <summary>
        /// Result type of LoadLibrary; it passes true to the SafeModuleHandle constructor, whereas
        /// the leased type returned by GetModuleHandle passes false.
        /// </summary>
        private sealed class OwnedModuleHandle : SafeModuleHandle
        {
            public OwnedModuleHandle() : base(true) { }
        }

        private sealed class LeasedModuleHandle : SafeModuleHandle
        {
            public LeasedModuleHandle() : base(false) { }
        }

        public static SafeModuleHandle LoadLibrary(string fileName)
        {
            return GetValidHandleOrNull(NativeMethods.LoadLibrary(fileName));
        }

        public static SafeModuleHandle GetModuleHandle(string moduleName)
        {
            return GetValidHandleOrNull(NativeMethods.GetModuleHandle(moduleName));
        }

        private static SafeModuleHandle GetValidHandleOrNull(SafeModuleHandle module)
        {
            if (module == null || module.IsInvalid)
            {
                return null;
            }
            return module;
        }
    }
}
