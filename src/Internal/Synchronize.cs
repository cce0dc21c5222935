using System.Threading;

namespace Tekla.Technology.Akit.Internal
{
    /// <summary>
    /// Runs work on the akit thread, the host's UI thread that called Dakbind.Initialize.
    /// </summary>
    internal static class Synchronize
    {
        /// <summary>
        /// Set by Dakbind.Initialize; until then no thread is the akit thread.
        /// </summary>
        internal static volatile Thread AkitThread;

        public static bool RunningInAkitThread()
        {
            return AkitThread == Thread.CurrentThread;
        }

        /// <summary>
        /// Posts the call to the akit thread's context and returns at once; the result signals
        /// when the call has run there.
        /// </summary>
        public static void Enqueue(AsyncResult result)
        {
            Dakbind.GetSynchronizationContext().Post(state => ((AsyncResult)state).Run(), result);
        }
    }
}
