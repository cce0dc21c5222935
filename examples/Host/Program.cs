using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace AkitHost
{
    /// <summary>
    /// The host application's part: it loads the library on its UI thread, prints its process id
    /// for clients and runs its message loop.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Dakbind.Initialize();

            Console.WriteLine(Process.GetCurrentProcess().Id);
            Application.Run();
        }
    }
}
