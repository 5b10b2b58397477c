/*
 * Writes a MailMessage to a file as raw message text. It uses reflection to reach the mail writer
 * type and the MailMessage Send method, both non-public in System.Net.Mail. Save first tries a
 * three-argument Send and, if that fails, a two-argument one, logging each failure. Save2 makes
 * only the two-argument call. Both create or overwrite the file, close the writer and then dispose
 * the stream.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using System.Windows;

namespace Velrinex.Client.Windows.Basics.Mail
{
    public static class MailMessageExt
    {
        public static void Save(this MailMessage message, string fileName)
        {
            Stream stream = null;
            try
            {
                // FileMode.Create replaces any existing file of that name.
                stream = new FileStream(fileName, FileMode.Create);

                var t = typeof(SmtpClient).Assembly.GetType("System.Net.Mail.MailWriter");

                // Looks up the non-public constructor taking a Stream and a bool, so the writer
                // outputs into the file stream.
                var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Stream), typeof(bool) }, null);

                var mailWriter = ctor.Invoke(new object[] { stream, false });

                var getSendMethod = typeof(MailMessage).GetMethod("Send", BindingFlags.Instance | BindingFlags.NonPublic);

                try
                {
                    // Writes the message into the writer instead of to a server; failures inside
                    // Send surface as exceptions from Invoke.
                    getSendMethod.Invoke(message, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { mailWriter, true, true }, null);
                }
                catch (Exception ex)
                {
                    Velrinex.Client.Common.Logging.Log.Error(typeof(MailMessageExt), ex);
                    try
                    {
                        // Retries with the two-argument form of Send on the same writer.
                        getSendMethod.Invoke(message, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { mailWriter, true }, null);
                        
                    }
                    catch(Exception retryException)
                    {
                        Velrinex.Client.Common.Logging.Log.Error(typeof(MailMessageExt), retryException);
                        // The caller gets a plain Exception; both original causes appear only in
                        // the log.
                        throw new Exception("Fehler beim Stream versenden");
                    }
                }

                // Closing the writer completes the message output before the finally block
                // disposes the stream.
                mailWriter.GetType().GetMethod("Close", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mailWriter, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { }, null);

            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }

        }

        public static void Save2(this MailMessage message, string fileName)
        {
            Stream stream = null;
            try
            {
                stream = new FileStream(fileName, FileMode.Create);

                Type t = typeof(SmtpClient).Assembly.GetType("System.Net.Mail.MailWriter");
                // Unlike Save, uses the single-Stream constructor and makes one Send call with no
                // fallback or logging.
                ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Stream) }, null);
                object mailWriter = ctor.Invoke(new object[] { stream });

                MethodInfo m = typeof(MailMessage).GetMethod("Send", BindingFlags.Instance | BindingFlags.NonPublic);

                m.Invoke(message, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { mailWriter, true }, null);

                mailWriter.GetType().GetMethod("Close", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mailWriter, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { }, null);
            }
            finally
            {
                if (stream != null)
                    stream.Dispose();
            }
        }
    }
}
