using System;

namespace evrilix.Reporting.Wpf
{
    partial class PreviewFile
    {
        /// <summary>
        /// Closes the storage file through the native library of the running process type. The
        /// handle is cleared, so a later Close or Dispose does nothing.
        /// </summary>
        public void Close()
        {
            if (fileHandle == IntPtr.Zero)
                return;

            if (CurrentProcessType == ProcessType.pt32Bit)
                NativeMethods.LlStgsysStorageClose32(fileHandle);
            else
                NativeMethods.LlStgsysStorageClose64(fileHandle);
            fileHandle = IntPtr.Zero;
        }
    }
}
