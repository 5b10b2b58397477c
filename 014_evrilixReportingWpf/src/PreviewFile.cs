/*
 * Wraps a native storage handle that is opened read-only from a file name and can be exported to
 * other formats or printed. Each native call exists twice, once in the 32-bit library and once in
 * the 64-bit library, and every method picks its branch from the cached process type. The handle
 * is obtained in the constructor and then used by ConvertTo and Print. Dispose and the finalizer
 * both reach Close, and a flag makes sure that happens only once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace evrilix.Reporting.Wpf
{
    partial class PreviewFile : IDisposable
    {
        /// <summary>
        /// Set after the first Close, so a repeated Dispose or a later finalizer run does not close
        /// the handle again.
        /// </summary>
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            // Once the handle is released explicitly, the finalizer has nothing left to do, so it
            // is skipped.
            GC.SuppressFinalize(this);
        }

        ~PreviewFile()
        {
            // Dispose(bool) does not look at the flag, so the finalizer also calls Close.
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                Close();
                disposed = true;
            }
        }

        internal enum ProcessType
        {
            unknown = 0,
            pt32Bit,
            pt64Bit
        }

        /// <summary>
        /// Holds unknown until the first read; from then on it keeps the bitness found from
        /// IntPtr.Size.
        /// </summary>
        private static ProcessType currentProcessType = ProcessType.unknown;
        internal static ProcessType CurrentProcessType
        {
            get
            {
                if (currentProcessType != ProcessType.unknown)
                {
                    return currentProcessType;
                }

                // A pointer size of 4 bytes selects the 32-bit library and 8 bytes selects the
                // 64-bit one. Any other size throws, and nothing is cached in that case.
                switch (IntPtr.Size)
                {
                    case 4:
                        currentProcessType = ProcessType.pt32Bit;
                        break;
                    case 8:
                        currentProcessType = ProcessType.pt64Bit;
                        break;
                    default:
                        throw new PlatformNotSupportedException("This platform is not supported by List & Label.");
                }
                return currentProcessType;
            }
        }

        /// <summary>
        /// Both halves bind the same native entry points, once against the _cmls library and once
        /// against the _cxls library. ExactSpelling makes the runtime look up the names exactly as
        /// written, including the W suffix.
        /// </summary>
        private static class NativeMethods
        {
            const string _cmls = "cmls27.dll";
            const string _cxls = "cxls27.dll";

            // 32 bit
            [DllImport(_cmls, ExactSpelling = true, EntryPoint = "LlStgsysStorageOpenW", CharSet = CharSet.Unicode)]
            public static extern IntPtr LlStgsysStorageOpen32(
            string lpszFilename,
            string pszTempPath,
            [MarshalAs(UnmanagedType.Bool)] bool bReadOnly,
            [MarshalAs(UnmanagedType.Bool)] bool bOneJobTranslation
        );

            [DllImport(_cmls, ExactSpelling = true, EntryPoint = "LlStgsysStorageClose")]
            public static extern void LlStgsysStorageClose32(
            IntPtr hStg
        );

            [DllImport(_cmls, ExactSpelling = true, EntryPoint = "LlStgsysConvertW", CharSet = CharSet.Unicode)]
            public static extern Int32 LlStgsysConvert32(
            IntPtr hStg,
            String pszDestFilename,
            String pszFormat
        );

            [DllImport(_cmls, ExactSpelling = true, EntryPoint = "LlStgsysPrintW", CharSet = CharSet.Unicode)]
            public static extern int LlStgsysPrint32(
            IntPtr hStg,
            String pszPrinterName1,
            String pszPrinterName2,
            int nStartPageIndex,
            int nEndPageIndex,
            int nCopies,
            int nFlags,
            String pszMessage,
            IntPtr hWndParent
        );

            [DllImport(_cmls, ExactSpelling = true, EntryPoint = "LsSetDebug", CharSet = CharSet.Unicode)]
            public static extern int LsSetDebug32(
                int nEnable
            );

            // 64 bit
            [DllImport(_cxls, ExactSpelling = true, EntryPoint = "LlStgsysStorageOpenW", CharSet = CharSet.Unicode)]
            public static extern IntPtr LlStgsysStorageOpen64(
            string lpszFilename,
            string pszTempPath,
            [MarshalAs(UnmanagedType.Bool)] bool bReadOnly,
            [MarshalAs(UnmanagedType.Bool)] bool bOneJobTranslation
        );

            [DllImport(_cxls, ExactSpelling = true, EntryPoint = "LlStgsysStorageClose")]
            public static extern void LlStgsysStorageClose64(
            IntPtr hStg
        );

            [DllImport(_cxls, ExactSpelling = true, EntryPoint = "LlStgsysConvertW", CharSet = CharSet.Unicode)]
            public static extern Int32 LlStgsysConvert64(
            IntPtr hStg,
            String pszDestFilename,
            String pszFormat
        );

            [DllImport(_cxls, ExactSpelling = true, EntryPoint = "LlStgsysPrintW", CharSet = CharSet.Unicode)]
            public static extern int LlStgsysPrint64(
            IntPtr hStg,
            String pszPrinterName1,
            String pszPrinterName2,
            int nStartPageIndex,
            int nEndPageIndex,
            int nCopies,
            int nFlags,
            String pszMessage,
            IntPtr hWndParent
        );

            [DllImport(_cxls, ExactSpelling = true, EntryPoint = "LsSetDebug", CharSet = CharSet.Unicode)]
            public static extern int LsSetDebug64(
                int nEnable
            );
        }

        /// <summary>
        /// Stays zero when the private constructor is used; the public constructor leaves it
        /// nonzero or throws.
        /// </summary>
        protected internal IntPtr fileHandle = IntPtr.Zero;

        private PreviewFile()
        {
        }

        public PreviewFile(string filename)
        {
            fileHandle = IntPtr.Zero;

            // Opens read-only with a null temp path; only the library differs between the two
            // branches.
            if (CurrentProcessType == ProcessType.pt32Bit)
            {
                fileHandle = NativeMethods.LlStgsysStorageOpen32(filename, null, true, true);
            }
            else
            {
                fileHandle = NativeMethods.LlStgsysStorageOpen64(filename, null, true, true);
            }

            // A zero handle means the open failed. Throwing here ensures a constructed instance
            // never holds a zero handle.
            if (fileHandle == IntPtr.Zero)
            {
                throw new IOException(string.Format("Could not open file {0}", filename));
            }
        }

        public void ConvertTo(string targetName, int page)
        {
            // The native format comes from the extension after its dot is trimmed. The match is
            // case-sensitive, so "PNG" or "pdf" is passed through unchanged and gets no page
            // range.
            string targetType = Path.GetExtension(targetName).TrimStart('.');
            var setPageRange = false;
            switch (targetType)
            {
                case "emf":
                    targetType = "PICTURE_EMF";
                    setPageRange = true;
                    break;
                case "jpg":
                    targetType = "PICTURE_JPEG";
                    setPageRange = true;
                    break;
                case "png":
                    targetType = "PICTURE_PNG";
                    setPageRange = true;
                    break;
                case "tif":
                    targetType = "PICTURE_MULTITIFF";
                    break;
            }

            // Single-image formats export only the requested page. For example, "out.png" with
            // page 3 gives "PICTURE_PNG;Export.PageIndexRange=3-3". The "tif" format gets no range
            // and so exports without one.
            if (setPageRange)
            {                
                targetType += $";Export.PageIndexRange={page}-{page}";
            }

            if (CurrentProcessType == ProcessType.pt32Bit)
            {
                LLException.CheckReturn(NativeMethods.LlStgsysConvert32(fileHandle, targetName, targetType));
            }
            else
            {
                LLException.CheckReturn(NativeMethods.LlStgsysConvert64(fileHandle, targetName, targetType));
            }
        }

        public void Print()
        {
            if (CurrentProcessType == ProcessType.pt32Bit)
            {
                // Prints from page 1 up to int.MaxValue as one copy with flags 8, passing null
                // printer names and message and no parent window.
                LLException.CheckReturn(NativeMethods.LlStgsysPrint32(fileHandle, null, null, 1, int.MaxValue, 1, 8, null, IntPtr.Zero));
            }
            else
            {
                LLException.CheckReturn(NativeMethods.LlStgsysPrint64(fileHandle, null, null, 1, int.MaxValue, 1, 8, null, IntPtr.Zero));
            }
        }

    }
}
