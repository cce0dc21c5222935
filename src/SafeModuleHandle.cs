using System;
using System.Runtime.InteropServices;

namespace Tekla.Technology.Akit
{
    /// <summary>
    /// A module handle that is invalid at zero. An owning handle frees its module on release.
    /// </summary>
    public abstract class SafeModuleHandle : SafeHandle
    {
        private static class NativeMethods
        {
            [DllImport("kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool FreeLibrary(IntPtr hModule);
        }

        protected SafeModuleHandle(bool ownsHandle)
            : base(IntPtr.Zero, ownsHandle)
        {
        }

        public override bool IsInvalid
        {
            get { return this.handle == IntPtr.Zero; }
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.FreeLibrary(this.handle);
        }
    }
}
