/*
 * Starts the single UI thread that stands in for the host: a background STA thread that sets a
 * Windows Forms synchronization context, calls Dakbind.Initialize, then runs a message loop. The
 * thread is created on the first read of Thread. The assembly attribute below turns off parallel
 * test runs for the whole assembly.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tekla.Technology.Akit.Tests
{
    /// <summary>
    /// Plays the host inside the test process: a UI thread with a Windows Forms context that calls
    /// Dakbind.Initialize once and then runs its message loop.
    /// </summary>
    internal static class AkitThread
    {
        private static readonly Lazy<Thread> Started = new Lazy<Thread>(Start);

        public static Thread Thread => Started.Value;

        private static Thread Start()
        {
            Exception error = null;
            Thread thread;
            using (var ready = new ManualResetEventSlim())
            {
                thread = new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    try
                    {
                        Dakbind.Initialize();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    // Reached whether Initialize succeeded or threw, so the waiting caller is
                    // released in both cases; the message loop starts either way.
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.Wait();
            }
            if (error != null)
            {
                // Lazy keeps this exception, so every later read of Thread throws it again instead
                // of starting a second thread.
                throw error;
            }
            return thread;
        }
    }
}
