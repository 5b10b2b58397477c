using System.Threading.Tasks;
using Velrinex.Client.Common.Indexing.Utility;

namespace Velrinex.Client.Common.Indexing
{
    /// <summary>
    /// Members return plain text as string, or a MailInfo, from a file name or a raw string; only
    /// GetMailInfoEmp returns a Task.
    /// </summary>
    public interface IIndexer
    {
        string WordToText(string fileName);
        string RtfToText(string rtf, bool fromWordFile);
        IIndexer Create();
        string MsgToText(string fileName);
        /// <summary>
        /// The connector parameter is typed object, so the interface sets no type for it.
        /// </summary>
        Task<MailInfo> GetMailInfoEmp(string fileName, object connector);
        string EmlToText(string fileName);
        MailInfo GetMailInfoMsg(string fileName);
        string PDFToText(string fileName);
        string HtmlToText(string p);
    }
}
