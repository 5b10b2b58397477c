using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Controls;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Windows.Controls.Version_2.PivotGrid.SettingsBar.ViewModels;

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    public partial class PivotGrid : UserControl
    {
        /// <summary>
        /// The pivot control's layout as text (a design's Layout): reading saves the current layout,
        /// setting a non-empty text restores it.
        /// </summary>
        public string DesignLayout
        {
            get
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    this.PivotGridControl.SaveLayoutToStream(stream);
                    return Encoding.UTF8.GetString(stream.ToArray());
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(value)))
                {
                    this.PivotGridControl.RestoreLayoutFromStream(stream);
                }
            }
        }

        /// <summary>
        /// Opens the settings panel on the field (a field value's button): the summary extension
        /// settings take the field's name, caption and expression.
        /// </summary>
        public void OpenFieldSettings(PivotGridField field)
        {
            SummaryExtensionViewModel settings = this.PivotGridSettingsBar.SummaryExtensionViewModel;
            settings.FieldName = field.FieldName;
            settings.Caption = field.Caption;
            settings.Expression = field.UnboundExpression;
            this.SettingsVisible = true;
        }

        /// <summary>
        /// Sets the elements up for a new report view model: the pivot table shows (not the chart)
        /// with the settings closed, and no field list or format conditions of the previous report
        /// remain.
        /// </summary>
        private void SetupUiElements()
        {
            this.fieldItems = new List<ColumnDefinition2>();
            this.formatConditions = null;
            this.IsChartVisible = false;
            this.SettingsVisible = false;
        }
    }
}
