/*
 * Describes the methods offered in a workflow state and keeps them in a dictionary keyed by
 * string. Each method holds a GUID, a name, a caption and the name of its next step. Looking up a
 * missing key returns null instead of failing.
 */
using Velrinex.Database.ExtensionMethods;
using Velrinex.Definitions.Tables;
using Velrinex.Definitions.Views;
using Velrinex.Types;



namespace Velrinex.Database
{
    public class cWorkflowStateMethod
    {
        private string fCaption;
        public string Caption
        {
            get { return fCaption; }
            set { fCaption = value; }
        }

        private string fGUID;
        public string GUID
        {
            get { return fGUID; }
            set { fGUID = value; }
        }

        private string fName;
        public string Name
        {
            get { return fName; }
            set { fName = value; }
        }

        private string fNextStep;
        public string NextStep
        {
            get { return fNextStep; }
            set { fNextStep = value; }
        }

        /// <summary>
        /// Stores the four strings as given, with no checks, so any of them may be null.
        /// </summary>
        public cWorkflowStateMethod(string guid, string name, string caption, string nextStep)
        {
            GUID = guid;
            Name = name;
            Caption = caption;
            NextStep = nextStep;
        }
    }

    public class cWorkflowStateMethods : SafeDictionary<string, cWorkflowStateMethod>
    {
        /// <summary>
        /// Uses the new modifier to hide the base Item member. Looks up the key with TryGetValue
        /// and returns null when the key is absent, so callers must check for null.
        /// </summary>
        public new cWorkflowStateMethod Item(string guid)
        {
            cWorkflowStateMethod ret;
            if (base.TryGetValue(guid, out ret))
            {
                return ret;
            }
            else
            {
                return null;
            }
        }
    }
}
