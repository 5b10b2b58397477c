/*
 * Event arguments that pair a database object name with a GUID string. Both are set at
 * construction and can be replaced later through their setters.
 */
using System;

namespace Velrinex.Client.Windows.Controls
{
    public class DesktopDoObject : EventArgs
    {
        private string m_DatabaseObjectName;
        private string m_GUID;

        public DesktopDoObject(string databaseObjectName, string guid)
        {
            this.m_DatabaseObjectName = databaseObjectName;
            // The GUID is stored as given and is never parsed or checked, so any text, including
            // null, is accepted.
            this.m_GUID = guid;
        }

        public string DatabaseObjectName
        {
            get => this.m_DatabaseObjectName;
            set => this.m_DatabaseObjectName = value;
        }

        public string GUID
        {
            get => this.m_GUID;
            set => this.m_GUID = value;
        }
    }
}
