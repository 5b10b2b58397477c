/*
 * Bundles the settings for opening content for editing: an edit mode, an optional invoking object,
 * and two flags. The constructor is private, so callers get instances only through Regular, NewTab
 * and NewWindow. Because every setter is private, the values are fixed once an instance is built.
 */
namespace Velrinex.Client.Common.DataLayer
{
    public class EditOptions
    {
        private EditModes mEditMode;
        private object mInvokingObject;
        private bool mMultiSelectEnabled;
        private bool mActivateContent;

        /// <summary>
        /// The optional parameters give the defaults: multi-select on, content activation off, no
        /// invoking object.
        /// </summary>
        private EditOptions(EditModes editMode, object invokingObject = null, bool multiSelectEnabled = true, bool activateContent = false)
        {
            EditMode = editMode;
            InvokingObject = invokingObject;
            MultiSelectEnabled = multiSelectEnabled;
            ActivateContent = activateContent;
        }

        /// <summary>The EditMode.</summary>
        public EditModes EditMode
        {
            get { return mEditMode; }
            private set { mEditMode = value; }
        }

        /// <summary>Invoking Object </summary>
        public object InvokingObject
        {
            get { return mInvokingObject; }
            private set { mInvokingObject = value; }
        }

        /// <summary>Multi selection enabled </summary>
        public bool MultiSelectEnabled
        {
            get { return mMultiSelectEnabled; }
            private set { mMultiSelectEnabled = value; }
        }

        /// <summary>Activate content </summary>
        public bool ActivateContent
        {
            get { return mActivateContent; }
            private set { mActivateContent = value; }
        }

        /// <summary>
        /// Builds a new instance on every read, with all defaults.
        /// </summary>
        public static EditOptions Regular
        {
            get { return new EditOptions(EditModes.Regular); }
        }

        public static EditOptions NewTab(bool multiselect=true, bool activateContent = false)
        {
            return new EditOptions(EditModes.NewTab, null, multiselect, activateContent);
        }

        /// <summary>
        /// ActivateContent is always true here, while in NewTab the caller chooses it and it
        /// defaults to false.
        /// </summary>
        public static EditOptions NewWindow(object invokingObject, bool multiselect = true)
        {
            return new EditOptions(EditModes.NewWindow, invokingObject, multiselect, true);
        }
    }
}
