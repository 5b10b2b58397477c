/*
 * Backs a pivot dashboard control. It keeps eight toggle buttons exclusive, tints profit cells by
 * sign, maps the checked toggle to a layout file name, and reads the pivot grid's current layout
 * back as text.
 */
using DevExpress.Xpf.PivotGrid;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDashboardOld: UserControl
    {

        #region ToggleBtns

        /// <summary>
        /// A null sender unchecks all eight toggles, because no toggle field equals null.
        /// </summary>
        private void UncheckAllExcept(System.Windows.Controls.Primitives.ToggleButton? sender)
        {
            if (sender != tbProducts) tbProducts.IsChecked = false;
            if (sender != tbProductGroups) tbProductGroups.IsChecked = false;
            if (sender != tbCustomers) tbCustomers.IsChecked = false;
            if (sender != tbCustomerGroups) tbCustomerGroups.IsChecked = false;
            if (sender != tbPurchaseProducts) tbPurchaseProducts.IsChecked = false;
            if (sender != tbPurchaseProductGroups) tbPurchaseProductGroups.IsChecked = false;
            if (sender != tbSuppliers) tbSuppliers.IsChecked = false;
            if (sender != tbSupplierGroups) tbSupplierGroups.IsChecked = false;
        }

        #endregion //ToggleBtns

        private void ColorCellByValue(object sender, PivotCustomCellAppearanceEventArgs e)
        {
            // Checking for decimal first keeps the cast below from throwing; other fields and
            // non-decimal values keep their default background.
            if (e.Value is decimal && (e.DataField.FieldName == "Gewinn" || e.DataField.FieldName == "Field2"))
            {
                // The comparison is strict, so a value of exactly 0 gets the same red tint as a
                // loss, and 0.01 gets the green one.
                e.Background = (decimal)e.Value > 0
                                   ? new System.Windows.Media.SolidColorBrush(
                                       System.Windows.Media.Color.FromArgb(255, 229, 255, 204))
                                   : new System.Windows.Media.SolidColorBrush(
                                       System.Windows.Media.Color.FromArgb(255, 255, 229, 229));
            }
        }

        private string GetActiveObjectType()
        {
            // Toggles are tested in this order and the first checked one wins. Purchase toggles
            // reuse the product file names, and no checked toggle gives an empty string.
            if (tbProducts.IsChecked == true) return "pivot_Products.xml";
            else if (tbProductGroups.IsChecked == true) return "pivot_ProductGroups.xml";
            else if (tbPurchaseProducts.IsChecked == true) return "pivot_Products.xml";
            else if (tbPurchaseProductGroups.IsChecked == true) return "pivot_ProductGroups.xml";
            else if (tbCustomers.IsChecked == true) return "pivot_Customers.xml";
            else if (tbCustomerGroups.IsChecked == true) return "pivot_CustomerGroups.xml";
            else if (tbSuppliers.IsChecked == true) return "pivot_Suppliers.xml";
            else if (tbSupplierGroups.IsChecked == true) return "pivot_SupplierGroups.xml";
            else return string.Empty;
        }

        private string GetSavedPivotState()
        {
            MemoryStream ms = new MemoryStream();
            pivotGridControl1.SaveLayoutToStream(ms);
            // Saving leaves the stream position at its end, so without rewinding, ReadToEnd would
            // return nothing.
            ms.Seek(0, SeekOrigin.Begin);
            return new StreamReader(ms).ReadToEnd();
        }
    }
}
