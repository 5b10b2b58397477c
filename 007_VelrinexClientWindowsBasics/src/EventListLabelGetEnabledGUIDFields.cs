/*
 * Holds an object name, a list of enabled GUID field names and two flags, BLabel and Handled, as
 * plain get/set properties over private fields. The constructor sets the name and list and clears
 * Handled, and BLabel keeps its default of false.
 */
using System.Collections.Generic;

namespace Velrinex.Client.Windows.Basics
{
    public class EventListLabelGetEnabledGUIDFields
    {
        private string _objectName;

        private bool _bLabel;

        private bool _handled;

        private List<string> _enabledGUIDFields;


        public string ObjectName
        {
            get
            {
            return _objectName;
            }

            set
            {
            _objectName = value;
            }
        }


        public bool BLabel
        {
            get
            {
            return _bLabel;
            }

            set
            {
            _bLabel = value;
            }
        }

        public bool Handled
        {
            get
            {
            return _handled;
            }

            set
            {
            _handled = value;
            }
        }

        public List<string> EnabledGUIDFields
        {
            get
            {
            return _enabledGUIDFields;
            }

            set
            {
            _enabledGUIDFields = value;
            }
        }


        public EventListLabelGetEnabledGUIDFields(string objectName, List<string> enabledGUIDFields)
        {
            Handled = false;
            ObjectName = objectName;
            // Stores the caller's list reference, not a copy, so changes made through either
            // reference show in both; a null list stays null.
            EnabledGUIDFields = enabledGUIDFields;
        }
    }
}
