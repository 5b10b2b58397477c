namespace Velrinex.Client.Common.IO
{
    using System;
    using Compiler;
    using Encryption;
    using Velrinex.Client.Common.PluginAttribute;
    using static Enums.FileMode;
    using static Enums.FileAccess;
    using static Enums.FileShare;
    using Utility;

    /// <summary>
    /// Factory
    /// </summary>
    [UsedByPlugins]
    public class Factory
    {
        #region Fields

        /// <summary>
        /// The file info handler
        /// </summary>
        private readonly IFileInfo fileInfoHandler;

        /// <summary>
        /// The file stream handler
        /// </summary>
        private readonly IFileStream fileStreamHandler;

        /// <summary>
        /// The bitmap image handler
        /// </summary>
        private readonly IBitmapImage bitmapImageHandler;

        /// <summary>
        /// The code dom provider handler
        /// </summary>
        private readonly ICodeDomProvider codeDomProviderHandler;

        /// <summary>
        /// The compiler parameters handler
        /// </summary>
        private readonly ICompilerParameters compilerParametersHandler;

        /// <summary>
        /// The date time helper
        /// </summary>
        private readonly IDateTimeHelper dateTimeHelper;

        /// <summary>
        /// The encryption helper
        /// </summary>
        private readonly IEncryptionHelper encryptionHelper;

        /// <summary>
        /// The thread helper
        /// </summary>
        private readonly IThreadHelper threadHelper;

        /// <summary>
        /// The file handler
        /// </summary>
        private readonly IFile fileHandler;

        /// <summary>
        /// The directory handler
        /// </summary>
        private readonly IDirectory directoryHandler;

        /// <summary>
        /// The format converted bitmap handler
        /// </summary>
        private readonly IFormatConvertedBitmap formatConvertedBitmapHandler;

        /// <summary>
        /// The factory
        /// </summary>
        private static Factory factory;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Factory" /> class.
        /// </summary>
        /// <param name="fileHandler">The file handler.</param>
        /// <param name="directoryHandler">The directory handler.</param>
        /// <param name="formatConvertedBitmapHandler">The format converted bitmap handler.</param>
        /// <param name="bitmapImageHandler">The bitmap image handler.</param>
        /// <param name="compilerParametersHandler">The compiler parameters handler.</param>
        /// <param name="codeDomProviderHandler">The code dom provider handler.</param>
        /// <param name="dateTimeHelper">The date time helper.</param>
        /// <param name="encryptionHelper">The encryption helper.</param>
        /// <param name="fileInfoHandler">The file information handler.</param>
        /// <param name="fileStreamHandler">The file stream handler.</param>
        private Factory(
            IFile fileHandler,
            IDirectory directoryHandler,
            IFormatConvertedBitmap formatConvertedBitmapHandler,
            IBitmapImage bitmapImageHandler,
            ICompilerParameters compilerParametersHandler,
            ICodeDomProvider codeDomProviderHandler,
            IDateTimeHelper dateTimeHelper,
            IEncryptionHelper encryptionHelper,
            IFileInfo fileInfoHandler,
            IFileStream fileStreamHandler,
            IThreadHelper threadHelper)
        {
            // The constructor only stores what it is given and checks nothing for null. A null
            // handler shows up later, as a NullReferenceException from the static method that uses
            // it, not here.
            this.fileHandler = fileHandler;
            this.directoryHandler = directoryHandler;
            this.formatConvertedBitmapHandler = formatConvertedBitmapHandler;
            this.bitmapImageHandler = bitmapImageHandler;
            this.compilerParametersHandler = compilerParametersHandler;
            this.codeDomProviderHandler = codeDomProviderHandler;
            this.dateTimeHelper = dateTimeHelper;
            this.encryptionHelper = encryptionHelper;
            this.fileInfoHandler = fileInfoHandler;
            this.fileStreamHandler = fileStreamHandler;
            this.threadHelper = threadHelper;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Creates the specified file handlers.
        /// </summary>
        /// <param name="fileHandlers">The file handlers.</param>
        /// <param name="directoryHandler">The directory handler.</param>
        /// <param name="formatConvertedBitmapHandler">The format converted bitmap handler.</param>
        /// <param name="bitmageImageHandler">The bitmage image handler.</param>
        /// <param name="compilerParametersHandler">The compiler parameters handler.</param>
        /// <param name="codeDomProvider">The code dom provider.</param>
        /// <param name="dateTimeHelper">The date time helper.</param>
        /// <param name="encryptionHelper">The encryption helper.</param>
        /// <param name="fileInfoHandler">The file information handler.</param>
        /// <param name="fileStreamHandler">The file stream handler.</param>
        /// <returns></returns>
        public static Factory Create(
            IFile fileHandlers,
            IDirectory directoryHandler,
            IFormatConvertedBitmap formatConvertedBitmapHandler,
            IBitmapImage bitmageImageHandler,
            ICompilerParameters compilerParametersHandler,
            ICodeDomProvider codeDomProvider,
            IDateTimeHelper dateTimeHelper,
            IEncryptionHelper encryptionHelper,
            IFileInfo fileInfoHandler,
            IFileStream fileStreamHandler,
            IThreadHelper threadHelper)
        {
            // Each call replaces the shared instance, so the last call wins for every static
            // method. Handlers that callers already got from an earlier instance stay in use. The
            // field is set without a lock, so a thread running at the same moment may still see
            // the old instance.
            factory = new Factory(
                fileHandlers,
                directoryHandler,
                formatConvertedBitmapHandler,
                bitmageImageHandler,
                compilerParametersHandler,
                codeDomProvider,
                dateTimeHelper,
                encryptionHelper,
                fileInfoHandler,
                fileStreamHandler,
                threadHelper);

            // Returns the same object that now backs the static methods. The static methods read
            // the field and never this reference, so holding on to it changes nothing for them.
            return factory;
        }

        /// <summary>
        /// Creates the file handler.
        /// </summary>
        /// <returns></returns>
        public static IFile CreateFileHandler() => factory.fileHandler.CreateInstance();

        /// <summary>
        /// Creates the directory handler.
        /// </summary>
        /// <returns></returns>
        public static IDirectory CreateDirectoryHandler() => factory.directoryHandler.CreateInstance();

        /// <summary>
        /// Creates the format converted bitmap handler.
        /// </summary>
        /// <returns></returns>
        public static IFormatConvertedBitmap CreateFormatConvertedBitmapHandler() => factory.formatConvertedBitmapHandler;

        /// <summary>
        /// Converts the image.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public static IBitmapImage ConvertImage(object value) => factory.bitmapImageHandler.ConvertImage(value);

        /// <summary>
        /// Creates the compiler parameters.
        /// </summary>
        /// <returns></returns>
        public static ICompilerParameters CreateCompilerParameters() => factory.compilerParametersHandler.CreateInstance();

        /// <summary>
        /// Creates the code dom provider.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns></returns>
        public static ICodeDomProvider CreateCodeDomProvider(string language) => factory.codeDomProviderHandler.CreateInstance(language);

        /// <summary>
        /// Creates the date time helper.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns></returns>
        public static IDateTimeHelper CreateDateTimeHelper(DateTime dateTime) => factory.dateTimeHelper.CreateInstance(dateTime);

        /// <summary>
        /// AESs the encrypt.
        /// </summary>
        /// <param name="plainText">The plain text.</param>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        public static string AESEncrypt(string plainText, string password) => factory.encryptionHelper.AESEncrypt(plainText, password);

        /// <summary>
        /// AESs the decrypt.
        /// </summary>
        /// <param name="cipherText">The cipher text.</param>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        public static string AESDecrypt(string cipherText, string password) => factory.encryptionHelper.AESDecrypt(cipherText, password);

        /// <summary>
        /// Creates the file information.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public static IFileInfo CreateFileInfo(string fileName) => factory.fileInfoHandler.Create(fileName);

        /// <summary>
        /// Creates the file stream.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileMode">The file mode.</param>
        /// <param name="fileAccess">The file access.</param>
        /// <param name="fileShare">The file share.</param>
        /// <returns></returns>
        public static IFileStream CreateFileStream(
            string fileName,
            Enums.FileMode fileMode,
            Enums.FileAccess fileAccess,
            Enums.FileShare fileShare) => factory.fileStreamHandler.Create(fileName, fileMode, fileAccess, fileShare);

        /// <summary>
        /// Determines whether [is this the main thread].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is this the main thread]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsThisTheMainThread()
        {
            // Unlike every other static method here, this one works before Create has run and when
            // the thread helper is null, and it answers false then. The rest of the statics
            // dereference the factory straight away and throw NullReferenceException until Create
            // has been called. Callers that branch on this result treat "not set up yet" the same
            // as "not on the main thread".
            if (factory == null || factory.threadHelper == null)
                return false;

            // Hands the question to the thread helper. This class keeps no thread identity of its
            // own.
            return factory.threadHelper.IsThisTheMainThread();
        }
        #endregion
    }
}
