namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    /// <summary>
    /// Stored design value plus its print behaviour.
    /// </summary>
    public interface IObjectDesignSetting
    {
        bool NewPrintJobAfterEveryRecord { get; set; }
        string Value { get; set; }

        /// <summary>The identifier of the report the setting belongs to (the list sets it to datenbankObjectIdentifier).</summary>
        string reportIdentifier { get; set; }

        /// <summary>The identifier of the database object whose setting this is.</summary>
        string datenbankObjectIdentifier { get; set; }

        /// <summary>The name of the report; a list shows it as its caption.</summary>
        string reportName { get; set; }

        /// <summary>The setting's data (its default filter); null when the reply carried none.</summary>
        ObjectDesignSettingData data { get; set; }
    }

    /// <summary>
    /// The data of a design setting.
    /// </summary>
    public class ObjectDesignSettingData
    {
        /// <summary>The default filter of the list (a tree's filter condition replaces it).</summary>
        public string Filtervorgabe { get; set; }
    }
    
}
