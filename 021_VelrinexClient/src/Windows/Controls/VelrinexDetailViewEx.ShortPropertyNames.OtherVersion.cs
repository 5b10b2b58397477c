/*
 * Translates a property name into a shorter or differently spelled name by testing it against a
 * fixed set of exact string matches. The first match returns its replacement, and any other name
 * comes back unchanged.
 */
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.ServerConnector;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        /// <summary>
        /// Uses case-sensitive ordinal string equality, so "caseManager" yields "Bearbeiter.userid"
        /// but "CaseManager" falls through unchanged. Every key is distinct, so reordering the
        /// checks would not change any result.
        /// </summary>
        public string GetPropertyNameShort(string propertyName)
        {
            if (propertyName == "befId")
                return "Befund.id";
            // The four caseManager names map onto the Bearbeiter prefix, and the four
            // responseManager names below map the same suffixes onto BearbeiterZuletzt.
            if (propertyName == "caseManagerType")
                return "Bearbeiter.typ";
            if (propertyName == "caseManagerTypeTeamId")
                return "Bearbeiter.teamid";
            if (propertyName == "caseManager")
                return "Bearbeiter.userid";
            if (propertyName == "caseManagerFunction")
                return "Bearbeiter.funktiontypid";
            if (propertyName == "responseManagerType")
                return "BearbeiterZuletzt.typ";
            if (propertyName == "responseManagerTypeTeamId")
                return "BearbeiterZuletzt.teamid";
            if (propertyName == "responseManager")
                return "BearbeiterZuletzt.userid";
            if (propertyName == "responseManagerFunction")
                return "BearbeiterZuletzt.funktiontypid";
            // These three reminder names map onto the ErinnerungLetzte prefix with the same typ,
            // teamid and userid suffixes used above.
            if (propertyName == "reminderType")
                return "ErinnerungLetzte.typ";
            if (propertyName == "reminderTypeTeam")
                return "ErinnerungLetzte.teamid";
            // The key includes ".id", so plain "reminderManager" matches nothing and is returned
            // as is.
            if (propertyName == "reminderManager.id")
                return "ErinnerungLetzte.userid";
            if (propertyName == "projektTimeGroupId")
                return "FolgeId";
            if (propertyName == "pinpadInputFieldId")
                return "PropId";
            if (propertyName == "projektTimeClnProjektTemplateId")
                return "PrpId";
            if (propertyName == "inventoryParentNodeId")
                return "VorgangseinheitId";
            if (propertyName == "childInventoryItemId")
                return "InvId";
            if (propertyName == "pinpadInputFieldValueId")
                return "WertId";
            if (propertyName == "testTypeId")
                return "PrfArtId";
            if (propertyName == "currentReminderPhaseInfo")
                return "AnfId";
            if (propertyName == "childTraceItemId")
                return "NstId";
            if (propertyName == "parentTraceItemId")
                return "OberNstId";
            if (propertyName == "testResultStatus")
                return "TestStatustypId";
            if (propertyName == "testStatus")
                return "PrfStatustypId";
            if (propertyName == "subInputField")
                return "SubPropId";
            if (propertyName == "subInputFieldValue")
                return "SubWertId";
            // Dotted keys drop the dot and append "Id": "res_actionCase.id" becomes
            // "res_actionCaseId".
            if (propertyName == "res_projektActionType.id")
                return "res_projektActionTypeId";
            if (propertyName == "res_actionCase.id")
                return "res_actionCaseId";
            // Undotted keys gain an "Id" suffix, except "reviewTask", which gains "Uuid".
            if (propertyName == "parentToSwitchTopcm")
                return "parentToSwitchTopcmId";
            if (propertyName == "toWritebackElement")
                return "toWritebackElementId";
            if (propertyName == "parentOperationTrace")
                return "parentOperationTraceId";
            if (propertyName == "contextAliasGroup")
                return "contextAliasGroupId";
            if (propertyName == "reviewTask")
                return "reviewTaskUuid";
            // Differs only in letter case.
            if (propertyName == "champId")
                return "champid";
            // Any unmatched name, including null, is returned as passed.
            return propertyName;
        }
    }
}
