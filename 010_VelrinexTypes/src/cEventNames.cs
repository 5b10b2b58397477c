namespace Velrinex.Types
{
    /// <summary>
    /// Contains all Event from Velrinex
    /// </summary>
    public static class cEventNames
    {
        /// <summary>
        /// Gets or sets the index exception text.
        /// </summary>
        /// <value>
        /// The index exception text.
        /// </value>
        public const string GetIndexExceptionText = "GetIndexExceptionText";

        /// <summary>
        /// Gets or sets the rune codeunit.
        /// </summary>
        /// <value>
        /// The rune codeunit.
        /// </value>
        public const string RuneCodeunit = "RuneCodeunit";

        /// <summary>
        /// Gets or sets the add client filter.
        /// </summary>
        /// <value>
        /// The add client filter.
        /// </value>
        public const string AddClientFilter = "AddClientFilter";

        /// <summary>
        /// Gets or sets the add special filter.
        /// </summary>
        /// <value>
        /// The add special filter.
        /// </value>
        public const string AddSpecialFilter = "AddSpecialFilter";

        /// <summary>
        /// Gets or sets the handle holliday.
        /// </summary>
        /// <value>
        /// The handle holliday.
        /// </value>
        public const string HandleHolliday = "HandleHolliday";

        /// <summary>
        /// Gets or sets the SQL insert.
        /// </summary>
        /// <value>
        /// The before SQL insert.
        /// </value>
        public const string BeforeSqlInsert = "BeforeSqlInsert";

        /// <summary>
        /// Gets or sets the SQL update.
        /// </summary>
        /// <value>
        /// The before SQL update.
        /// </value>
        public const string BeforeSqlUpdate = "BeforeSqlUpdate";

        /// <summary>
        /// Gets or sets the SQL delete.
        /// </summary>
        /// <value>
        /// The before SQL delete.
        /// </value>
        public const string BeforeSqlDelete = "BeforeSqlDelete";

        /// <summary>
        /// Gets or sets the before real SQL insert.
        /// </summary>
        /// <value>
        /// The before real SQL insert.
        /// </value>
        public const string BeforeRealSqlInsert = "BeforeRealSqlInsert";

        /// <summary>
        /// Gets or sets the before real SQL update.
        /// </summary>
        /// <value>
        /// The before real SQL update.
        /// </value>
        public const string BeforeRealSqlUpdate = "BeforeRealSqlUpdate";

        /// <summary>
        /// Gets or sets the can copy field.
        /// </summary>
        /// <value>
        /// The can copy field.
        /// </value>
        public const string CanCopyField = "CanCopyField";

        /// <summary>
        /// Gets or sets the can copy field new data set.
        /// </summary>
        /// <value>
        /// The can copy field new data set.
        /// </value>
        public const string CanCopyFieldNewDataSet = "CanCopyFieldNewDataSet";

        /// <summary>
        /// Gets or sets the after copy fields.
        /// </summary>
        /// <value>
        /// The after copy fields.
        /// </value>
        public const string AfterCopyFields = "AfterCopyFields";

        /// <summary>
        /// Gets or sets the after copy record.
        /// </summary>
        /// <value>
        /// The after copy record.
        /// </value>
        public const string AfterCopyRecord = "AfterCopyRecord";

        /// <summary>
        /// Gets or sets the before copy detail query.
        /// </summary>
        /// <value>
        /// The before copy detail query.
        /// </value>
        public const string BeforeCopyDetailQuery = "BeforeCopyDetailQuery";

        /// <summary>
        /// Gets or sets the SQL insert.
        /// </summary>
        /// <value>
        /// The after SQL insert.
        /// </value>
        public const string AfterSqlInsert = "AfterSqlInsert";

        /// <summary>
        /// Gets or sets the SQL update.
        /// </summary>
        /// <value>
        /// The after SQL update.
        /// </value>
        public const string AfterSqlUpdate = "AfterSqlUpdate";

        /// <summary>
        /// Gets or sets the SQL delete.
        /// </summary>
        /// <value>
        /// The after SQL delete.
        /// </value>
        public const string AfterSqlDelete = "AfterSqlDelete";

        /// <summary>
        /// Occurs immediately before inserting a new data record.
        /// </summary>
        public const string BeforeAddNew = "BeforeAddNew";

        /// <summary>
        /// Optional event BeforeEdit. Occurs immediately before the data of a data record are changed.
        /// </summary>
        public const string BeforeEdit = "BeforeEdit";

        /// <summary>
        /// Optional event BeforeDelete. Occurs immediately before the deletion of a data record.
        /// </summary>
        public const string BeforeDelete = "BeforeDelete";

        /// <summary>
        /// On check the constraints
        /// </summary>
        public const string OnCheckConstrains = "OnCheckConstrains";

        /// <summary>
        /// Gets or sets the get default values.
        /// </summary>
        /// <value>
        /// The get default values.
        /// </value>
        public const string GetDefaultValues = "GetDefaultValues";

        /// <summary>
        /// Gets or sets the set is workflow state record.
        /// </summary>
        /// <value>
        /// The set is workflow state record.
        /// </value>
        public const string SetIsWorkflowStateRecord = "SetIsWorkflowStateRecord";

        /// <summary>
        /// Gets or sets the after set workflow relevant values.
        /// </summary>
        /// <value>
        /// The after set workflow relevant values.
        /// </value>
        public const string AfterSetWorkflowRelevantValues = "AfterSetWorkflowRelevantValues";

        /// <summary>
        /// Gets or sets the set control state.
        /// </summary>
        /// <value>
        /// The set control state.
        /// </value>
        public const string SetControlState = "SetControlState";

        /// <summary>
        /// Gets or sets the after set control state by workflow state.
        /// </summary>
        /// <value>
        /// The after set control state by workflow state.
        /// </value>
        public const string AfterSetControlStateByWorkflowState = "AfterSetControlStateByWorkflowState";

        /// <summary>
        /// Gets or sets the check field values.
        /// </summary>
        /// <value>
        /// The check field values.
        /// </value>
        public const string CheckFieldValues = "CheckFieldValues";

        /// <summary>
        /// Gets or sets the get additional filter.
        /// </summary>
        /// <value>
        /// The get additional filter.
        /// </value>
        public const string GetAdditionalFilter = "GetAdditionalFilter";

        /// <summary>
        /// Gets or sets the value changed.
        /// </summary>
        /// <value>
        /// The value changed.
        /// </value>
        public const string ValueChanged = "ValueChanged";

        /// <summary>
        /// Gets or sets the do action.
        /// </summary>
        /// <value>
        /// The do action.
        /// </value>
        public const string DoAction = "DoAction";

        /// <summary>
        /// Gets or sets the do object process.
        /// </summary>
        /// <value>
        /// The do object process.
        /// </value>
        public const string DoObjectProcess = "DoObjectProcess";

        /// <summary>
        /// Gets or sets the get attachment objects.
        /// </summary>
        /// <value>
        /// The get attachment objects.
        /// </value>
        public const string GetAttachmentObjects = "GetAttachmentObjects";

        /// <summary>
        /// Gets or sets the get comment objects.
        /// </summary>
        /// <value>
        /// The get comment objects.
        /// </value>
        public const string GetCommentObjects = "GetCommentObjects";

        /// <summary>
        /// Gets or sets the get like objects.
        /// </summary>
        /// <value>
        /// The get like objects.
        /// </value>
        public const string GetLikeObjects = "GetLikeObjects";

        /// <summary>
        /// Gets or sets the before print post process.
        /// </summary>
        /// <value>
        /// The before print post process.
        /// </value>
        public const string BeforePrintPostProcess = "BeforePrintPostProcess";

        /// <summary>
        /// Gets or sets the get base filter.
        /// </summary>
        /// <value>
        /// The get base filter.
        /// </value>
        public const string GetBaseFilter = "GetBaseFilter";

        /// <summary>
        /// Gets or sets the before delete property.
        /// </summary>
        /// <value>
        /// The before delete property.
        /// </value>
        public const string BeforeDeleteProperty = "BeforeDeleteProperty";
        
        /// <summary>
        /// AfterTimeRecordingCalculation
        /// </summary>
        public const string AfterTimeRecordingCalculation = "AfterTimeRecordingCalculation";



    }
}
