/*
 * Keeps a static registry of permission GUIDs paired with names that start with "$", and answers
 * whether a given function may be used. The static constructor fills two parallel lists through
 * Init. Callers read them through AuthorizationGuids and AuthorizationNames and can extend them
 * with AddAuthorization. Set raises the GetAuthorizations plugin event on a connector and, when
 * that connector is online, keeps the GUID list it was given. IsAuthorizedFor then treats that
 * list as GUIDs to deny. While the network is available, IsAuthorizedFor can only return true
 * after Set has stored a list, because an unset list denies everything.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Declared abstract with only static members, so the class itself cannot be instantiated and
    /// is used through its type name.
    /// </summary>
    public abstract class Authorization
    {
        /// <summary>
        /// Each constant identifies one permission. IsAuthorizedFor compares the string value, not
        /// the constant name, using ordinal case-sensitive equality, so a string that differs in a
        /// single letter counts as a different permission.
        /// </summary>
        public const string MethodDesignList = "f8869ea7-f9f9-4009-a45a-d0c6f79531e9";
        public const string MethodPrintDesign = "bcb64f75-1a08-4a99-8829-90201df8e1ce";
        public const string MethodDesignDetailView = "b52f2475-83dc-4d03-99b0-c06ac64fd0dd";
        public const string MethodExportExcel = "70930cb7-19bd-4ffc-8a37-dc6bb3f238bb";
        public const string MethodEditFilter = "95be6ca8-72e5-44fa-9eda-17adf4c8bd69";
        public const string MethodSelectDashboard = "55eabcfc-761a-4d24-a1e6-12fb4db52141";
        public const string MethodSelectDesign = "a53807cc-cd7e-4aed-92c4-d2458ce98353";
        public const string MethodEditLuaExtension = "0bf7f859-4bec-4ed1-8448-4829e34b2c5b";
        public const string MethodEditTile = "fe2a7a2d-f889-43e0-8a78-15480858bef8";
        public const string MethodAddTile = "3b73491c-d77a-431d-a7dd-273b7d004b56";
        public const string MethodEditReport = "0959c9e0-6781-483a-979d-14b51ec7b30f";
        public const string MethodAddReport = "ccf46e05-1368-4ede-8806-4a6b380e9b64";
        public const string MethodNewMail = "6020f2b7-003c-4ed1-8e26-cbd800aced45";
        public const string MethodScan = "41a5f5cf-0425-4147-ab96-3cf275effad8";
        public const string MethodDeleteTile = "e4b93d75-3943-4fb2-9134-e500a3c5e5a5";
        public const string MethodDeleteDashboard = "3d1ddd08-16fc-45aa-a2ad-86944d9d608f";
        public const string MethodAddDashboard = "b9e3a0f5-0dbf-426c-a940-6e1aade6e332";
        public const string MethodEditHideIcons = "f7332fc2-b368-49d6-98d1-00b5f830a3c1";
        public const string MethodEditVariable = "ee031193-52b3-4dd7-b7ae-a2f162d383ec";
        public const string MethodDeleteVariable = "9d739d3e-fde2-4541-9d9f-a8ecffc20b9e";
        public const string MethodDeleteFilter = "27044596-a535-4173-a6cd-ccbfffc868f3";
        public const string MethodAddLuaExtension = "fa1c3971-153f-42b7-8a88-0cfeb36d30f5";
        public const string MethodDeleteLuaExtension = "9bd4c220-5836-4989-8a87-02b5bcbb7dd4";
        public const string MethodDeleteReport = "d562e4dd-1aa9-4b31-8467-b7937c5e9da3";
        public const string MethodSkypeSMS = "476a3f6d-9c06-44ca-9fba-825b98ed66d1";
        public const string MethodSkypeCall = "8340bf99-4a15-449e-920d-cd8bd8bae681";
        public const string MethodSetDashboardVisibility = "86b64f15-9015-46a9-b956-f768af612d1b";
        public const string MethodSetDesignVisibility = "fac77e2f-0ac7-40a0-a55e-68be7ee61751";
        public const string MethodSetVariableVisibility = "107b81c5-690d-42e2-a4d4-f7fead389f6b";
        public const string MethodSetFilterVisibility = "a26dade9-e972-405b-8d4a-0cab12c8f2b0";
        public const string MethodSetLuaExtensionVisibility = "9b2a4ef6-08b3-4b26-8a36-d8da5f646a81";
        public const string MethodSetTileVisibility = "e2747fa6-780c-42eb-bd55-9677df6c70b0";
        public const string MethodSetReportVisibility = "c5fd6d7b-4bda-4a25-81e8-f37eb7e70095";
        public const string MethodSetTransferStateFinished = "04c31b51-a529-4c35-8a05-3f3896037b83";
        public const string MethodEditExpressionField = "d867c476-44d7-4901-b066-da74f27ddb69";
        public const string MethodEditDesign = "6e968a5d-718b-4fde-8472-2af676032dcb";
        public const string MethodEditSummaryExtension = "a493005f-fd05-494f-a93b-54077f08c393";
        public const string MethodCreateVariable = "cda96a04-68dd-4cf1-bf34-bbd4b57ee4d1";
        public const string MethodCreateFilter = "1aceb882-926c-4c93-a8c2-e61eeb5c743d";
        public const string MethodEditDashboard = "ec972b5d-0432-437d-9048-59295b0bddb8";
        public const string MethodShowActionsOnDashboard = "a7598e5a-681a-403a-ae02-763828378416";
        public const string MethodCancelDocument = "c05004ab-8750-4ec3-ac82-8a4cdb234097";
        public const string MethodDeleteDetailDesign = "eaf94703-052b-4318-a206-46405580050b";
        public const string MethodDisableEditLua = "e660f4d2-7ac7-4dce-a8d1-a04c6a8db515";
        public const string MethodSetGridDesignVisibility = "3594f893-22e3-43c3-a3d0-b19eb956fd9f";
        public const string MethodSetPivotGridVisibility = "e6cea2e5-395c-435b-a63f-4c700eaab496";
        public const string MethodCalculateTransferStateNew = "8b3c6fbb-6ba7-4c6d-93f4-216a250d20e0";
        public const string MethodSetDetailViewDesignVisibility = "fb505e7b-8572-4f1a-8ae2-1962a60d2025";
        public const string MethodDeleteListDesign = "667b2e4c-54f2-419b-964c-7b7a009d059d";
        public const string MethodDeletePivotDesign = "95e4c2b3-3b55-4adB-b75b-7889574ad578";

        /// <summary>
        /// Written only by Set, which stores the reference it receives rather than a copy, so later
        /// edits to the caller's list change what IsAuthorizedFor returns. Stays null until Set
        /// runs with an online connector, and a later Set call on an offline connector leaves the
        /// previous value in place.
        /// </summary>
        private static List<string> checkAuthorizationsList;
        /// <summary>
        /// Parallel to AuthorizationNamesList: the GUID at index i belongs with the name at index
        /// i. This pairing holds because AddAuthorization and Init always change both lists
        /// together.
        /// </summary>
        private static readonly List<string> AuthorizationGuidsList;
        private static readonly List<string> AuthorizationNamesList;

        /// <summary>
        /// Returns the live list, not a copy, so a caller that adds or removes items here breaks
        /// the pairing with AuthorizationNames unless it changes both lists the same way.
        /// </summary>
        public static List<string> AuthorizationGuids
        {
            get
            {
                return AuthorizationGuidsList;
            }
        }
        public static List<string> AuthorizationNames
        {
            get
            {
                return AuthorizationNamesList;
            }
        }
        /// <summary>
        /// Runs once, before the first use of a non-constant static member. Reading the constants
        /// alone does not trigger it, because their values are compiled into the calling code.
        /// </summary>
        static Authorization()
        {
            AuthorizationGuidsList = new List<string>();
            AuthorizationNamesList = new List<string>();
            Init();
        }

        /// <summary>
        /// Appends to both lists without checking for duplicates, so adding the same GUID twice
        /// produces two entries. A null GUID or name is accepted as well.
        /// </summary>
        public static void AddAuthorization(string guid, string name)
        {
            AuthorizationGuidsList.Add(guid);
            AuthorizationNamesList.Add(name);
        }

        /// <summary>
        /// Clearing first makes Init repeatable: a second call rebuilds the same entries in the
        /// same order instead of doubling them, but it also drops anything added through
        /// AddAuthorization since the last call. The fields are readonly, so the list objects keep
        /// their identity and references taken earlier from the properties see the rebuilt
        /// contents.
        /// </summary>
        public static void Init()
        {
            AuthorizationGuidsList.Clear();
            AuthorizationNamesList.Clear();
            AddAuthorization(MethodDesignList, "$MethodDesignList");
            AddAuthorization(MethodPrintDesign, "$MethodPrintDesign");
            AddAuthorization(MethodDesignDetailView, "$MethodDesignDetailView");
            AddAuthorization(MethodExportExcel, "$MethodExportExcel");
            AddAuthorization(MethodEditFilter, "$MethodEditFilter");
            AddAuthorization(MethodSelectDashboard, "$MethodSelectDashboard");
            AddAuthorization(MethodEditLuaExtension, "$MethodEditLuaExtension");
            AddAuthorization(MethodEditTile, "$MethodEditTile");
            AddAuthorization(MethodAddTile, "$MethodAddTile");
            AddAuthorization(MethodEditReport, "$MethodEditReport");
            AddAuthorization(MethodAddReport, "$MethodAddReport");
            AddAuthorization(MethodNewMail, "$MethodNewMail");
            AddAuthorization(MethodScan, "$MethodScan");
            AddAuthorization(MethodDeleteTile, "$MethodDeleteTile");
            AddAuthorization(MethodDeleteDashboard, "$MethodDeleteDashboard");
            AddAuthorization(MethodAddDashboard, "$MethodAddDashboard");
            AddAuthorization(MethodEditHideIcons, "$MethodEditHideIcons");
            AddAuthorization(MethodEditVariable, "$MethodEditVariable");
            AddAuthorization(MethodDeleteVariable, "$MethodDeleteVariable");
            AddAuthorization(MethodDeleteFilter, "$MethodDeleteFilter");
            AddAuthorization(MethodAddLuaExtension, "$MethodAddLuaExtension");
            AddAuthorization(MethodDeleteLuaExtension, "$MethodDeleteLuaExtension");
            AddAuthorization(MethodDeleteReport, "$MethodDeleteReport");
            AddAuthorization(MethodSkypeSMS, "$MethodSkypeSMS");
            AddAuthorization(MethodSkypeCall, "$MethodSkypeCall");
            AddAuthorization(MethodSetDashboardVisibility, "$MethodSetDashboardVisibility");
            AddAuthorization(MethodSetDesignVisibility, "$MethodSetDesignVisibility");
            AddAuthorization(MethodSetVariableVisibility, "$MethodSetVariableVisibility");
            AddAuthorization(MethodSetFilterVisibility, "$MethodSetFilterVisibility");
            AddAuthorization(MethodSetLuaExtensionVisibility, "$MethodSetLuaExtensionVisibility");
            AddAuthorization(MethodSetTileVisibility, "$MethodSetTileVisibility");
            AddAuthorization(MethodSetReportVisibility, "$MethodSetReportVisibility");
            AddAuthorization(MethodSetTransferStateFinished, "$MethodSetTransferStateFinished");
            AddAuthorization(MethodEditExpressionField, "$MethodEditExpressionField");
            AddAuthorization(MethodEditDesign, "$MethodEditDesign");
            AddAuthorization(MethodEditSummaryExtension, "$MethodEditSummaryExtension");
            AddAuthorization(MethodCreateVariable, "$MethodCreateVariable");
            AddAuthorization(MethodCreateFilter, "$MethodCreateFilter");
            AddAuthorization(MethodEditDashboard, "$MethodEditDashboard");
            AddAuthorization(MethodShowActionsOnDashboard, "$MethodShowActionsOnDashboard");
            AddAuthorization(MethodCancelDocument, "$MethodCancelDocument");
            AddAuthorization(MethodDeleteDetailDesign, "$MethodDeleteDesign");
            AddAuthorization(MethodDisableEditLua, "$MethodDisableEditLua");
            AddAuthorization(MethodSetGridDesignVisibility, "$MethodSetGridDesignVisibillity");
            AddAuthorization(MethodSetPivotGridVisibility, "$MethodSetPivotGridDesignVisibillity");
            AddAuthorization(MethodCalculateTransferStateNew, "$MethodCalculateTransferStateNew");
            AddAuthorization(MethodSetDetailViewDesignVisibility, "$MethodSetDetailViewDesignVisibility");
            AddAuthorization(MethodDeleteListDesign, "$MethodDeleteListDesign");
            AddAuthorization(MethodDeletePivotDesign, "$MethodDeletePivotDesign");
        }

        /// <summary>
        /// Diese Methode muss beim Laden der Datenbank aufgerufen werden.
        /// Sie übergibt der Datenbank die nötigen Authroizations für diesen ServerConnector.
        /// </summary>
        public static async Task Set(IServerConnector connector, List<string> checkAuthorizationsGuids)
        {
            // The plugin event is awaited before the offline check, so its handlers run even for
            // an offline connector. An exception thrown from it ends Set before any list is
            // stored.
            await connector.DoPluginEvent(connector, null, PluginEventsNames.GetAuthorizations);

            // When offline, the stored list keeps its previous value, which is null on first load.
            // A null list makes IsAuthorizedFor deny every GUID whenever ServerConnector reports
            // the network as available.
            if (connector.IsOffline)
                return;

            checkAuthorizationsList = checkAuthorizationsGuids;
        }

        public static bool IsAuthorizedFor(string authorizationGuid)
        {
            // Without a network the check is skipped and every GUID, including unknown ones, is
            // allowed.
            if (!ServerConnector.IsNetworkAvailable)
                return true;

            // No list has been stored by Set yet, so the request is denied.
            if (checkAuthorizationsList == null)
                return false;

            // The stored list works as a deny list: All returns true only when no entry equals the
            // requested GUID. Example: if the list holds only MethodExportExcel,
            // IsAuthorizedFor(MethodExportExcel) returns false and IsAuthorizedFor(MethodScan)
            // returns true. An empty list allows every GUID, and duplicate entries change nothing.
            return checkAuthorizationsList.All(xGuid => xGuid != authorizationGuid);
        }
    }
}
