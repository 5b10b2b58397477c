namespace Velrinex.Client.Windows.ControlsV2.Grid.FormatCondition
{
    /// <summary>
    /// How a simple condition compares a field with its value.
    /// </summary>
    public enum FormatConditionOperator
    {
        Equal,
        NotEqual,
        Greater,
        GreatorOrEqual,
        Less,
        LessOrEqual,
        Between
    }
}
