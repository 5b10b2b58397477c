/*
 * Holds one entry of a key list for a database object: a key string with separate Alt, Control and
 * Shift flags, singular and plural captions, the object's name, an Offline flag and an IsBIObject
 * value. It implements IDatabaseObjectKeyListItem, and every property reads and writes its private
 * field with no validation.
 */
namespace Velrinex.Client.Common.ServerConnector
{
    using Velrinex.Client.Common.DataLayer.ServerClasses;

    public class DatabaseObjectKeyListItem : IDatabaseObjectKeyListItem
    {
        /// <summary>
        /// The bool fields start false and the string fields null, whether or not an initializer
        /// says so, so a new item has no modifiers, no key and no captions.
        /// </summary>
        private bool _alt;
        private string _captionPlural = default(string);
        private string _captionSingular = default(string);
        private bool _control;
        private string _databaseObjectName;
        private string _isBIObject;
        private string _key;
        private bool _offline;
        private bool _shift;

        public bool Alt
        {
            get
            {
                return this._alt;
            }

            set
            {
                this._alt = value;
            }
        }

        public string CaptionPlural
        {
            get
            {
                return this._captionPlural;
            }

            set
            {
                this._captionPlural = value;
            }
        }

        public string CaptionSingular
        {
            get
            {
                return this._captionSingular;
            }

            set
            {
                this._captionSingular = value;
            }
        }

        public bool Control
        {
            get
            {
                return this._control;
            }

            set
            {
                this._control = value;
            }
        }

        public string DatabaseObjectName
        {
            get
            {
                return this._databaseObjectName;
            }

            set
            {
                this._databaseObjectName = value;
            }
        }

        /// <summary>
        /// IsBIObject holds text, not a bool, so callers must compare the string itself; nothing
        /// here maps it to true or false.
        /// </summary>
        public string IsBIObject
        {
            get
            {
                return this._isBIObject;
            }

            set
            {
                this._isBIObject = value;
            }
        }

        /// <summary>
        /// Key and the three modifier flags are set separately, so any combination is accepted,
        /// including a key with no modifiers or modifiers with a null key.
        /// </summary>
        public string Key
        {
            get
            {
                return this._key;
            }

            set
            {
                this._key = value;
            }
        }

        public bool Offline
        {
            get
            {
                return this._offline;
            }

            set
            {
                this._offline = value;
            }
        }

        public bool Shift
        {
            get
            {
                return this._shift;
            }

            set
            {
                this._shift = value;
            }
        }
    }
}
