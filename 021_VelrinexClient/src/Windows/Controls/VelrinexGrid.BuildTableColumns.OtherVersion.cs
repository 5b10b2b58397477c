/*
 * Reorders the rows of a query result so that rows matching the grid's filter text come first,
 * grouped by the grid column they matched on and by how closely they matched. For each grid column
 * it builds four empty tables with the result's schema, one each for exact, prefix, term and
 * pattern matches, plus one shared table for unmatched rows. Each row is tested against the
 * searchable fields in order and is copied into the bucket of the first field that matches. If any
 * row matched, the result table is cleared and refilled in grid column order, with unmatched rows
 * last; otherwise it is left untouched.
 */
#pragma warning disable CS0472, CS0618, CS1591, CS1998 // The given expression is always of the provided ('int') type; obsolete; unknown file, member, or type; missing XML comment site, async method with no await

namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Controls;
    using DevExpress.Xpf.Grid;
    using Velrinex.Client.Windows.DataLayer;
    using Velrinex.Client.Common.DataLayer;
    using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Windows.Controls.Classes;
    using Velrinex.Client.Windows.Controls.DefaultControls;
    using Velrinex.Database;
    using Velrinex.Types;
    using Velrinex.Forms;

    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
        private void BuildTableColumns(IDataTable tblQueryResults)
        {
            // FilterText feeds only the regex term extraction, while OriginalFiltertext drives the
            // numeric, exact and prefix tests further down.
            string strFilterText = this.FilterText;
            SortedList<string, IDataTable> lstExactMatches = new SortedList<string, IDataTable>();
            SortedList<string, IDataTable> lstPrefixMatches = new SortedList<string, IDataTable>();
            SortedList<string, IDataTable> lstTermMatches = new SortedList<string, IDataTable>();
            SortedList<string, IDataTable> lstPatternMatches = new SortedList<string, IDataTable>();
            IDataTable tblOtherRows = new DataTableDesktop(tblQueryResults.TableName);
            List<string> lstSearchFields = new List<string>();
            foreach (GridColumn column in this.Columns)
            {
                // Buckets are keyed by FieldName, so two grid columns sharing a FieldName make
                // SortedList.Add throw an ArgumentException.
                lstExactMatches.Add(column.FieldName, new DataTableDesktop(tblQueryResults.TableName));
                lstPrefixMatches.Add(column.FieldName, new DataTableDesktop(tblQueryResults.TableName));
                lstTermMatches.Add(column.FieldName, new DataTableDesktop(tblQueryResults.TableName));
                lstPatternMatches.Add(column.FieldName, new DataTableDesktop(tblQueryResults.TableName));
            }

            // Every bucket gets the full schema of the result table, so ImportRow can later copy
            // any row into any bucket.
            foreach (IDataColumn col in tblQueryResults.Columns)
            {
                foreach (IDataTable tbl in lstExactMatches.Values)
                {
                    tbl.Columns.Add(new DataColumnDesktop(col.ColumnName, col.DataType));
                }

                foreach (IDataTable tbl in lstPrefixMatches.Values)
                {
                    tbl.Columns.Add(new DataColumnDesktop(col.ColumnName, col.DataType));
                }

                foreach (IDataTable tbl in lstTermMatches.Values)
                {
                    tbl.Columns.Add(new DataColumnDesktop(col.ColumnName, col.DataType));
                }

                foreach (IDataTable tbl in lstPatternMatches.Values)
                {
                    tbl.Columns.Add(new DataColumnDesktop(col.ColumnName, col.DataType));
                }

                // Columns are added to all buckets before the field lookup, so a column without
                // field metadata still keeps its data in the reordered output.
                tblOtherRows.Columns.Add(new DataColumnDesktop(col.ColumnName, col.DataType));

                // A null field here means the column is carried along but never searched.
                cField field = this.Connection.Fields[col.ColumnName];
                if (field == null)
                {
                    continue;
                }

                eFieldType ft = field.Type;
                // Only text, memo and the three numeric field types become searchable; other types
                // never decide a row's position.
                if (ft == eFieldType.Text || ft == eFieldType.Memo || ft == eFieldType.Double
                    || ft == eFieldType.Integer || ft == eFieldType.Long)
                {
                    lstSearchFields.Add(col.ColumnName);
                }
            }

            // The same pattern is used twice: once to split the filter text into terms, and later
            // to scan each text cell for those terms.
            Regex r = new Regex("(?>([a-zA-Z0-9 .-]+[=]*[@]*[a-zA-Z)(*-+/<>_ ]*[a-zA-Z0-9|.'_ ])*)[)]{0,8}[?].([a-zA-Z0-9:]*[ +-])*[ ]");

            List<string> lstFilterTerms = new List<string>();
            foreach (Match m in r.Matches(strFilterText))
            {
                if (m.Value.Length <= 0)
                {
                    continue;
                }

                string strTerm = m.Value;
                if (strTerm.Substring(0, 1) == "")
                {
                    strTerm = strTerm.Substring(1, strTerm.Length - 1);
                }

                if (strTerm.Length > 0 && strTerm.Substring(strTerm.Length - 1, 1) == "")
                {
                    strTerm = strTerm.Substring(0, strTerm.Length - 1);
                }

                // Terms that survive the empty-match skip are kept in the order the regex found
                // them, and that order decides which term is tested first against a cell.
                lstFilterTerms.Add(strTerm);
            }

            double value = 0d;
            bool bFilterIsNumber = false;
            double parsedValue;
            // When OriginalFiltertext does not parse as a double, numeric fields can never match,
            // because the exact test below also needs bFilterIsNumber.
            if (double.TryParse(OriginalFiltertext, out parsedValue))
            {
                value = parsedValue;
                bFilterIsNumber = true;
            }

            foreach (IDataRow row in tblQueryResults.Rows)
            {
                // The value 5 means no match; 1 to 4 rank exact, prefix, term and pattern matches
                // from best to worst.
                int matchType = 5;
                string strMatchField = string.Empty;
                foreach (string strField in lstSearchFields)
                {
                    // Searchable fields for which ContainsFieldName is false are skipped for every
                    // row.
                    if (!this.ContainsFieldName(strField))
                    {
                        continue;
                    }

                    bool bNumeric = false;
                    bool bHasNumber = false;
                    long rowNumber = 0;
                    // The indexer is not null-checked here because only fields with non-null
                    // metadata were added to lstSearchFields.
                    eFieldType ft = this.Connection.Fields[strField].Type;
                    if (ft == eFieldType.Integer || ft == eFieldType.Long || ft == eFieldType.Double)
                    {
                        bNumeric = true;
                        if (row[strField] != null && row[strField] != DBNull.Value)
                        {
                            // Convert.ToInt64 rounds, so a cell of 3.6 is compared as 4. Numeric
                            // fields can only produce exact matches; prefix, term and pattern
                            // tests apply to text fields only.
                            rowNumber = Convert.ToInt64(row[strField]);
                            bHasNumber = true;
                        }
                    }

                    // The double filter is compared with the rounded long cell, so a filter of 4
                    // or 4.0 matches a cell of 4, while a filter of 3.5 never matches any cell.
                    if (bNumeric && bHasNumber && bFilterIsNumber && value == rowNumber)
                    {
                        strMatchField = strField;
                        matchType = 1;
                    }
                    else if (!bNumeric)
                    {
                        // Text tests run from best to worst, and each row stops at the first one
                        // that succeeds.
                        string strCell = Convert.ToString(row[strField]);
                        string strTrimmed = strCell.Trim();
                        // Exact match ignores case and surrounding spaces, so a cell "  Smith "
                        // matches the filter "smith".
                        if (string.Compare(strTrimmed, OriginalFiltertext, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            strMatchField = strField;
                            matchType = 1;
                        }
                        else if (strTrimmed.Length >= OriginalFiltertext.Length
                                 && string.Compare(strTrimmed.Substring(0, OriginalFiltertext.Length), OriginalFiltertext, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            strMatchField = strField;
                            matchType = 2;
                        }
                        else
                        {
                            foreach (string strTerm in lstFilterTerms)
                            {
                                // This term test uses the untrimmed cell, so the whole cell,
                                // spaces included, must equal the term.
                                if (string.Compare(strCell, strTerm, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    strMatchField = strField;
                                    matchType = 3;
                                    break;
                                }

                                // Each regex match found inside the cell must equal the term
                                // exactly (case-sensitive) for the row to count as a pattern
                                // match.
                                if (r.Matches(strCell).Cast<Match>().Any(match => match.Value == strTerm))
                                {
                                    strMatchField = strField;
                                    matchType = 4;
                                    break;
                                }
                            }
                        }
                    }

                    // The first field that yields any match decides the row's bucket, even if a
                    // later field would have matched better.
                    if (matchType != 5)
                    {
                        break;
                    }
                }

                switch (matchType)
                {
                    case 1:
                        // strMatchField is the field that produced the match, so the row lands in
                        // that column's bucket.
                        lstExactMatches[strMatchField].ImportRow(row);
                        break;
                    case 2:
                        lstPrefixMatches[strMatchField].ImportRow(row);
                        break;
                    case 3:
                        lstTermMatches[strMatchField].ImportRow(row);
                        break;
                    case 4:
                        lstPatternMatches[strMatchField].ImportRow(row);
                        break;
                    case 5:
                        tblOtherRows.ImportRow(row);
                        break;
                }
            }

            // The counts are equal only when no row matched, in which case the original row order
            // is kept.
            if (tblOtherRows.Rows.Count != tblQueryResults.Rows.Count)
            {
                tblQueryResults.Clear();
                // Output order follows this.Columns, not the sorted key order of the lists, with
                // each column's four match kinds merged best first.
                foreach (GridColumn column in this.Columns)
                {
                    tblQueryResults.Merge(lstExactMatches[column.FieldName]);
                    tblQueryResults.Merge(lstPrefixMatches[column.FieldName]);
                    tblQueryResults.Merge(lstTermMatches[column.FieldName]);
                    tblQueryResults.Merge(lstPatternMatches[column.FieldName]);
                }

                // Unmatched rows are appended after every column's matched rows.
                tblQueryResults.Merge(tblOtherRows);
            }
        }
    }
}
