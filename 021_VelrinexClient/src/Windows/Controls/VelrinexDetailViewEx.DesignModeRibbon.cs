/*
 * Lets the design-mode ribbon change the caption of the current control field by asking the user
 * for text and keeping the answer per user. The field's '.'-separated value gives a first part and
 * the rest. Those two, resolved through the awaited Ledger call and the substring arithmetic, plus
 * the session user's Guid, become three equality filters on one server table. A null or blank
 * answer only offers, after a Yes, an action on the first matching row. Any other answer fills the
 * matching row, or a fresh one's key columns, with the entered text.
 */
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx
    {
        public partial class DesignModeRibbon : DependencyObject
        {
            private async Task EditFieldCaptionAsync()
            {
                // A null result, such as a current element that is not a VelrinexControlField,
                // ends the method at the next check without any prompt.
                VelrinexControlField controlField = ContentReader.Invoke(this, ContentReader.Instance) as VelrinexControlField;
                // Returns quietly when there is no field or when splitting its value on '.' yields
                // no parts, so the dialog never opens for such fields.
                if (controlField == null || InstanceHolder632.Invoke(SharedInstanceHolder77.Invoke(controlField, SharedInstanceHolder77.Instance08), '.', StringSplitOptions.None, InstanceHolder632.Instance).Length == 0)
                {
                    return;
                }

                // Pre-fills the dialog with the Instance03 value only when it is non-null and
                // passes the empty-string test. Otherwise it falls back to the Slot213 value,
                // which is the same value the key parts are cut from below.
                string currentText = InstanceHolder637.Invoke(controlField, InstanceHolder637.Instance03) != null
                    && StringOps.Invoke(SharedInstanceHolder77.Invoke(InstanceHolder637.Invoke(controlField, InstanceHolder637.Instance03), SharedInstanceHolder77.Instance01), string.Empty, StringOps.Fallback)
                    ? InstanceHolder637.Invoke(controlField, InstanceHolder637.Instance03)
                    : SingletonHolder563.Invoke(controlField, SingletonHolder563.Slot213);

                // The dialog's title and prompt texts come from NameLookup, and the prompt is
                // composed with currentText so the user sees what is being replaced.
                WindowTextInput dialog = new WindowTextInput(
                    NameLookup.Invoke(236026, NameLookup.SharedInstance1),
                    InstanceHolder785.Invoke(NameLookup.Invoke(236056, NameLookup.SharedInstance1), currentText, NameLookup.Invoke(16660, NameLookup.SharedInstance1), InstanceHolder785.Instance01),
                    null,
                    Visibility.Collapsed,
                    null,
                    false);
                CanvasSetter.Invoke(dialog, 1000d, CanvasSetter.Instance);
                InstanceHolder543.Invoke(dialog, Mosaic.Invoke(Mosaic.Primary), InstanceHolder543.Slot03);
                SingletonHolder482.Invoke(dialog, SingletonHolder482.Instance4);

                // The entered text is read back only after the dialog calls above have run, so
                // everything below works on the user's answer.
                string lookupKey = InstanceHolder024.Invoke(dialog, InstanceHolder024.Instance10);
                // The first '.'-separated part becomes lookupName. Everything after it is taken
                // separately below as lookupCode.
                string[] parts = InstanceHolder632.Invoke(SingletonHolder563.Invoke(controlField, SingletonHolder563.Slot213), '.', StringSplitOptions.None, InstanceHolder632.Instance);
                string lookupName = parts[0];
                // Throws rather than continuing with a field value that fails this check, so no
                // server query is made for it.
                if (!InstanceHolder232.Invoke(SingletonHolder563.Invoke(controlField, SingletonHolder563.Slot213), NameLookup.Invoke(5342, NameLookup.SharedInstance1), InstanceHolder232.Instance02))
                {
                    throw new Exception(NameLookup.Invoke(236130, NameLookup.SharedInstance1));
                }

                // Awaited because the value resolved for lookupName is needed as the first filter
                // key.
                string lookupValue = await Ledger.Invoke(
                    SingletonHolder56.Invoke(this, SingletonHolder56.Instance17),
                    SingletonHolder563.Invoke(TemplateResolver.Invoke(this, TemplateResolver.Slot05), SingletonHolder563.Slot220),
                    lookupName,
                    Ledger.Primary);
                // Start is lookupName's count plus one, and length is the whole value's count
                // minus lookupName's count minus one. For counts of 6 and 15, start is 7 and
                // length 8, which skips the first part and the single character after it.
                string lookupCode = SingletonHolder124.Invoke(
                    SingletonHolder563.Invoke(controlField, SingletonHolder563.Slot213),
                    RowCountReader.Invoke(lookupName, RowCountReader.Instance) + 1,
                    RowCountReader.Invoke(SingletonHolder563.Invoke(controlField, SingletonHolder563.Slot213), RowCountReader.Instance) - RowCountReader.Invoke(lookupName, RowCountReader.Instance) - 1,
                    SingletonHolder124.Instance1);
                Guid userGuid = InstanceHolder093.Invoke(
                    InstanceHolder142.Invoke(
                        InstanceHolder282.Invoke(
                            SessionAccessor.Invoke(SingletonHolder56.Invoke(this, SingletonHolder56.Instance17), SessionAccessor.Instance),
                            InstanceHolder282.Instance09),
                        InstanceHolder142.Instance),
                    InstanceHolder093.Slot05);
                string lookupText = userGuid.ToString();

                ServerConnectorDataTable dataTable;
                // A null or blank answer takes this branch. It never assigns the new text, and it
                // only offers to act on an existing row.
                if (lookupKey == null || StringOps.Invoke(SharedInstanceHolder77.Invoke(lookupKey, SharedInstanceHolder77.Instance01), string.Empty, StringOps.Default))
                {
                    dataTable = new ServerConnectorDataTable(SingletonHolder56.Invoke(this, SingletonHolder56.Instance17), NameLookup.Invoke(236180, NameLookup.SharedInstance1), (cFieldNames)null);
                    cFilter filter = new cFilter();
                    // The same three equality comparisons are built in both branches, so both
                    // address the identical record for this field and user.
                    StateHolder62.Invoke(filter, StateHolder62.Holder62Slot01).Add(new cFilterComparison(NameLookup.Invoke(9200, NameLookup.SharedInstance1), eFieldComparison.Equal, lookupValue));
                    StateHolder62.Invoke(filter, StateHolder62.Holder62Slot01).Add(new cFilterComparison(NameLookup.Invoke(19408, NameLookup.SharedInstance1), eFieldComparison.Equal, lookupCode));
                    StateHolder62.Invoke(filter, StateHolder62.Holder62Slot01).Add(new cFilterComparison(NameLookup.Invoke(230960, NameLookup.SharedInstance1), eFieldComparison.Equal, lookupText));
                    // The filtered load must finish before the row count below is read.
                    await SingletonHolder425.Invoke(dataTable, filter, null, SingletonHolder425.SharedInstance1);

                    if (((ICollection<IDataRow>)Waypoint.Invoke(StateHolder17.Invoke(dataTable, StateHolder17.Holder17Slot02), Waypoint.Fallback)).Count > 0)
                    {
                        // Only Yes proceeds. No and Cancel leave the matching row untouched.
                        if (SharedInstanceHolder15.Invoke(InstanceHolder184.Invoke(InstanceHolder184.Instance02), MessageBoxButton.YesNoCancel, MessageBoxImage.Question, null, true, SharedInstanceHolder15.Instance) == MessageBoxResult.Yes)
                        {
                            // Acts on the row at index 0, that is, the first row the filtered load
                            // returned.
                            await StaticSelfHolder01.Invoke(
                                dataTable,
                                DialogHandler.Invoke(
                                    SingletonHolder654.Invoke(
                                        StringSlicer.Invoke(Waypoint.Invoke(dataTable, Waypoint.Default), 0, StringSlicer.Instance),
                                        NameLookup.Invoke(17076, NameLookup.SharedInstance1),
                                        SingletonHolder654.Instance3),
                                    DialogHandler.Slot01),
                                StaticSelfHolder01.Instance02);
                        }
                    }
                }
                else
                {
                    dataTable = new ServerConnectorDataTable(SingletonHolder56.Invoke(this, SingletonHolder56.Instance17), NameLookup.Invoke(236180, NameLookup.SharedInstance1), (cFieldNames)null);
                    cFilter filter = new cFilter();
                    // Filter and load mirror the blank-answer branch, so the count below decides
                    // between reusing a row and filling a fresh one.
                    StateHolder62.Invoke(filter, StateHolder62.Holder62Slot01).Add(new cFilterComparison(NameLookup.Invoke(9200, NameLookup.SharedInstance1), eFieldComparison.Equal, lookupValue));
                    StateHolder62.Invoke(filter, StateHolder62.Holder62Slot01).Add(new cFilterComparison(NameLookup.Invoke(19408, NameLookup.SharedInstance1), eFieldComparison.Equal, lookupCode));
                    StateHolder62.Invoke(filter, StateHolder62.Holder62Slot01).Add(new cFilterComparison(NameLookup.Invoke(230960, NameLookup.SharedInstance1), eFieldComparison.Equal, lookupText));
                    await SingletonHolder425.Invoke(dataTable, filter, null, SingletonHolder425.SharedInstance1);

                    // With no match, the Slot11 call runs first and then the three key columns
                    // receive exactly the filter values, so the same query finds this row on the
                    // next edit.
                    if (((ICollection<IDataRow>)Waypoint.Invoke(StateHolder17.Invoke(dataTable, StateHolder17.Holder17Slot02), Waypoint.Fallback)).Count <= 0)
                    {
                        await InstanceHolder195.Invoke(dataTable, InstanceHolder195.Slot11);
                        await ToolbarBuilder.Invoke(dataTable, NameLookup.Invoke(9200, NameLookup.SharedInstance1), lookupValue, ToolbarBuilder.Instance);
                        await ToolbarBuilder.Invoke(dataTable, NameLookup.Invoke(19408, NameLookup.SharedInstance1), lookupCode, ToolbarBuilder.Instance);
                        await ToolbarBuilder.Invoke(dataTable, NameLookup.Invoke(230960, NameLookup.SharedInstance1), lookupText, ToolbarBuilder.Instance);
                    }
                    else
                    {
                        // An existing match is handled by this call instead, and the three key
                        // columns keep their current values.
                        await SingletonHolder085.Invoke(dataTable, SingletonHolder085.SharedInstance3);
                    }

                    // In both cases the processed answer is assigned before the Slot12 call.
                    // Reordering these two would run that call before the new caption is set.
                    await ToolbarBuilder.Invoke(dataTable, NameLookup.Invoke(10826, NameLookup.SharedInstance1), SharedInstanceHolder77.Invoke(lookupKey, SharedInstanceHolder77.Instance01), ToolbarBuilder.Instance);
                    await InstanceHolder195.Invoke(dataTable, InstanceHolder195.Slot12);
                }
            }
        }
    }
}
