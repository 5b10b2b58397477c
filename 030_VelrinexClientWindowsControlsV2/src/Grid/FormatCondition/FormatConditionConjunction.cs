namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    /// <summary>
    /// How the conditions of a group are joined.
    /// </summary>
    public enum FormatConditionConjunction
    {
        And,
        Or
    }
}
