namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// Base of the designs kept for printing (VelrinexListLabelStoredDesign); it carries nothing of
    /// the report engine, so stored designs do not depend on it.
    /// </summary>
    public abstract class StoredDesign
    {
    }
}
