/*
 * Builds the HTML mail body and its attachment list for the e-mail control. FillTemplate takes the
 * client's e-mail template and swaps in a salutation built from this.email and the current user's
 * details. It then strips the text between marker pairs, adds the signature and puts the result in
 * bodyBox. ExtractBody reads that editor back, rewriting matching tagged spans into marker-wrapped
 * text. GetAttachmentList copies the attachment controls in wpAttachments into mail attachment
 * objects.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Basics.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexEMail : UserControl, IDisposable
    {
        public bool UseExchange
        {
            get { return this.exchangeEnabled; }
            set { this.exchangeEnabled = value; }
        }

        public string? PdfPath
        {
            get { return this.lastError; }
            set { this.lastError = value; }
        }

        /// <summary>
        /// Sets null FirstName, LastName and LetterSalutation on this.email to empty strings, so
        /// this.email itself is changed. If either name is non-blank, the result is the salutation,
        /// a separator and the trimmed Title-separator-LastName, then the terminator string 79700;
        /// a null Title adds nothing. With both names blank, an empty salutation gives an empty
        /// result. Otherwise the terminator is added only when the salutation's last character does
        /// not already equal it.
        /// </summary>
        private string BuildRecipientText()
        {
            if (this.email.FirstName == null)
                this.email.FirstName = string.Empty;

            if (this.email.LastName == null)
                this.email.LastName = string.Empty;

            if (this.email.LetterSalutation == null)
                this.email.LetterSalutation = string.Empty;

            if (this.email.FirstName.Trim().Length != 0 || this.email.LastName.Trim().Length != 0)
                return string.Concat(
                    this.email.LetterSalutation,
                    NameLookup.GetString(5330),
                    string.Concat(this.email.Title, NameLookup.GetString(5330), this.email.LastName).Trim(),
                    NameLookup.GetString(79700));

            if (this.email.LetterSalutation.Length == 0)
                return string.Empty;

            if (this.email.LetterSalutation.Substring(this.email.LetterSalutation.Length - 1, 1) == NameLookup.GetString(79700))
                return this.email.LetterSalutation;

            return string.Concat(this.email.LetterSalutation, NameLookup.GetString(79700));
        }

        private void FillTemplate()
        {
            // Every placeholder is replaced at each place it occurs; the recipient placeholder
            // goes first, then the user fields.
            var a = this.activeClientInfo.EMailTemplate.Replace(NameLookup.GetString(99750), this.BuildRecipientText());

            a = a.Replace(NameLookup.GetString(106670), this.activeUserInfo.FullName);
            a = a.Replace(NameLookup.GetString(106692), this.activeUserInfo.FirstName);
            a = a.Replace(NameLookup.GetString(106726), this.activeUserInfo.LastName);
            a = a.Replace(NameLookup.GetString(106756), this.activeUserInfo.Phone);
            a = a.Replace(NameLookup.GetString(106784), this.activeUserInfo.Fax);
            a = a.Replace(NameLookup.GetString(106806), this.activeUserInfo.MobilePhone);
            a = a.Replace(NameLookup.GetString(106840), this.activeUserInfo.EMail);
            a = a.Replace(NameLookup.GetString(106878), this.activeUserInfo.Department);
            a = a.Replace(NameLookup.GetString(106896), this.activeUserInfo.EmployeePosition);
            a = a.Replace(NameLookup.GetString(106918), this.activeUserInfo.Title);
            a = a.Replace(NameLookup.GetString(106962), this.activeUserInfo.Initials);

            // Collects the text between each pair of 17362 markers, using offsets of 2 past each
            // marker. After a closing marker, the scan looks for the next opening marker after it.
            // An opening marker with no partner ends the scan.
            var aList = new List<String>();
            var c = a.IndexOf(NameLookup.GetString(17362), StringComparison.Ordinal);
            while(c >= 0)
            {
                var e = a.IndexOf(NameLookup.GetString(17362), c + 2, StringComparison.Ordinal);
                bool b = e >= 0;
                if (b)
                {
                    aList.Add(a.Substring(c + 2, e - c - 2));
                    c = a.IndexOf(NameLookup.GetString(17362), e + 2, StringComparison.Ordinal);
                }
                else 
                { 
                    c = -1;
                }
            }
            // Only the collected inner text is removed, at every place it occurs, so the markers
            // themselves stay in the body.
            a = aList.Aggregate(a, (a1, a2) => a1.Replace(a2, string.Empty));

            var d = GetSignatureText();

            // A blank template gives a body that is only the 106988 prefix plus the signature.
            // Otherwise the signature goes before the first 107008 token, but only when that token
            // is found past index 0.
            if (a.Trim().Length == 0)
            {
                a = string.Concat(NameLookup.GetString(106988), d);
            }
            else
            {
                var g = a.IndexOf(NameLookup.GetString(107008), StringComparison.Ordinal);
                if (g > 0)
                    a = a.Insert(g, string.Concat(NameLookup.GetString(106988), d));
            }

            this.bodyBox.HtmlText = a;
        }

        private string GetBodyText()
        {
            return this.bodyBox.HtmlText;
        }

        private string ExtractBody(bool enrich)
        {
            var s = string.Empty;

            // When not enriching, pending editor edits are committed first so HtmlText holds them.
            if (enrich == false)
                this.bodyBox.ApplyChanges();

            s = this.bodyBox.HtmlText ?? string.Empty;

            // Bodies of five characters or fewer are returned unchanged.
            if (s.Length > 5)
            {
                // The opening (99566) and inner (99580) tokens are matched on a lowercased copy,
                // so their case is ignored. The 25622 and 14548 tokens are matched with case.
                var c = s.ToLower().IndexOf(NameLookup.GetString(99566), StringComparison.Ordinal);
                while (c >= 0)
                {
                    // With no 25622 after the opening token, the scan stops and all later openings
                    // stay as they are.
                    var h = s.IndexOf(NameLookup.GetString(25622), c + 5, StringComparison.Ordinal);
                    if (h < 0)
                        break;

                    bool replaced = false;
                    var e = s.ToLower().IndexOf(NameLookup.GetString(99580), c + 5, StringComparison.Ordinal);
                    if (e >= 0)
                    {
                        var f = s.IndexOf(NameLookup.GetString(14548), e + 5, StringComparison.Ordinal);
                        if (f >= 0)
                        {
                            var marker = NameLookup.GetString(17362);
                            // Replaces everything from the opening token through the 25622
                            // character with the text between the inner token and 14548, wrapped
                            // in markers.
                            s = $"{s.Substring(0, c)}{marker}{s.Substring(e + 5, f - e - 5)}{marker}{s.Substring(h + 1, s.Length - h - 1)}";
                            replaced = true;
                        }
                    }

                    // After a rewrite the string has changed, so the search starts again from the
                    // beginning; otherwise it moves on one character.
                    if (replaced)
                        c = s.ToLower().IndexOf(NameLookup.GetString(99566), StringComparison.Ordinal);
                    else
                        c = s.ToLower().IndexOf(NameLookup.GetString(99566), c + 1, StringComparison.Ordinal);
                }
            }

            return s;
        }

        private System.Collections.Generic.List<Basics.Mail.MailAttachment>
        GetAttachmentList()
        {
            // Only EMailAttachment children are used, kept in panel order, with each field copied
            // into a new MailAttachment.
            return this.wpAttachments.Children.OfType<EMailAttachment>().
                   Select(a => new Basics.Mail.MailAttachment() { FileName = a.FileName, Caption = a.Caption, DocumentGUID = a.DocumentGUID, ObjectName = a.ObjectName,
                       Size = a.Size, RealDocument = a.RealDocument, FulltextIndexed = a.FulltextIndexed, RevisionSafe = a.RevisionSafe,
                       Compressed = a.Compressed, FileExtension = a.FileExtension, File = a.File, Name = a.Name, DocumentGroup = a.DocumentGroup }).
                   ToList();
        }
    }
}
