using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Logging;
using Velrinex.Client.Common.Logging.Utils;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.DataLayer;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        /// <summary>
        /// Raises the before-select event for the bound field, then opens the record selection
        /// unless a handler cancelled it. Any exception is logged, not rethrown.
        /// </summary>
        private async Task VelrinexMappedCheckbox_PreviewMouseDown(InputEventArgs e)
        {
            try
            {
                this.filterChanged = false;
                UpdateState(true);

                VelrinexDesktop mounixoDesktop;
                if (detailView != null)
                {
                    string fieldName = FieldNameBox.Text;
                    // Only the part before the first dot names the record field, so
                    // "Customer.Name" looks up "Customer". A leading dot (index 0) keeps the whole
                    // text.
                    int dotIndex = fieldName.IndexOf('.');
                    if (dotIndex > 0)
                    {
                        fieldName = fieldName.Substring(0, dotIndex);
                    }

                    var beforeSelect = new VelrinexDetailViewEx.EventBeforeSelectRecord(detailView, detailView.Record, detailView.Record.Fields[fieldName], string.Empty);
                    // An event already handled upstream skips the before-select event, and the
                    // early return below still stops the selection.
                    if (!e.Handled)
                    {
                        await this.Host.EventManager.RaiseBeforeSelectRecordAsync(this, beforeSelect, "[unreadable]");
                        e.Handled = beforeSelect.Cancel;
                    }

                    mounixoDesktop = detailView.Desktop;
                }
                else
                {
                    mounixoDesktop = Window.GetWindow(this) as VelrinexDesktop;
                }

                if (e.Handled)
                {
                    return;
                }

                string name;
                // The typed text is sent when nothing is displayed yet or it differs from the
                // pending filter; otherwise an empty filter is sent.
                if (string.IsNullOrEmpty(DisplayedText) || FiltertextBox.Text != (PendingFilterText ?? string.Empty))
                {
                    name = FiltertextBox.Text;
                }
                else
                {
                    name = string.Empty;
                }

                // Without a desktop, nothing is opened.
                if (mounixoDesktop != null)
                {
                    await mounixoDesktop.OnSelectionBoxItemClickAsync(this, TableName, null, name, AllowEdit);
                }
            }
            catch (Exception exx)
            {
                this.Log(exx, null, true, LogLevel.Error, "[unreadable]");
            }
        }
    }
}
