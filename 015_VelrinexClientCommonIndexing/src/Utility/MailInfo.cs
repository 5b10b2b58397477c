namespace Velrinex.Client.Common.Indexing.Utility
{
    /// <summary>
    /// Sehr große Klasse aber sie muss in dieser Größe sein ;-(
    /// Grund dafür ist es, wenn wir die indiviudellen Felder hier bearbeiten wollen.
    /// </summary>
    public class MailInfo
    {
        /// <summary>
        /// Plain data holder with no validation; every field starts null until set.
        /// </summary>
        private string mailFrom;
        private string mailTo;
        private string mailToCopy;
        /// <summary>
        /// Typed as object, so callers must check the runtime type before treating it as a time.
        /// </summary>
        private object receivedTime;
        private object sentOn;

        /// <summary>
        /// Gets or sets the mail from.
        /// </summary>
        public string MailFrom
        {
            get => mailFrom;
            set => mailFrom = value;
        }

        /// <summary>
        /// Gets or sets the mail to.
        /// </summary>
        public string MailTo
        {
            get => mailTo;
            set => mailTo = value;
        }

        /// <summary>
        /// Gets or sets the mail to cc.
        /// </summary>
        public string MailToCC
        {
            // Copy recipients are stored under the field mailToCopy.
            get => mailToCopy;
            set => mailToCopy = value;
        }

        /// <summary>
        /// Gets or sets the received time.
        /// </summary>
        public object ReceivedTime
        {
            get => receivedTime;
            set => receivedTime = value;
        }

        /// <summary>
        /// Gets or sets the sent on.
        /// </summary>
        public object SentOn
        {
            get => sentOn;
            set => sentOn = value;
        }
    }
}
