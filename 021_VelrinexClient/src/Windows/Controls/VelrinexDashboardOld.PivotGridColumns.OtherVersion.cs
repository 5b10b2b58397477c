/*
 * Rebuilds the pivot grid's field set from scratch, based on which toggle buttons are checked, and
 * then loads the data. Fields are added in a fixed order: three date column fields, then product
 * and customer or supplier row fields, then value fields. Two separate if/else chains pick the row
 * fields, one for products and one for partners, and each can add product fields. The static
 * factory methods build every field except the category name field. Every field, including that
 * one, is draggable and allowed in any area, so the user can rearrange the layout. Data is loaded
 * only after all fields exist.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.PivotGrid;
using Velrinex.Client.Common.Utils.DataLayer;
using Velrinex.Client.Windows.ControlsV2.ManagementUI;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.DataLayer.DevexPrinting;
using Velrinex.Client.Windows.DataLayer.Wrappers;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
///     Interaktionslogik für VelrinexDashboard.xaml
/// </summary>
public partial class VelrinexDashboardOld : UserControl, IDisposable
{
    // =========================================================================== Methoden
    #region Methoden

    #region Load-Methoden

    /// <summary>
    ///     Befüllt die <see cref="PivotGridField" />s des <see cref="PivotGridControl" />s und lädt anschließend die
    ///     Daten.
    /// </summary>
    private async Task InitializePivotGridColumnsAsync()
    {
        // Clearing first means each call starts from an empty field set, so repeated calls do not
        // stack fields from a previous toggle selection.
        pivotGridControl1.Fields.Clear();

        #region Date

        // All three date fields bind to the same record date and differ only in GroupInterval, so
        // one date is bucketed into year, quarter and month column levels, in the order they are
        // added.
        PivotGridField yearField = CreateDateField(FieldNames.YearCaption, FieldNames.RecordYearFieldId, FieldGroupInterval.DateYear);

        pivotGridControl1.Fields.Add(yearField);

        PivotGridField quarterField = CreateDateField(FieldNames.QuarterCaption, FieldNames.RecordQuarterFieldId, FieldGroupInterval.DateQuarter);

        pivotGridControl1.Fields.Add(quarterField);

        PivotGridField monthField = CreateDateField(FieldNames.MonthCaption, FieldNames.RecordMonthFieldId, FieldGroupInterval.DateMonth);

        pivotGridControl1.Fields.Add(monthField);

        #endregion

        #region products

        // Product toggles win over product-group toggles through else-if. Product mode gets a
        // 200-wide name column plus category fields. Group mode gets a 500-wide name column and no
        // category fields.
        if (Convert.ToBoolean(tbProducts.IsChecked) || Convert.ToBoolean(tbPurchaseProducts.IsChecked))
        {
            AddProductFields(200.0);
            AddProductCategoryFields();
        }
        else if (Convert.ToBoolean(tbProductGroups.IsChecked) || Convert.ToBoolean(tbPurchaseProductGroups.IsChecked))
        {
            AddProductFields(500.0);
        }

        #endregion

        #region customer / supplier

        // This chain runs independently of the product chain above, and only the first checked
        // toggle among customers, customer groups, suppliers and supplier groups is handled.
        if (Convert.ToBoolean(tbCustomers.IsChecked))
        {
            // Partner group and partner name rows are added only when detailView is null.
            // Otherwise this branch adds just the product and category fields.
            if (detailView == null)
            {
                pivotGridControl1.Fields.Add(CreateRowField(FieldNames.TbCustomerGroupName, FieldNames.CustomerGroupCaption, FieldNames.CustomerGroupFieldId, 200.0));
                // Passing null leaves the field at its default width, because CreateRowField sets
                // Width only when a value is given.
                pivotGridControl1.Fields.Add(CreateRowField(FieldNames.TbCustomerName, FieldNames.CustomerCaption, FieldNames.PartnerFieldId, null));
            }

            AddProductFields(200.0);
            AddProductCategoryFields();
        }
        else if (Convert.ToBoolean(tbCustomerGroups.IsChecked))
        {
            pivotGridControl1.Fields.Add(CreateRowField(FieldNames.TbCustomerGroupName, FieldNames.CustomerGroupCaption, FieldNames.CustomerGroupFieldId, 200.0));

            AddProductFields(200.0);
            AddProductCategoryFields();
        }
        else if (Convert.ToBoolean(tbSuppliers.IsChecked))
        {
            if (detailView == null)
            {
                pivotGridControl1.Fields.Add(CreateRowField(FieldNames.TbSupplierGroupName, FieldNames.SupplierGroupCaption, FieldNames.SupplierGroupFieldId, 200.0));
                pivotGridControl1.Fields.Add(CreateRowField(FieldNames.TbSupplierName, FieldNames.SupplierCaption, FieldNames.PartnerFieldId, null));
            }

            AddProductFields(200.0);
            AddProductCategoryFields();
        }
        else if (Convert.ToBoolean(tbSupplierGroups.IsChecked))
        {
            pivotGridControl1.Fields.Add(CreateRowField(FieldNames.TbSupplierGroupName, FieldNames.SupplierGroupCaption, FieldNames.SupplierGroupFieldId, 200.0));

            AddProductFields(200.0);
            AddProductCategoryFields();
        }

        #endregion

        #region values

        // Total amount is the default measure, and the purchase scope switches it to total
        // quantity.
        string valueFieldName = FieldNames.TotalAmount;

        if (VisibleDataScope == DataScopes.Purchase)
        {
            valueFieldName = FieldNames.TotalQuantity;
        }

        pivotGridControl1.Fields.Add(CreateValueField(valueFieldName, FieldArea.DataArea, FieldNames.ValueCaption, FieldNames.ValueFieldId));
        // The compared field binds to the same source as the value field, but PercentVariation
        // makes each cell show the percentage change from the previous cell instead of the raw
        // sum.
        pivotGridControl1.Fields.Add(CreateComparedField(valueFieldName, FieldArea.DataArea, FieldNames.QuantityCompared, FieldNames.ComparedFieldId));

        // Comparison fields start in the filter area, so they stay out of the data cells until the
        // user drags them in.
        if (ShowComparisonFields)
        {
            pivotGridControl1.Fields.Add(CreateValueField(FieldNames.ComparisonValue, FieldArea.FilterArea, FieldNames.ComparisonValueCaption, FieldNames.ComparisonValueFieldId));
            pivotGridControl1.Fields.Add(CreateComparedField(FieldNames.ComparisonValue, FieldArea.FilterArea, FieldNames.ComparisonComparedCaption, FieldNames.ComparisonComparedFieldId));
        }

        // The quantity field is added in every case.
        pivotGridControl1.Fields.Add(CreateValueField(FieldNames.Quantity, FieldArea.DataArea, FieldNames.QuantityCaption, FieldNames.QuantityFieldId));

        #endregion

        // Awaited last, so the load runs against the finished field set.
        await LoadPivotDataAsync();
    }

    /// <summary>Fügt die Artikelfelder hinzu; die Artikelnummer nur bei angehaltenem Layout.</summary>
    private void AddProductFields(double productNameWidth)
    {
        // The product number row is added only while isLayoutSuspended is true, and it always has
        // a fixed width of 200.
        if (isLayoutSuspended)
        {
            pivotGridControl1.Fields.Add(CreateRowField(FieldNames.ProductNumber, FieldNames.ProductNumberCaption, FieldNames.ProductNumberFieldId, 200.0));
        }

        pivotGridControl1.Fields.Add(CreateRowField(FieldNames.ProductName, FieldNames.ProductCaption, FieldNames.ProductNameFieldId, productNameWidth));
    }

    /// <summary>Fügt die Kategoriefelder und das Statusfeld hinzu.</summary>
    private void AddProductCategoryFields()
    {
        // The category name field starts in the filter area rather than the rows. AllowedAreas.All
        // still lets the user move it.
        PivotGridField tbProductCategoryNameField = new PivotGridField(FieldNames.TbProductCategoryName, FieldArea.FilterArea)
        {
            Caption = FieldNames.ProductCategoryCaption,
            Name = FieldNames.ProductCategoryFieldId,
            AllowDrag = true,
            AllowedAreas = FieldAllowedAreas.All,
        };

        pivotGridControl1.Fields.Add(tbProductCategoryNameField);

        // The category group row reuses the category caption, so two fields can show the same
        // header text.
        pivotGridControl1.Fields.Add(CreateRowField(FieldNames.TbProductCategoryGroupName, FieldNames.ProductCategoryCaption, FieldNames.ProductCategoryGroupFieldId, null));

        pivotGridControl1.Fields.Add(CreateStatusInfoField());
    }

    /// <summary>
    /// Only the caption, name and grouping interval vary between date fields. The bound column and
    /// the column area are fixed.
    /// </summary>
    private static PivotGridField CreateDateField(string caption, string name, FieldGroupInterval groupInterval)
    {
        return new PivotGridField(FieldNames.RecordDate, FieldArea.ColumnArea)
        {
            Caption = caption,
            Name = name,
            GroupInterval = groupInterval,
            AllowDrag = true,
            AllowedAreas = FieldAllowedAreas.All,
        };
    }

    private static PivotGridField CreateRowField(string fieldName, string caption, string name, double? width)
    {
        PivotGridField field = new PivotGridField(fieldName, FieldArea.RowArea)
        {
            Caption = caption,
            Name = name,
            AllowDrag = true,
            AllowedAreas = FieldAllowedAreas.All,
        };

        // A null width keeps the control's default instead of forcing a value, which is how
        // partner names and category groups get their width.
        if (width.HasValue)
        {
            field.Width = width.Value;
        }

        return field;
    }

    private static PivotGridField CreateValueField(string fieldName, FieldArea area, string caption, string name)
    {
        // The area is a parameter, so the same helper creates both data-area value fields and
        // filter-area comparison fields.
        return new PivotGridField(fieldName, area)
        {
            Caption = caption,
            Name = name,
            CellFormat = FieldNames.NumberFormat,
            AllowDrag = true,
            AllowedAreas = FieldAllowedAreas.All,
        };
    }

    private static PivotGridField CreateComparedField(string fieldName, FieldArea area, string caption, string name)
    {
        return new PivotGridField(fieldName, area)
        {
            Caption = caption,
            Name = name,
            CellFormat = FieldNames.PercentFormat,
            SummaryDisplayType = FieldSummaryDisplayType.PercentVariation,
            Visible = true,
            AllowDrag = true,
            AllowedAreas = FieldAllowedAreas.All,
        };
    }

    #endregion

    #endregion
}
