// The workflow tables, their columns and the server functions the window showing a workflow reads.
// The product's own names for them stand nowhere, so each constant holds its own name, as the
// connector's name constants do (the server must know the name that is sent).
namespace Velrinex.Client
{
    internal static class DatabaseObjectNames
    {
        public const string DatabaseObjectName = nameof(DatabaseObjectName);
        public const string Client_GetPositionClassName = nameof(Client_GetPositionClassName);
        public const string Client_GetWorkflowParameters = nameof(Client_GetWorkflowParameters);
        public const string Workflow_Document = nameof(Workflow_Document);
        public const string Workflow_Document_Position_PositionValue = nameof(Workflow_Document_Position_PositionValue);
        public const string Workflow_Document_Type = nameof(Workflow_Document_Type);
        public const string Workflow_WorkflowAttribute = nameof(Workflow_WorkflowAttribute);
        public const string Workflow_WorkflowAttribute_IsDataTable = nameof(Workflow_WorkflowAttribute_IsDataTable);
        public const string Workflow_WorkflowAttribute_Mode = nameof(Workflow_WorkflowAttribute_Mode);
        public const string Workflow_WorkflowAttribute_Type = nameof(Workflow_WorkflowAttribute_Type);
        public const string Workflow_WorkflowPositions_Guid = nameof(Workflow_WorkflowPositions_Guid);
    }
}
