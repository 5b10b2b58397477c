namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// One field of the current record of a ServerConnectorDataTable, as the table enumerates
    /// them: its name, its value and the name of its type.
    /// </summary>
    public class ServerConnectorDataRow
    {
        public ServerConnectorDataRow(string fieldName, object fieldValue, string msqlType)
        {
            FieldName = fieldName;
            FieldValue = fieldValue;
            MSQLType = msqlType;
        }

        public string FieldName { get; }

        public object FieldValue { get; }

        public string MSQLType { get; }
    }
}
