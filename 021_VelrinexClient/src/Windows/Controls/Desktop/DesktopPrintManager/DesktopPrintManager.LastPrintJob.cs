using System.Collections.Generic;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager
{
    /// <summary>
    /// What was last printed or previewed: the PDF export repeats this job.
    /// </summary>
    public class DesktopPrintJob
    {
        public string ObjectName { get; set; }

        /// <summary>
        /// The print design's guid.
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// The keys of the printed records.
        /// </summary>
        public List<UniqueFieldValues> UniqueFieldValues { get; set; }

        public cOrderBy OrderBy { get; set; }

        public bool EncryptFile { get; set; }

        /// <summary>
        /// The BI view the job was printed from; null when it came from records.
        /// </summary>
        public VelrinexBI Report { get; set; }
    }

    public partial class DesktopPrintManager
    {
        /// <summary>
        /// Set by each print and preview; null until the first one.
        /// </summary>
        public DesktopPrintJob LastPrintJob { get; private set; }
    }
}
