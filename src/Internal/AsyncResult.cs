using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Tekla.Technology.Akit.Internal
{
    /// <summary>
    /// A delegate call queued for the akit thread. It keeps the delegate's return value, or the
    /// exception the delegate threw, which reading Result throws again on the caller's thread.
    /// </summary>
    internal sealed class AsyncResult : IAsyncResult
    {
        private readonly Delegate method;
        private readonly object[] args;
        private readonly ManualResetEvent waitHandle = new ManualResetEvent(false);

        private object result;
        private ExceptionDispatchInfo exception;
        private volatile bool isCompleted;

        public AsyncResult(Delegate method, object[] args)
        {
            this.method = method;
            this.args = args;
        }

        public object Result
        {
            get
            {
                if (this.exception != null)
                {
                    this.exception.Throw();
                }
                return this.result;
            }
        }

        public bool IsCompleted
        {
            get { return this.isCompleted; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return this.waitHandle; }
        }

        public object AsyncState
        {
            get { return null; }
        }

        public bool CompletedSynchronously
        {
            get { return false; }
        }

        /// <summary>
        /// Runs the call; the wait handle is signalled whether it returned or threw.
        /// </summary>
        internal void Run()
        {
            try
            {
                this.result = this.method.DynamicInvoke(this.args);
            }
            catch (TargetInvocationException ex)
            {
                this.exception = ExceptionDispatchInfo.Capture(ex.InnerException);
            }
            catch (Exception ex)
            {
                this.exception = ExceptionDispatchInfo.Capture(ex);
            }
            finally
            {
                this.isCompleted = true;
                this.waitHandle.Set();
            }
        }
    }
}
