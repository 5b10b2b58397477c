namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// Stored design value plus its print behaviour.
    /// </summary>
    public interface IObjectDesignSetting
    {
        bool NewPrintJobAfterEveryRecord { get; set; }
        string Value { get; set; }
    }
    
}
