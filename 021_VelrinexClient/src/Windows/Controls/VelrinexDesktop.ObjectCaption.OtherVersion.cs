/*
 * Builds a short text caption for one object identified by an object name and a guid. The name is
 * compared against strings from NameLookup to choose a branch. Each branch requests its own field
 * list, opens a ServerConnectorDataTable over Connector filtered so one field equals the guid, and
 * joins string fields of the first row with the NameLookup.Get(5330) string between them. If no
 * branch matches or no row comes back, an empty string is returned.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;
/// <summary>
/// Interaktionslogik für VelrinexDesktop.xaml
/// </summary>
public partial class VelrinexDesktop : UserControl, ISpinningWheelContainer
    {
        /// <summary>
        /// Only the first returned row is used, and the string comparisons on objectName are
        /// ordinal and case-sensitive, because == on strings is used.
        /// </summary>
        private async Task<string> GetObjectCaptionAsync(string objectName, Guid guid)
        {
            // Both objects are created fresh per call and are filled by at most one branch, so
            // field lists and comparisons never carry over between calls.
            var fieldNames = new cFieldNames();
            var filter = new cFilter();

            if (objectName == NameLookup.Get(97620))
            {
                fieldNames.Add(NameLookup.Get(77202));
                fieldNames.Add(NameLookup.Get(176398));
                fieldNames.Add(NameLookup.Get(77228));
                fieldNames.Add(NameLookup.Get(204442));
                // The table must be built only after fieldNames is complete, since the field list
                // is passed in at construction.
                var addressTable = new ServerConnectorDataTable(Connector, objectName, fieldNames);
                // The match is on the field from NameLookup.Get(17076), which is not itself in the
                // requested field list.
                filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17076), eFieldComparison.Equal, guid));
                // Table is read only after Open completes, so the await must stay before the row
                // check.
                await addressTable.Open(filter, null);
                // With zero rows the code falls through to the final empty-string return.
                if (addressTable.Table.Rows.Count > 0)
                {
                    var row = addressTable.Table.Rows[0];
                    // If the first name field is non-empty it wins and is paired with its
                    // companion field. Otherwise the fallback pair is used. Field must not
                    // return null here, or Length throws.
                    if (row.Field<string>(NameLookup.Get(77202)).Length > 0)
                    {
                        // For example, first field "A" and companion "B" give "A" followed by the
                        // separator string and then "B".
                        return row.Field<string>(NameLookup.Get(77202)) + NameLookup.Get(5330) + row.Field<string>(NameLookup.Get(204442));
                    }
                    return row.Field<string>(NameLookup.Get(176398)) + NameLookup.Get(5330) + row.Field<string>(NameLookup.Get(77228));
                }
            }
            else if (objectName == NameLookup.Get(204412))
            {
                fieldNames.Add(NameLookup.Get(176398));
                fieldNames.Add(NameLookup.Get(77228));
                fieldNames.Add(NameLookup.Get(204442));
                var personTable = new ServerConnectorDataTable(Connector, objectName, fieldNames);
                filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17076), eFieldComparison.Equal, guid));
                await personTable.Open(filter, null);
                if (personTable.Table.Rows.Count > 0)
                {
                    var row = personTable.Table.Rows[0];
                    // C# string concatenation treats a null operand as empty, so a missing value
                    // leaves two separators side by side rather than throwing.
                    return row.Field<string>(NameLookup.Get(176398)) + NameLookup.Get(5330) + row.Field<string>(NameLookup.Get(77228)) + NameLookup.Get(5330) + row.Field<string>(NameLookup.Get(204442));
                }
            }
            else if (objectName == NameLookup.Get(199140))
            {
                fieldNames.Add(NameLookup.Get(176398));
                fieldNames.Add(NameLookup.Get(77228));
                var contactTable = new ServerConnectorDataTable(Connector, objectName, fieldNames);
                filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17076), eFieldComparison.Equal, guid));
                await contactTable.Open(filter, null);
                if (contactTable.Table.Rows.Count > 0)
                {
                    var row = contactTable.Table.Rows[0];
                    return row.Field<string>(NameLookup.Get(176398)) + NameLookup.Get(5330) + row.Field<string>(NameLookup.Get(77228));
                }
            }
            else if (objectName == NameLookup.Get(80350) || objectName == NameLookup.Get(81258) || objectName == NameLookup.Get(81228))
            {
                fieldNames.Add(NameLookup.Get(77248));
                fieldNames.Add(NameLookup.Get(204464));
                fieldNames.Add(NameLookup.Get(204502));
                fieldNames.Add(NameLookup.Get(204538));
                var companyTable = new ServerConnectorDataTable(Connector, objectName, fieldNames);
                filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17076), eFieldComparison.Equal, guid));
                await companyTable.Open(filter, null);
                if (companyTable.Table.Rows.Count > 0)
                {
                    var row = companyTable.Table.Rows[0];
                    // The same non-empty test as the earlier branch decides between the two pairs,
                    // and a null value here throws as well.
                    if (row.Field<string>(NameLookup.Get(77248)).Length > 0)
                    {
                        return row.Field<string>(NameLookup.Get(77248)) + NameLookup.Get(5330) + row.Field<string>(NameLookup.Get(204538));
                    }
                    return row.Field<string>(NameLookup.Get(204464)) + NameLookup.Get(5330) + row.Field<string>(NameLookup.Get(204502));
                }
            }
            else if (objectName == NameLookup.Get(80064))
            {
                fieldNames.Add(NameLookup.Get(6404));
                var namedTable = new ServerConnectorDataTable(Connector, objectName, fieldNames);
                filter.Comparisons.Add(new cFilterComparison(NameLookup.Get(17076), eFieldComparison.Equal, guid));
                await namedTable.Open(filter, null);
                if (namedTable.Table.Rows.Count > 0)
                {
                    // The single field is returned as is, and Field<string> yields null for a
                    // DBNull value, so this path can return null instead of an empty string.
                    return namedTable.Table.Rows[0].Field<string>(NameLookup.Get(6404));
                }
            }

            // Reached for an unrecognised object name or an empty result from any branch.
            return string.Empty;
        }
    }
