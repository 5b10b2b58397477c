/*
 * Event data naming the object a detail view should show and how to show it. The first two
 * constructors link the object to a parent record through a GUID and the name of its field, and
 * the second also carries a parent grid. The third constructor has no parent link and instead
 * picks edit options from a new-tab flag. Every value can still be changed afterward through the
 * properties.
 */
namespace Velrinex.Client.Windows.Controls.Classes
{
    using Velrinex.Client.Common.DataLayer;
    using System;

    public class DetailViewEventArgs : EventArgs
    {
        private VelrinexObject _detailObject;
        /// <summary>
        /// These start as empty strings, so a caller using the third constructor reads empty parent
        /// values rather than null.
        /// </summary>
        private string _parentGUID = string.Empty;
        private string _parentGUIDFieldName = string.Empty;
        private bool _new;
        private VelrinexGrid _parentGrid;
        private EditOptions _editOptions;
        private bool _forceCreateNew;

        #region Constructor

        /// <summary>
        /// The parent grid stays null here; use the five-argument overload to carry a grid.
        /// </summary>
        public DetailViewEventArgs(VelrinexObject @object, bool @new, string parentGUID, string parentGUIDFieldName)
        {
            this._detailObject = @object;
            this._new = @new;
            this._parentGUID = parentGUID;
            this._parentGUIDFieldName = parentGUIDFieldName;
        }

        public DetailViewEventArgs(VelrinexObject @object, bool @new, string parentGUID, string parentGUIDFieldName, VelrinexGrid parentGrid)
        {
            this._detailObject = @object;
            this._new = @new;
            this._parentGUID = parentGUID;
            this._parentGUIDFieldName = parentGUIDFieldName;
            this._parentGrid = parentGrid;
        }

        /// <summary>
        /// With no parent link, ParentGUID and ParentGUIDFieldName keep their empty-string initial
        /// values.
        /// </summary>
        public DetailViewEventArgs(VelrinexObject @object, bool @new, bool openInNewTab = false)
        {
            this._detailObject = @object;
            this._new = @new;
            // With openInNewTab true, NewTab(true) is used; otherwise Regular is used.
            this.EditOptions = openInNewTab ? EditOptions.NewTab(true) : EditOptions.Regular;
        }

        #endregion Constructor

        #region Properties

        public VelrinexObject Object
        {
            get => _detailObject;
            set { _detailObject = value; }
        }

        public VelrinexGrid ParentGrid
        {
            get => _parentGrid;
            set { _parentGrid = value; }
        }

        public bool New
        {
            get => _new;
            set { _new = value; }
        }

        public string ParentGUID
        {
            get => _parentGUID;
            set { _parentGUID = value; }
        }

        public string ParentGUIDFieldName
        {
            get => _parentGUIDFieldName;
            set { _parentGUIDFieldName = value; }
        }

        /// <summary>
        /// Only the third constructor assigns this, so the other two leave it at its default value
        /// until it is set through this property.
        /// </summary>
        public EditOptions EditOptions
        {
            get => _editOptions;
            set { _editOptions = value; }
        }

        public bool ForceCreateNew
        {
            get => _forceCreateNew;
            set { _forceCreateNew = value; }
        }
        #endregion Properties
    }
}
