namespace Velrinex.Client.Common.Utils.Types
{
    /// <summary>
    /// Marks a database null value for the parts that do not know the data layer.
    /// </summary>
    public interface IDBNullBase
    {
    }
}
