using System.Net.Mail;

namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// Plain data holder for one recipient; no field is checked, so any of them may be null.
    /// </summary>
    public class VelrinexMailReceipent
    {

        private string _ObjectName;
        private string _GUID;
        private string _FirstName;
        private string _LastName;
        private string _EMail;
        private string _CompanyName;
        private string _Adress;
        private string _City;

        public string ObjectName
        {
            get { return _ObjectName; }
            set { _ObjectName = value; }
        }

        /// <summary>
        /// Held as a string; its format is not checked here.
        /// </summary>
        public string GUID
        {
            get { return _GUID; }
            set { _GUID = value; }
        }

        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        /// <summary>
        /// Not checked for a valid address format.
        /// </summary>
        public string EMail
        {
            get { return _EMail; }
            set { _EMail = value; }
        }

        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }

        public string Adress
        {
            get { return _Adress; }
            set { _Adress = value; }
        }

        public string City
        {
            get { return _City; }
            set { _City = value; }
        }

        /// <summary>
        /// How the server's mail job treats the recipient: "W" an address of the mail, "C" a
        /// contact with a record (EMail.SendMail).
        /// </summary>
        public string mailType { get; set; }

        /// <summary>
        /// 1 keeps the server's mail job from sending to this recipient.
        /// </summary>
        public int isuppress { get; set; }

        /// <summary>
        /// Display name of the recipient's record (the e-mail box's suggestion list).
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Text of the record the address was found on, as the suggestion list shows and compares it.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Kind of the address's record, as the suggestion list shows and compares it.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Colour value read with the suggestion (kept as the server sends it).
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// The contact's key and contact type, joined for display in the suggestion list.
        /// </summary>
        public string KeyContactType { get; set; }
    }
}
