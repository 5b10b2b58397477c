namespace Velrinex.Client.Common.Utils
{
    using System;

    /// <summary>
    /// Disposable class based on https://www.codeproject.com/Articles/29534/IDisposable-What-Your-Mother-Never-Told-You-About.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        #region Methods
        /// <summary>
        /// Release all resources that can be disposed (calls Dispose with managed=true) and calls GC.SuppressFinalize.
        /// </summary>
        public void Dispose()
        {
            // Managed resources are released first. Finalization is suppressed only after that
            // call returns, so if it throws, the finalizer still runs.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Thrown if current has been disposed.
        /// </summary>
        protected void CheckDisposed()
        {
            // Derived members call this before using resources, so use after Dispose fails fast.
            if (this.disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        /// <summary>
        /// Dispose unmanaged resources, conditionally dispose managed.
        /// </summary>
        /// <param name="managed">True if managed resources should be disposed; otherwise, false.</param>
        protected virtual void Dispose(bool managed)
        {
            // A second call to Dispose does nothing.
            if (this.disposed)
            {
                return;
            }

            // The flag is set before any derived cleanup, so an override that calls base first
            // runs its own cleanup at most once per single-threaded call.
            this.disposed = true;

            //// Note that this is not thread safe.
            //// Another thread could start disposing the object after the managed/disposed check,
            ////  but before the disposed flag is set to true.
            //// If it's critical to gurantee the destructor only runs once,
            ////  then a statement lock (this) { } should surround the body of this function.
        }
        #endregion

        #region Fields
        /// <summary>Track whether Dispose has been called.</summary>
        private bool disposed;
        #endregion
    }
}
