namespace Tekla.Technology.Akit
{
    internal static class Volatile
    {
        /// <summary>
        /// A reference read with acquire and written with release semantics, so a value written
        /// on one thread is seen whole by readers on other threads.
        /// </summary>
        internal struct Reference<T> where T : class
        {
            private T value;

            public T ReadAcquireFence()
            {
                return System.Threading.Volatile.Read(ref this.value);
            }

            public void WriteReleaseFence(T newValue)
            {
                System.Threading.Volatile.Write(ref this.value, newValue);
            }
        }
    }
}
