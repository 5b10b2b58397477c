using System;

namespace Velrinex.Database
{
    /// <summary>
    /// Plain metadata holder for one named action on an object. No property checks its value, so
    /// null or empty names and captions are kept as given.
    /// </summary>
    public class cAction
    {
        private string _Caption;

        /// <summary>
        ///     Action caption
        /// </summary>
        public string Caption
        {
            get => _Caption;
            set
            {
                // Assigning the value already held does nothing. The check has no side effect
                // beyond skipping the store.
                if (value == _Caption)
                    return;
                _Caption = value;
            }
        }

        private bool _Global;

        /// <summary>
        ///     Specifies if action is global for the control
        /// </summary>
        public bool Global
        {
            get => _Global;
            set
            {
                if (value == _Global)
                    return;
                _Global = value;
            }
        }

        private string _Name;

        /// <summary>
        ///     Name of the action (eg: "Open")
        /// </summary>
        public string Name
        {
            get => _Name;
            set
            {
                if (value == _Name)
                    return;
                _Name = value;
            }
        }

        private string _ObjectName;
        
        /// <summary>
        /// Object (eg: Employee) to which the action is applied to
        /// </summary>
        public string ObjectName
        {
            get => _ObjectName;
            set
            {
                if (value == _ObjectName)
                    return;
                _ObjectName = value;
            }
        }

        private bool _RunOnClient;

        /// <summary>
        /// Does this Action always run on the client?
        /// </summary>
        public bool RunOnClient
        {
            get => _RunOnClient;
            set
            {
                if (value == _RunOnClient)
                    return;
                _RunOnClient = value;
            }
        }
        
        /// <summary>
        /// Arguments are applied through the property setters in declaration order. None of them
        /// depend on each other, so the order carries no rule.
        /// </summary>
        public cAction(string objectName, string name, string caption, bool global, bool runOnClient)
        {
            ObjectName = objectName;
            Name = name;
            Caption = caption;
            Global = global;
            RunOnClient = runOnClient;
        }
    }
}
