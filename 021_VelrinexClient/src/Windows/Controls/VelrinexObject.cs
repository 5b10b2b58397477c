/*
 * A plain data holder describing one object: its name, database object name, caption, detail-view
 * flag, GUID, filter text for last items, field names and filter. Each property only reads or
 * stores its backing field, with no checks or change notifications. The six constructors each fill
 * a different subset of these values, and anything a constructor leaves out keeps its default of
 * null or false. IsValid looks only at Name and ObjectName, so an object built by any constructor
 * can still be invalid if either string is null or empty.
 */
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    [UsedByPlugins]
    public class VelrinexObject
    {
        /// <summary>
        /// Stays false unless a constructor taking a detailView argument sets it, so the two filter
        /// constructors always leave it false.
        /// </summary>
        private bool detailView;
        public bool DetailView
        {
            get => detailView;
            set
            {
                detailView = value;
            }
        }
        private string objectName;
        public string ObjectName
        {
            get => objectName;
            set
            {
                objectName = value;
            }
        }
        private string name;
        public string Name
        {
            get => name;
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// Null unless one of the two constructors ending in a guid argument is used, and any
        /// string is accepted without a format check.
        /// </summary>
        private string guid;
        public string GUID
        {
            get => guid;
            set
            {
                guid = value;
            }
        }
        private string caption;
        public string Caption
        {
            get => caption;
            set
            {
                caption = value;
            }
        }
        /// <summary>
        /// No constructor sets this, so it remains null until the setter is called directly.
        /// </summary>
        private string filtertextForLastItems;
        public string FiltertextForLastItems
        {
            get => filtertextForLastItems;
            set
            { 
                filtertextForLastItems = value;
            }
        }

        /// <summary>
        /// Left null by the constructors that take no cFieldNames argument; the others may still
        /// store a null passed in.
        /// </summary>
        private cFieldNames fieldNames;
        public cFieldNames FieldNames
        {
            get => fieldNames;

            set
            {
                fieldNames = value;
            }
        }

        /// <summary>
        /// Only the two constructors that take a cFilter assign this.
        /// </summary>
        private cFilter filter;
        public cFilter Filter
        {
            get => filter;

            set
            {
                filter = value;
            }
        }

        /// <summary>
        /// Every constructor assigns through the properties, and since the setters only store
        /// values, the order of these assignments has no effect.
        /// </summary>
        public VelrinexObject(string name, string objectName, string caption, bool detailView)
        {
            this.Name = name;
            this.ObjectName = objectName;
            this.Caption = caption;
            this.DetailView = detailView;
        }
        public VelrinexObject(string name, string objectName, string caption, cFieldNames fieldNames, bool detailView)
        {
            this.Name = name;
            this.ObjectName = objectName;
            this.Caption = caption;
            this.FieldNames = fieldNames;
            this.DetailView = detailView;
        }
        /// <summary>
        /// Neither this nor the next constructor touches DetailView or GUID.
        /// </summary>
        public VelrinexObject(string name, string objectName, string caption, cFilter filter)
        {
            this.Name = name;
            this.ObjectName = objectName;
            this.Caption = caption;
            this.Filter = filter;
        }
        public VelrinexObject(string name, string objectName, string caption, cFieldNames fieldNames, cFilter filter)
        {
            this.Name = name;
            this.ObjectName = objectName;
            this.Caption = caption;
            this.FieldNames = fieldNames;
            this.Filter = filter;
        }

        public VelrinexObject(string name, string objectName, string caption, bool detailView, string guid)
        {
            this.Name = name;
            this.ObjectName = objectName;
            this.Caption = caption;
            this.DetailView = detailView;
            this.GUID = guid;
        }

        public VelrinexObject(string name, string objectName, string caption, cFieldNames fieldNames, bool detailView, string guid)
        {
            this.Name = name;
            this.ObjectName = objectName;
            this.Caption = caption;
            this.FieldNames = fieldNames;
            this.DetailView = detailView;
            this.GUID = guid;
        }

        /// <summary>
        /// An object can be opened once it names itself and its database object.
        /// </summary>
        public bool IsValid => !string.IsNullOrEmpty(this.Name) && !string.IsNullOrEmpty(this.ObjectName);
    }
}
