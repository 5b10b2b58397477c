using System.Collections.Generic;
using System.Linq;
using Velrinex.Types;

namespace Velrinex.Database
{
    /// <summary>
    /// Represents a database object that is usually a child of a main/parent database object.
    /// </summary>
    public class cChildDatabaseObject
    {
        /// <summary>
        /// Stays null until set, both here and in every other backing field of this class.
        /// </summary>
        private string _CaptionPlural;

        /// <summary>
        /// Gets or sets the caption in plural form
        /// </summary>
        public string CaptionPlural
        {
            get => _CaptionPlural;
            set
            {
                if (value == _CaptionPlural) 
                    return;
                _CaptionPlural = value;
            }
        }

        private string _CaptionSingular;

        /// <summary>
        /// Gets or sets the caption in singular form
        /// </summary>
        public string CaptionSingular
        {
            get => _CaptionSingular;
            set
            {
                if (value == _CaptionSingular) return;
                _CaptionSingular = value;
            }
        }

        private bool _ControlReadOnly;

        /// <summary>
        /// Gets or sets if the control is be in readonly by default
        /// </summary>
        public bool ControlReadOnly
        {
            get => _ControlReadOnly;
            set
            {
                if (value == _ControlReadOnly) return;
                _ControlReadOnly = value;
            }
        }

        private bool _ControlVisible;

        /// <summary>
        /// Gets or sets if the control is be visible by default
        /// </summary>
        public bool ControlVisible
        {
            get => _ControlVisible;
            set
            {
                if (value == _ControlVisible) return;
                _ControlVisible = value;
            }
        }

        /// <summary>
        /// Names the table or view that holds the child rows, per the constructor's parameter
        /// notes.
        /// </summary>
        private string _DatabaseObjectName;

        /// <summary>
        /// Gets or sets the child object's name in the database
        /// </summary>
        public string DatabaseObjectName
        {
            get => _DatabaseObjectName;
            set
            {
                if (value == _DatabaseObjectName) return;
                _DatabaseObjectName = value;
            }
        }

        /// <summary>
        /// Pairs with ParentFieldName: the child's LinkFieldName holds the key that points at the
        /// parent. The constructor calls the parent field optional, so ParentFieldName may be null
        /// or empty.
        /// </summary>
        private string _LinkFieldName;

        /// <summary>
        /// Gets or sets the field name for linking this child with its parent
        /// </summary>
        public string LinkFieldName
        {
            get => _LinkFieldName;
            set
            {
                if (value == _LinkFieldName) 
                    return;
                _LinkFieldName = value;
            }
        }

        private string _Name;

        /// <summary>
        /// Gets or sets the name of this child object
        /// </summary>
        public string Name
        {
            get => _Name;
            set
            {
                if (value == _Name) return;
                _Name = value;
            }
        }

        private string _ParentFieldName;

        /// <summary>
        /// Gets or sets the parent's field name
        /// </summary>
        public string ParentFieldName
        {
            get => _ParentFieldName;
            set
            {
                if (value == _ParentFieldName) return;
                _ParentFieldName = value;
            }
        }
        /// <summary>
        /// Initialises a new instance of the <see cref="cChildDatabaseObject"/> class
        /// </summary>
        /// <param name="name">The child object's logic name</param>
        /// <param name="captionSingular">The caption in singular form</param>
        /// <param name="captionPlural">The caption in plural form</param>
        /// <param name="databaseObjectName">The database object name (table or view)</param>
        /// <param name="linkFieldName">The linking field name (i.e. keys)</param>
        /// <param name="parentFieldName">Optional parent field name</param>
        /// <param name="controlVisible">Is the control to be visible initially?</param>
        /// <param name="controlReadOnly">Is this control to be read only initially?</param>
        public cChildDatabaseObject(string name, string captionSingular, string captionPlural, string databaseObjectName, string linkFieldName, string parentFieldName, bool controlVisible, bool controlReadOnly)
        {
            // Every argument is stored through its property setter. Since the fields start at
            // their defaults, a default argument such as false or null leaves that field
            // unchanged; any other argument is stored.
            Name = name;
            CaptionSingular = captionSingular;
            CaptionPlural = captionPlural;
            DatabaseObjectName = databaseObjectName;
            LinkFieldName = linkFieldName;
            ParentFieldName = parentFieldName;
            // These two flags are only initial control states; nothing here enforces them later.
            ControlVisible = controlVisible;
            ControlReadOnly = controlReadOnly;
        }
      
    }

    /// <summary>
    /// List of child database objects for this main/parent database objects
    /// </summary>
    public class cChildDatabaseObjects : SafeDictionary<string, cChildDatabaseObject>
    {
        /// <summary>
        /// Gets a <see cref="cChildDatabaseObject"/> by its name from this list
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public cChildDatabaseObject Item(string name)
        {
            // Lookup is by the dictionary key, which need not equal the object's Name property.
            // Callers should key entries by Name to keep lookup consistent. An unknown key gives
            // null, not an exception.
            return TryGetValue(name, out var childDatabaseObject) ? childDatabaseObject : null;
        }
    }
}
