/*
 * Wires the desktop control's search boxes and bread crumb to their handlers and exposes its
 * logical parent and size changes through IWpfParent. It also holds thin async wrappers that each
 * await one toolbar action, passing that action's button. RunBackgroundWork rebuilds the
 * lcVariables list from the current table's variable models for the current dashboard record,
 * ordered by a twelve-entry month order. StartDeferredWork saves the print design and opens a
 * print preview with that design's margins. OpenEMailComposer reloads the e-mails of a child
 * element found by name.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexDesktop.xaml
    /// </summary>
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {
        /// <summary>
        /// Returns the logical parent, not the visual one, as given by LogicalTreeHelper.
        /// </summary>
        DependencyObject IWpfParent.Parent { get { return LogicalTreeHelper.GetParent(this); } }

        /// <summary>
        /// Forwards subscriptions to the control's own SizeChanged event, so a handler added
        /// through the interface can also be removed through it.
        /// </summary>
        event SizeChangedEventHandler IWpfParent.SizeChanged
        {
            add
            {
                this.SizeChanged += value;
            }
            remove
            {
                this.SizeChanged -= value;
            }
        }

        /// <summary>
        /// Connects the search boxes and the bread crumb to their handlers.
        /// </summary>
        private void ConnectLayoutEvents()
        {
            // Both search boxes share the same key and text handlers; each call adds the handlers
            // again, so this should run only once per instance.
            this.TextBoxSearch.PreviewKeyDown += this.TextBoxSearch_PreviewKeyDown;
            this.TextBoxSearch.TextChanged += this.TextBoxSearch_TextChanged;
            this.TextBoxSearchV2.PreviewKeyDown += this.TextBoxSearch_PreviewKeyDown;
            this.TextBoxSearchV2.TextChanged += this.TextBoxSearch_TextChanged;
            this.BreadCrumb.SelectionChanged += this.OnBreadCrumbSelectionChanged;
        }

        private async Task CreateAppLinkAsync()
        {
            await this.ToolButtonCreateAppLink(this.ToolButtonGenerateAppLink);
        }

        private async void RunBackgroundWork()
        {
            // If MonthSorting is blank or does not split into exactly 12 entries, the list is left
            // as it was; it is cleared only once a valid order is known.
            if (lcVariables != null)
            {
                if (string.IsNullOrWhiteSpace(this.CurrentTable.MonthSorting) == false)
                {
                    string[] mSorting = this.CurrentTable.MonthSorting.Split(',');
                    if (mSorting.Length == 12)
                    {
                        List<string> mSortList = new List<string>(mSorting);
                        this.lcVariables.Items.Clear();
                        // Models are fetched for DashboardControl.CurrentRecordId, so the list
                        // shows values for whichever record is current at this point.
                        List<VariableModel> mResultValues = this.CurrentTable.GetVariableModels(DashboardControl.CurrentRecordId);
                        List<VariableModel> mSortedValues = new List<VariableModel>();
                        foreach (var c in mSortList)
                        {
                            // Each sort entry takes the first model whose name starts with it; an
                            // entry with no match is skipped, and one model can be added twice if
                            // two entries prefix it.
                            VariableModel mResultValue = mResultValues.FirstOrDefault(p => p.Name.StartsWith(c));
                            if (mResultValue != null)
                            {
                                mSortedValues.Add(mResultValue);
                            }
                        }
                        foreach (var c in mSortedValues)
                        {
                            // Only columns of type Variable are shown; other models in the sorted
                            // list are ignored.
                            if (c.TableColumn.ColumnType == SQLite.ColumnTypeEnum.Variable)
                            {
                                string mText = c.Name;
                                // Checks the single character after the month5 prefix; if it
                                // equals Minus, the prefix and that character are removed from the
                                // label. A name equal to month5 compares an empty string instead.
                                if (IOthers.AreTwoStringsEqual(IOthers.Minus, mText.Substring(IOthers.month5.Length, Math.Min(1, mText.Length - IOthers.month5.Length))))
                                {
                                    mText = mText.Substring(IOthers.month5.Length + 1);
                                }
                                // Models with a blank value add no ValueBox, so the list can hold
                                // fewer than 12 entries.
                                if (string.IsNullOrWhiteSpace(c.Value) == false)
                                {
                                    ValueBox mValueBox = new ValueBox(c.Value, mText);
                                    this.lcVariables.Items.Add(mValueBox);
                                }
                            }
                        }
                    }
                }
            }
        }

        private async void StartDeferredWork()
        {
            // The design file is saved before printing so the preview uses the current design.
            this.PrintDesignControl1?.SaveDesignFile();
            // Margins are passed in left, right, top, bottom order; unlike the save call above,
            // this line expects PrintDesignControl1 to be set.
            bool mExportResult = await IPrint.PrintOrPreview(IPrint.PrintType.PreviewControlV2, this, this.PrintDesignControl1.PrintMargins.Left, this.PrintDesignControl1.PrintMargins.Right, this.PrintDesignControl1.PrintMargins.Top, this.PrintDesignControl1.PrintMargins.Bottom, null);
        }

        private async void FetchParentAsync()
        {
            await this.CopyToClipboard(this.ToolButtonCopyToClipboard);
        }

        private async void RunChainedTasks()
        {
            await this.SendEMail(this.ToolButtonSendEMail);
        }

        private async void FinishTaskWork()
        {
            await this.AttachFile(this.ToolButtonAttachFile);
        }

        private async void StartDelayedWork()
        {
            await this.SendDocumentAsEMail(this.ToolButtonSendDocumentAsEMail);
        }

        private void OpenEMailComposer()
        {
            // Does nothing unless an element named VelrinexEMail exists in this control's name
            // scope and is of that type.
            if (this.FindName(nameof(VelrinexEMail)) is VelrinexEMail velrinexEMail)
            {
                velrinexEMail.LoadEMails();
            }
        }
    }
}
