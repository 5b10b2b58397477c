namespace Velrinex.Database
{
    /// <summary>
    /// The kind of foreign key a field is (cField.ForeignKeyType). The list view only passes it on
    /// with the field's display settings; its kinds are named by none of its users.
    /// </summary>
    public enum ForeignKeyType
    {
    }
}
