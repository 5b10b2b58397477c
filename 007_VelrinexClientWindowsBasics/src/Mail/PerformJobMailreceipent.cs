using System;
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// The recipients of a mail job that the server performs (VelrinexPerformjob.MailReceipent):
    /// the addresses for To, Cc and Bcc, what they belong to and when the entry was made.
    /// </summary>
    public class PerformJobMailreceipent
    {
        public List<string> mailto = new List<string>();
        public List<string> mailcc = new List<string>();
        public List<string> mailbcc = new List<string>();
        public string mailObject;
        public string type;
        public DateTime created;
        public DateTime changed;
    }
}
