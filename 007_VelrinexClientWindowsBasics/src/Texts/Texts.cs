/*
 * Provides the client's interface strings. One overload picks between a German and an English
 * string using the shared static Language setting. The other maps an EnumTexts key to a fixed
 * English caption for tools, tool groups, buttons and labels. Language and Connector are static
 * properties, so all callers share one value. The enum overload never reads Language, so its
 * captions stay English whatever language is set.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils.Types;

namespace Velrinex.Client.Windows.Basics.Texts
{
    /// <summary>
    /// Declared abstract and holding only static members, so it is used through the type name
    /// rather than through instances.
    /// </summary>
    public abstract class Texts
    {
        /// <summary>
        /// Aktuell eingestellte Sprache.
        /// </summary>
        public static Language Language { get; set; }

        /// <summary>
        /// IServerConnector.
        /// </summary>
        public static IServerConnector Connector { get; set; }

        /// <summary>
        /// Returns german when Language equals LanguageHelper.German; for any other setting it
        /// returns english, falling back to german when english is the empty string. Example: with
        /// a non-German setting, GetText("Speichern") yields "Speichern" because english defaults
        /// to "", while GetText("Speichern", "Save") yields "Save".
        /// </summary>
        public static string GetText(string german, string english = "")
        {
            // Uses the == operator of the Language type against LanguageHelper.German; any value
            // not equal to it takes the non-German branch.
            if (Language == LanguageHelper.German) return german;
            else
            {
                // Only the exact empty string triggers the fallback. A whitespace string is
                // returned as is, and a null english is not equal to string.Empty, so null is
                // returned.
                if (english != string.Empty) return english;
                else return german;
            }
        }

        /// <summary>
        /// Looks up a fixed English caption for the key without consulting Language; a key with no
        /// case falls through to the marker string at the end.
        /// </summary>
        public static string GetText(EnumTexts et)
        {
            switch (et)
            {
                // C# allows each key in only one case, so case order does not change the result.
                // Several different keys still share a caption, so a caption alone does not
                // identify its key.
                case EnumTexts.CalenderWeek:
                    return "Calendar week";
                case EnumTexts.Ctrl:
                    return "Ctrl";
                case EnumTexts.ToolSaveFilter:
                    return "Save Filter";
                case EnumTexts.ToolAddNew:
                    return "Add New";
                case EnumTexts.ToolEdit:
                    return "Edit";
                case EnumTexts.ToolDelete:
                    return "Delete";
                case EnumTexts.ToolAttachObject:
                    return "Attach Object";
                case EnumTexts.ToolCopyToClipboard:
                    return "Copy To Clipboard";
                case EnumTexts.ToolSelectAll:
                    return "Select All";
                case EnumTexts.ToolPrint:
                    return "Print";
                case EnumTexts.ToolPreview:
                    return "Preview";
                case EnumTexts.ToolPrintDesign:
                    return "Edit Print Layout";
                case EnumTexts.ToolDoAction:
                    return "Do Action";
                case EnumTexts.ToolSkypeCall:
                    return "Call";
                case EnumTexts.ToolSkypeSMS:
                    return "SMS";
                case EnumTexts.ToolNewMail:
                    return "New EMail";
                case EnumTexts.ToolReceiveEMails:
                    return "Receive EMails";
                // Keys ending in 2 give a shorter caption than their base key where the two
                // differ, such as "Receive" against "Receive EMails". For the reply, reply-all and
                // forward pairs, both keys return identical text.
                case EnumTexts.ToolReceiveEMails2:
                    return "Receive";
                case EnumTexts.ToolSendEMail:
                    return "Send EMail";
                case EnumTexts.ToolSendEMail2:
                    return "Send";
                // ToolSendDocumentAsEMail returns the same caption as ToolSendEMail, so both read
                // "Send EMail".
                case EnumTexts.ToolSendDocumentAsEMail:
                    return "Send EMail";
                case EnumTexts.ToolAttachFile:
                    return "Attach File";
                case EnumTexts.ToolAttachFile2:
                    return "Attach";
                case EnumTexts.ToolAttachDocument:
                    return "Create Document";
                case EnumTexts.ToolReplyEMail:
                    return "Reply";
                case EnumTexts.ToolReplyEMail2:
                    return "Reply";
                case EnumTexts.ToolReplyAllEMail:
                    return "Reply To All";
                case EnumTexts.ToolReplyAllEMail2:
                    return "Reply To All";
                case EnumTexts.ToolForwardEMail:
                    return "Forward";
                case EnumTexts.ToolForwardEMail2:
                    return "Forward";
                case EnumTexts.ToolScan:
                    return "Scan";
                case EnumTexts.ToolExportExcel:
                    return "Export Excel";
                case EnumTexts.ToolHome:
                    return "Home";
                case EnumTexts.ToolNewDesktop:
                    return "New Page";
                case EnumTexts.ToolRemoveDesktop:
                    return "Remove Page";
                case EnumTexts.ToolCalendar:
                    return "Calendar";
                case EnumTexts.ToolBI:
                    return "Business Intelligence";
                // Some ToolGroup keys repeat a tool caption: ToolGroupPrint and ToolPrint both
                // give "Print", and ToolGroupEMail matches ToolNewMail with "New EMail".
                case EnumTexts.ToolGroupRecord:
                    return "Record";
                case EnumTexts.ToolGroupPrint:
                    return "Print";
                case EnumTexts.ToolGroupContact:
                    return "Contact";
                case EnumTexts.ToolGroupEMail:
                    return "New EMail";
                case EnumTexts.ToolGroupExport:
                    return "Export";
                case EnumTexts.ToolGroupDoActions:
                    return "Actions";
                case EnumTexts.ToolGroupStartQuickStart:
                    return "Quick Start";
                case EnumTexts.ToolGroupBuild:
                    return "Build";
                // ToolGroupDoActions, ToolGroupDesignActions and ButtonActions all return
                // "Actions".
                case EnumTexts.ToolGroupDesignActions:
                    return "Actions";
                case EnumTexts.ToolGroupFontSettings:
                    return "Font Family";
                case EnumTexts.ToolGroupLabel:
                    return "Label";
                case EnumTexts.ToolGroupSize:
                    return "Size";
                case EnumTexts.ToolGroupAlign:
                    return "Align";
                case EnumTexts.ToolGroupAnchor:
                    return "Anchor";
                // Several Button keys repeat the captions of tool keys, for example ButtonAddNew
                // and ToolAddNew both give "Add New", and ButtonDelete and ToolDelete both give
                // "Delete".
                case EnumTexts.ButtonAddNew:
                    return "Add New";
                case EnumTexts.ButtonSave:
                    return "Save";
                case EnumTexts.ButtonSaveAndAddNew:
                    return "Save and Add New";
                case EnumTexts.ButtonSaveAndClose:
                    return "Save and Close";
                case EnumTexts.ButtonDelete:
                    return "Delete";
                case EnumTexts.ButtonClose:
                    return "Close";
                case EnumTexts.ButtonCancel:
                    return "Cancel";
                case EnumTexts.ButtonPreview:
                    return "Preview";
                case EnumTexts.ButtonPrint:
                    return "Print";
                case EnumTexts.ButtonActions:
                    return "Actions";
                case EnumTexts.ButtonCreateAppointment:
                    return "Create Appointment";
                case EnumTexts.ButtonCreateTask:
                    return "Create Task";
                case EnumTexts.GroupApplications:
                    return "Applications";
                case EnumTexts.ApplicationCalculator:
                    return "Calculator";
                case EnumTexts.ApplicationEditor:
                    return "Editor";
                case EnumTexts.Search:
                    return "Search";
                case EnumTexts.SetFieldValues:
                    return "Set Field Values";
                case EnumTexts.Show:
                    return "Show";
                case EnumTexts.CopyRecord:
                    return "Copy Record";
                case EnumTexts.TasksAndAppointments:
                    return "Tasks and Appointments";
                case EnumTexts.From:
                    return "From";
                // TodayFrom, TomorrowFrom and DayAfterTomorrowFrom return phrases that end in the
                // word "from" with no trailing space or value.
                case EnumTexts.TodayFrom:
                    return "Today from";
                case EnumTexts.TomorrowFrom:
                    return "Tomorrow from";
                case EnumTexts.DayAfterTomorrowFrom:
                    return "Day after tomorrow from";
                case EnumTexts.Overdue:
                    return "Overdue";
                case EnumTexts.ToolBoxes:
                    return "Toolboxes";
                case EnumTexts.ShowInNewTab:
                    return "Show in new tab";
                case EnumTexts.ShowInNewWindow:
                    return "Show in new window";
                // The lowercase member typehelp is matched like any other key and returns the
                // search hint text.
                case EnumTexts.typehelp:
                    return "Type to search";
                case EnumTexts.ToolBuildSolution:
                    return "Build Solution";
                case EnumTexts.ToolNoTabStop:
                    return "No Tab Stop";
                case EnumTexts.ToolFontBold:
                    return "Bold";
                case EnumTexts.ToolFontItalic:
                    return "Italic";
                case EnumTexts.ToolVisible:
                    return "Visible";
                // ToolLabelWidth returns the same "Same Width" caption as ToolSameSizeWidth.
                case EnumTexts.ToolLabelWidth:
                    return "Same Width";
                case EnumTexts.ToolSameSizeWidth:
                    return "Same Width";
                case EnumTexts.ToolSameSizeHeight:
                    return "Same Height";
                case EnumTexts.ToolSameSizeBoth:
                    return "Same Size";
                // Align and anchor keys return the same four side words, so Left, Top, Right and
                // Bottom each come from two keys; only the key tells them apart.
                case EnumTexts.ToolAlignLeft:
                    return "Left";
                case EnumTexts.ToolAlignTop:
                    return "Top";
                case EnumTexts.ToolAlignRight:
                    return "Right";
                case EnumTexts.ToolAlignBottom:
                    return "Bottom";
                case EnumTexts.ToolAlignCenterHorizontal:
                    return "Center Horizontal";
                case EnumTexts.ToolAlignCenterVertical:
                    return "Center Vertical";
                case EnumTexts.ToolAnchorLeft:
                    return "Left";
                case EnumTexts.ToolAnchorTop:
                    return "Top";
                case EnumTexts.ToolAnchorRight:
                    return "Right";
                case EnumTexts.ToolAnchorBottom:
                    return "Bottom";
                case EnumTexts.ToolSave:
                    return "Save";
                // ToolFontFamiliy is used as the member is spelled and returns the same "Font
                // Family" text as ToolGroupFontSettings.
                case EnumTexts.ToolFontFamiliy:
                    return "Font Family";
                case EnumTexts.ToolFontSize:
                    return "Font Size";
            }
            // Reached only when no case returned, meaning the key has no case here. The caller
            // then gets this English marker string rather than an exception or null.
            return "Text not exist";
        }
    }
}
