namespace Velrinex.Types;

/// <summary>
///     Namen der Einstellungen
/// </summary>
public static class GlobalSettingNames
{
    /// <summary>
    ///     ServerUrl
    /// </summary>
    public const string ServerUrl = nameof(ServerUrl);

    /// <summary>
    ///     ServerPort
    /// </summary>
    public const string ServerPort = nameof(ServerPort);

    /// <summary>
    ///     LogSlowQueriesRunningLongerThanMs
    /// </summary>
    public const string LogSlowQueriesRunningLongerThanMs = nameof(LogSlowQueriesRunningLongerThanMs);

    /// <summary>
    ///     ExtendedLogging
    /// </summary>
    public const string ExtendedLogging = nameof(ExtendedLogging);

    /// <summary>
    ///     ObjectCallHistory...Active
    /// </summary>
    public const string ObjectCallHistoryActive = @"ObjectCallHistory.Active";

    /// <summary>
    ///     ComputerNameSetting
    /// </summary>
    public const string ComputerNameSetting = nameof(ComputerNameSetting);

    /// <summary>
    ///     DisableGeoCodingForContactCreation
    /// </summary>
    public const string DisableGeoCodingForContactCreation = nameof(DisableGeoCodingForContactCreation);

    /// <summary>
    ///     TimeManagement.CalculationTimerIntervalInMinutes
    /// </summary>
    public const string TimeManagementCalculationTimerIntervalInMinutes =
        @"TimeManagement.CalculationTimerIntervalInMinutes";

    /// <summary>
    ///     AddContactsWithParentClientGuid
    /// </summary>
    public const string AddContactsWithParentClientGuid = nameof(AddContactsWithParentClientGuid);

    /// <summary>
    ///     IgnoreWorkflowStateMethodConstraints
    /// </summary>
    public const string IgnoreWorkflowStateMethodConstraints = nameof(IgnoreWorkflowStateMethodConstraints);

    /// <summary>
    ///     GoogleGeoCodingApiKey
    /// </summary>
    public const string GoogleGeoCodingApiKey = nameof(GoogleGeoCodingApiKey);

    /// <summary>
    ///     GoogleDistanceMatrixApiKey
    /// </summary>
    public const string GoogleDistanceMatrixApiKey = nameof(GoogleDistanceMatrixApiKey);

    /// <summary>
    ///     DeleteClient
    /// </summary>
    public const string DeleteClient = nameof(DeleteClient);

    /// <summary>
    ///     InventoryManagement.DoPostInventoryProductLock
    /// </summary>
    public const string DoPostInventoryProductLock = @"InventoryManagement.DoPostInventoryProductLock";

    /// <summary>
    ///     MessageBusTimer
    /// </summary>
    public const string MessageBusTimer = nameof(MessageBusTimer);

    /// <summary>
    ///     CheckForContactDuplicates
    /// </summary>
    public const string CheckForContactDuplicates = nameof(CheckForContactDuplicates);
}
