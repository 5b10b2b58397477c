/*
 * Collects the string names of plugin events as constants, so code that raises or handles an event
 * can share one spelling instead of repeating literals. The values are plain strings matched as
 * text, so each constant must equal, character for character, the name the other side uses.
 */
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Common.DataLayer.ServerClasses
{
    [UsedByPlugins]
    public class PluginEventsNamesBase
    {
        /// <summary>
        /// Literal entries repeat their identifier by hand, so the identifier and the value are
        /// independent, and renaming the identifier leaves the event name unchanged.
        /// </summary>
        public const string AfterSaveRecord = "AfterSaveRecord";
        public const string AfterSetFieldValueInRecord = "AfterSetFieldValueInRecord";
        /// <summary>
        /// Entries marked with UsedByPlugins use nameof, which yields exactly the constant's own
        /// identifier, so renaming such a constant also changes the event string it stands for.
        /// </summary>
        [UsedByPlugins]
        public const string AfterStartApplication = nameof(AfterStartApplication);
        [UsedByPlugins]
        public const string BeforePhoneCall = nameof(BeforePhoneCall);
        public const string BeforePrint = "BeforePrint";
        public const string BeforeSaveRecord = "BeforeSaveRecord";
        public const string BeforeSetFieldValueInRecord = "BeforeSetFieldValueInRecord";
        public const string CreateObjectLink = "CreateObjectLink";
        /// <summary>
        /// Prefixes such as Desktop, DetailView and Grid are part of each value, so the string
        /// itself carries the grouping.
        /// </summary>
        public const string DesktopActiveElementChanged = "DesktopActiveElementChanged";
        public const string DesktopAfterKeyDown = "DesktopAfterKeyDown";
        public const string DesktopBeforeKeyDown = "DesktopBeforeKeyDown";
        public const string DesktopBeforeSendDocumentAsEMail = "DesktopBeforeSendDocumentAsEMail";
        public const string DesktopBeforeShowList = "DesktopBeforeShowList";
        public const string DetailViewAfterKeyDown = "DetailViewAfterKeyDown";
        public const string DetailViewAfterShowData = "DetailViewAfterShowData";
        public const string DetailViewBeforeAddNew = "DetailViewBeforeAddNew";
        public const string DetailViewBeforeKeyDown = "DetailViewBeforeKeyDown";
        public const string DetailViewBeforeSelectRecord = "DetailViewBeforeSelectRecord";
        public const string DetailViewCreateDetailControl = "DetailViewCreateDetailControl";
        [UsedByPlugins]
        public const string DoActionMenuMethod = nameof(DoActionMenuMethod);
        public const string DoTreeViewActionMenuMethod = "DoTreeViewActionMenuMethod ";
        public const string GetAuthorizations = "GetAuthorizations";
        public const string GetDefaultStateFilter = "GetDefaultStateFilter";
        public const string GridAfterKeyDown = "GridAfterKeyDown";
        public const string GridBeforeAddNew = "GridBeforeAddNew";
        public const string GridBeforeKeyDown = "GridBeforeKeyDown";
        public const string GridBeforeShowObject = "GridBeforeShowObject";
        public const string GridSetColumnDisplayTemplate = "GridSetColumnDisplayTemplate";
        public const string GridSetColumnStyle = "GridSetColumnStyle";
        public const string GridSetRowStyle = "GridSetRowStyle";
        public const string ListLabelGetAdditionalFields = "ListLabelGetAdditionalFields";
        [UsedByPlugins]
        public const string RegisterBIObjects = nameof(RegisterBIObjects);
        [UsedByPlugins]
        public const string ShowActionMenu = nameof(ShowActionMenu);
        public const string ShowTreeViewActionMenu = "ShowTreeViewActionMenu ";
        public const string OnRegisterLLFunctions = "OnRegisterLLFunctions";
        public const string ListLabelGetEnabledGUIDFields = "ListLabelGetEnabledGUIDFields";
        [UsedByPlugins]
        public const string ShowGlobalActionMenu = nameof(ShowGlobalActionMenu);
    }
}
