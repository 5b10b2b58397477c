using System.Threading.Tasks;
using Velrinex.Client.Common.Indexing;
using Velrinex.Client.Common.Indexing.Utility;
using Xunit;
using IndexingFactory = Velrinex.Client.Common.Indexing.Factory;

namespace Velrinex.Tests.DataModel
{
    public class IndexingTests
    {
        private class Indexer : IIndexer
        {
            public IIndexer Create() => new Indexer();
            public string WordToText(string fileName) => fileName;
            public string RtfToText(string rtf, bool fromWordFile) => rtf;
            public string MsgToText(string fileName) => fileName;
            public Task<MailInfo> GetMailInfoEmp(string fileName, object connector) => Task.FromResult(new MailInfo());
            public string EmlToText(string fileName) => fileName;
            public MailInfo GetMailInfoMsg(string fileName) => new MailInfo();
            public string PDFToText(string fileName) => fileName;
            public string HtmlToText(string p) => p;
        }

        [Fact]
        public void IndexerComesFromTheHandlerRegisteredLast()
        {
            var handler = new Indexer();
            // The factory keeps the handler and asks it for each indexer. Indexer.Create returns a
            // new object, so the result is never the registered one.
            IndexingFactory.Create(handler);
            var indexer = IndexingFactory.CreateIndexer();
            Assert.IsType<Indexer>(indexer);
            Assert.NotSame(handler, indexer);

            // With no handler registered, CreateIndexer gives null rather than throwing; this also
            // leaves the static factory empty.
            IndexingFactory.Create(null);
            Assert.Null(IndexingFactory.CreateIndexer());
        }
    }
}
