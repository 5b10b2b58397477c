/*
 * Holds one selectable database field together with its name, caption and description, plus an
 * optional nested collection of further models of the same type, so entries can form a tree. Its
 * property setters raise no change notifications; only the child collection reports additions and
 * removals.
 */
using Velrinex.Database;
using System.Collections.ObjectModel;

namespace Velrinex.Client.Controls.Dashboard.Models
{
    public class SelectionFieldModel
    {
        #region Fields

        private string _caption;
        private string _description;
        private cField _field;
        private ObservableCollection<SelectionFieldModel> _fields;
        private string _name;
        private object _tag;

        #endregion

        #region Properties

        public string Caption
        {
            get => _caption;
            set => _caption = value;
        }

        public string Description
        {
            get => _description;
            set => _description = value;
        }

        public cField Field
        {
            get => _field;
            set => _field = value;
        }

        public ObservableCollection<SelectionFieldModel> Fields
        {
            get => _fields;
            set => _fields = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public object Tag
        {
            get => _tag;
            set => _tag = value;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Fields and Tag are not set here and stay null until assigned, so code that walks the
        /// tree must handle a missing child collection.
        /// </summary>
        public SelectionFieldModel(cField field, string name, string caption, string description)
        {
            Name = name;
            Caption = caption;
            Description = description;
            Field = field;
        }

        #endregion
    }
}
