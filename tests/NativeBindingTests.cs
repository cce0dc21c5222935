/*
 * Tests the native binding helpers on Linux. It covers Kernel32.LoadLibrary and its module wrapper
 * using the C math library, DllImporter.Resolve filling the delegate fields of a class from the
 * main module, and the host handing over a complete DakitA table.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Xunit;

namespace Tekla.Technology.Akit.Tests
{
    public class NativeBindingTests
    {
        /// <summary>
        /// GetDelegate is given no name, so the lowercase type name has to match the cos export;
        /// cos(0.0) is 1.0.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate double cos(double value);

        /// <summary>
        /// With CharSet.Ansi, the expected error lists NoSuchExportA and then NoSuchExport as the
        /// names tried.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int NoSuchExport(int value);

#pragma warning disable CS0649
        /// <summary>
        /// One field that resolves and one that cannot, so Resolve has to fail and name the missing
        /// export.
        /// </summary>
        private sealed class Missing
        {
            public DakitA.Prototypes.das_startaction das_startaction;
            public NoSuchExport NoSuchExport;
        }
#pragma warning restore CS0649

        private static string MainModule => Process.GetCurrentProcess().MainModule.FileName;

        [Fact]
        public void LoadsAModuleAndBindsItsExports()
        {
            using (var module = Kernel32.LoadLibrary("libm.so.6"))
            {
                Assert.Equal(1.0, module.GetDelegate<cos>()(0.0));
                // With suppressErrors, a missing export gives null instead of an exception.
                Assert.Null(module.GetDelegate<NoSuchExport>(suppressErrors: true));
                Assert.Equal("libm.so.6", module.GetModuleName());
            }
            Assert.Null(Kernel32.LoadLibrary("libnothing-here.so"));
            Assert.NotNull(Kernel32.GetModuleHandle(MainModule));
        }

        [Fact]
        public void ResolveFillsEveryFieldOrNamesTheCandidatesItTried()
        {
            Assert.True(DllImporter.IsProperlyInitialized(DllImporter.Resolve<DakitA>(MainModule)));

            var error = Assert.Throws<Win32Exception>(() => DllImporter.Resolve<Missing>(MainModule));
            Assert.Contains("'NoSuchExport'", error.Message);
            Assert.Contains("tried: NoSuchExportA, NoSuchExport.", error.Message);

            // A module that cannot be found under that name also makes Resolve throw
            // Win32Exception.
            Assert.Throws<Win32Exception>(() => DllImporter.Resolve<DakitA>("dakit.dll"));
        }

        [Fact]
        public void TheHostHandsOverAFullTable()
        {
            var dakit = DllImporter.QueryDakitInterface();

            Assert.IsType<DakitA>(dakit);
            Assert.True(DllImporter.IsProperlyInitialized((DakitA)dakit));
        }
    }
}
