/*
 * Builds the pivot grid's field layout when a data table arrives. If a design setting is already
 * held, no fields are built. If one is fetched from the settings bar for this program, only its
 * map name is taken. If there is none, a default layout is generated from GetFields: date fields
 * become three column fields grouped by year, quarter and month, numeric fields become data
 * fields, and the rest fill the row area up to a limit before spilling into the filter area. The
 * isUpdating flag gates the whole method, so a later call does work only if the flag has been
 * cleared again.
 */
#nullable disable warnings

namespace Velrinex.Client.Windows.Controls.PivotGrid
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.PivotGrid;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Windows.Basics;
    using Velrinex.Client.Windows.Controls.Classes;
    using Velrinex.Client.Windows.Controls.PivotGrid.SettingsBar;
    using Velrinex.Database;
    using Velrinex.Forms;
    using Velrinex.Types;
    using DescriptorPropertiesHelper = PivotGrid.DescriptorPropertiesHelper;
    using PivotGridControl = DevExpress.Xpf.PivotGrid.PivotGridControl;
    using PivotGridField = DevExpress.Xpf.PivotGrid.PivotGridField;
    using s = Common.IO.StringFile;

    /// <summary>
    /// Interaktionslogik für PivotGrid.xaml
    /// </summary>
    public partial class PivotGrid : IReportUIGrid
    {
        /// <summary>
        /// Runs as async void, so callers cannot await it, and the layout may be finished only
        /// after the call returns. The table itself is only checked for null; the field list comes
        /// from GetFields.
        /// </summary>
        private async void CreatePivotGrid(ServerConnectorDataTable dataTable)
        {
            if (dataTable != null)
            {
                // Once an earlier call has set the flag at the end of this method, every later
                // call returns here without clearing or rebuilding fields.
                if (this.isUpdating)
                {
                    return;
                }

                // Existing fields are removed first, so when a design setting is held or found,
                // this method leaves the grid without fields.
                ClearFields();
                if (CurrentDesignSetting == null)
                {
                    // Only reached when no design setting is held yet; the result is stored, so
                    // later calls skip this lookup.
                    CurrentDesignSetting = await customGemsSettingsBar.GetCurrentDesignSetting(getProgramId());
                    if (CurrentDesignSetting != null)
                    {
                        MapName = CurrentDesignSetting?.GemsName;
                    }
                    else
                    {
                        // Counts only fields that fall through to the row/filter branch; date and
                        // numeric fields do not advance it.
                        int i = 0;
                        foreach (KeyValuePair<string, cField> cField in GetFields())
                        {
                            // Each caption is a looked-up prefix plus the trimmed field key; the
                            // date branch adds a further looked-up suffix for each grouping.
                            string caption = NameLookup.GetString(212756) + cField.Key.Trim();

                            // One date column yields three fields bound to the same key, all in
                            // the column area, differing only in group interval, caption and
                            // display folder.
                            if (cField.Value.Type == eFieldType.Date)
                            {
                                Fields.Add(new PivotGridField(cField.Key, FieldArea.ColumnArea)
                                {
                                    Caption = caption + NameLookup.GetString(212766),
                                    DisplayFolder = NameLookup.GetString(212780),
                                    GroupInterval = FieldGroupInterval.DateYear,
                                    AllowExpand = true,
                                    Visible = true,
                                    AllowFilter = true,
                                    AllowSort = true
                                });
                                Fields.Add(new PivotGridField(cField.Key, FieldArea.ColumnArea)
                                {
                                    Caption = caption + NameLookup.GetString(212792),
                                    DisplayFolder = NameLookup.GetString(212812),
                                    GroupInterval = FieldGroupInterval.DateQuarter,
                                    AllowExpand = true,
                                    Visible = true,
                                    AllowFilter = true,
                                    AllowSort = true
                                });
                                Fields.Add(new PivotGridField(cField.Key, FieldArea.ColumnArea)
                                {
                                    Caption = caption + NameLookup.GetString(212830),
                                    DisplayFolder = NameLookup.GetString(212846),
                                    GroupInterval = FieldGroupInterval.DateMonth,
                                    AllowExpand = true,
                                    Visible = true,
                                    AllowFilter = true,
                                    AllowSort = true
                                });
                                continue;
                            }

                            // Money, integer and decimal fields all go to the data area with one
                            // shared cell format and keep their own display folder.
                            if (cField.Value.Type == eFieldType.Money
                                || cField.Value.Type == eFieldType.Integer
                                || cField.Value.Type == eFieldType.Decimal)
                            {
                                PivotGridField pivotField = new PivotGridField()
                                {
                                    FieldName = cField.Key,
                                    Area = FieldArea.DataArea,
                                    Caption = caption,
                                    DisplayFolder = cField.Value.DisplayFolder,
                                    CellFormat = NameLookup.GetString(212860),
                                    AllowExpand = true,
                                    Visible = true,
                                    AllowFilter = true,
                                    AllowSort = true
                                };
                                Fields.Add(pivotField);
                                continue;
                            }

                            i++;
                            var area = FieldArea.RowArea;
                            // With initializationStage 2 and remaining fields A, B, C in order, i
                            // becomes 1, 2, 3, so A and B land in the row area and C in the filter
                            // area; a stage of 0 or less sends all of them to the filter area.
                            if (i > initializationStage)
                            {
                                area = FieldArea.FilterArea;
                            }

                            Fields.Add(new PivotGridField()
                            {
                                FieldName = cField.Key,
                                Area = area,
                                Caption = caption.Trim(),
                                DisplayFolder = cField.Value.DisplayFolder,
                                AllowExpand = true,
                                Visible = true,
                                AllowFilter = true,
                                AllowSort = true
                            });
                        }

                        // Settings are applied only after all default fields are added, and then
                        // the pivot is refreshed to show them; neither runs when a design setting
                        // was found.
                        ApplyFieldSettings();
                        RefreshPivot();
                    }
                }

                // Set whenever a non-null table passes the guard, whether a design setting was
                // held, fetched or replaced by default fields.
                this.isUpdating = true;
            }
        }
    }
}
