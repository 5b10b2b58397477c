namespace Velrinex.Client.Windows.Basics.Mail
{
    /// <summary>
    /// A field of a database object, named by object and field.
    /// </summary>
    public class VelrinexField
    {
        public VelrinexField(string objectName, string fieldName)
        {
            ObjectName = objectName;
            FieldName = fieldName;
        }

        public string ObjectName { get; }
        public string FieldName { get; }
    }
}
