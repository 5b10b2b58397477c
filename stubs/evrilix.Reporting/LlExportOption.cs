// Stand-in for the report engine (see evrilix.Reporting.csproj): the options of an export.
namespace evrilix.Reporting
{
    public enum LlExportOption
    {
        ExportQuiet,
        ExportShowResult,
        PdfAuthor,
        PdfTitle,
        PdfUserPassword,
        PdfOwnerPassword,
        PdfEncryptionFile,
        PdfEncryptionEncryptFile,
        PdfEncryptionEnablePrinting,
        PdfEncryptionEnableChanging,
        PdfEncryptionEnableCopying
    }
}
