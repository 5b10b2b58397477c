/*
 * Copies one row from a source table into a new set of field values for the object shown in the
 * current grid, adjusts several of those values, and saves them through the connector.
 * AddPositionFromTable takes four inputs: the source table, a posDesc object that carries a
 * running position number and a text between calls, a flag for the final call, and the source
 * object name. Values reach a fresh cFields in stages: a filtered bulk copy, a possible reduction
 * of the 46790 value against a looked-up table, explicit copies and proportional recalculations,
 * then bookkeeping fields. Only a call with bLast set refreshes the grid and shows the text
 * gathered in posDesc over earlier calls.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;

#endregion

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx
    {
        #region Methods

        /// <summary>
        /// Returns early without saving in three cases: the current content isn't a VelrinexGrid,
        /// the grid's object name differs from the one resolved here, or the source collection is
        /// empty. Otherwise it awaits the target object's field list, builds one row in fields,
        /// saves it, and does the extra refresh work only when bLast is true.
        /// </summary>
        private async Task AddPositionFromTable(ServerConnectorDataTable dtFrom, OrderPositionDesc posDesc, bool bLast, string fromObjectName)
        {
            // Entry log carrying the source object name, with the same fourth argument the two
            // later log calls use.
            LogWriter.anLZAN2gR(this, InstanceHolder785.anLZAN2gR(NameLookup.anLZAN2gR(222282, NameLookup.ResourceSet), fromObjectName, NameLookup.anLZAN2gR(28676, NameLookup.ResourceSet), InstanceHolder785.Instance01), null, NameLookup.anLZAN2gR(222330, NameLookup.ResourceSet), LogWriter.WXeqWy0Gwl);

            // With no grid shown, nothing is built or saved, but the position number on posDesc
            // still moves forward: 3 becomes 4, and a null number starts at 1.
            if (!(this.currentContent is VelrinexGrid))
            {
                var positionNumber = InstanceHolder245.anLZAN2gR(posDesc, InstanceHolder245.Slot01);
                if (positionNumber.HasValue)
                    GestureMaps.anLZAN2gR(posDesc, new int?(positionNumber.Value + 1), GestureMaps.Instance);
                else
                    GestureMaps.anLZAN2gR(posDesc, new int?(1), GestureMaps.Instance);
                return;
            }

            // Resolves the target object name from the connector and a value taken from this; when
            // the grid's own value differs, the method returns without touching posDesc at all.
            var objectNameResult = StateHolder262.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(StaticSelfHolder13.anLZAN2gR(this, StaticSelfHolder13.Instance09), ConnectorAccessor2.N6IZscuwIRE), SingletonHolder563.anLZAN2gR(StaticSelfHolder13.anLZAN2gR(this, StaticSelfHolder13.Instance09), SingletonHolder563.Slot220), NameLookup.anLZAN2gR(98140, NameLookup.ResourceSet), StateHolder262.RSxhyvZTM8v);
            if (SingletonHolder563.anLZAN2gR(StaticSelfHolder13.anLZAN2gR((VelrinexGrid)this.currentContent, StaticSelfHolder13.Instance06), SingletonHolder563.Slot220) != objectNameResult)
                return;

            // objectFields is the target object's field list, used by the copy loop to drop source
            // fields the target lacks. It is awaited before the empty-source check, so the request
            // runs even when that check then returns.
            var objectFields = await SyncScheduler.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.mY8Zgp3PJAC), objectNameResult, SyncScheduler.Instance);
            // An empty source collection ends the method with nothing saved and the position
            // number unchanged.
            if (((ICollection)Waypoint.anLZAN2gR(StateHolder17.anLZAN2gR(dtFrom, StateHolder17.Holder17Slot02), Waypoint.Fallback)).Count <= 0)
                return;

            var fields = new cFields();
            // The 81392 entry is filled from this before the loop and is also in the exclusion
            // list below, so the bulk copy can't overwrite it.
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(81392, NameLookup.ResourceSet), InstanceHolder103.Slot02), SingletonHolder013.anLZAN2gR(this, SingletonHolder013.Slot019), SharedInstanceHolder09.Instance10);

            // Keys the bulk copy skips. Excluding a key means its target value comes only from an
            // explicit step further down, or it isn't written at all; 17076, 222528, 222388,
            // 222840 and 214522 are read from the source later but never stored under their own
            // names.
            var excludedFieldNames = new[]
            {
                NameLookup.anLZAN2gR(223382, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222980, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(214522, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222786, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(191676, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(191758, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(81412, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222840, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222940, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222814, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223418, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222416, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222886, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223290, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222388, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(214438, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223234, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222460, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(81392, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223180, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222528, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(171616, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223064, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223442, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223330, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222644, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223348, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222556, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(79864, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223014, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222620, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222576, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222654, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222698, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222748, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(80264, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(79966, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(222672, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(223130, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(191656, NameLookup.ResourceSet),
                NameLookup.anLZAN2gR(191712, NameLookup.ResourceSet)
            };

            // Walks the source's field dictionary. A key that isn't excluded and isn't 46790 is
            // copied under its own name only when WindowStates returns false for it on the
            // connector and objectFields contains it.
            foreach (var entry in (Dictionary<string, cField>)SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280))
            {
                var fieldName = entry.Key;
                if (excludedFieldNames.Contains(fieldName))
                    continue;

                // The 46790 entry is special: its target value comes from the source's 222840
                // field instead of its own, and the loop moves on. Since 222840 is excluded, that
                // value lands only under 46790.
                if (fieldName == NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet))
                {
                    SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, entry.Key, InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(222840, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
                    continue;
                }

                if (!WindowStates.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.mY8Zgp3PJAC), entry.Key, WindowStates.Standard) && InstanceHolder232.anLZAN2gR(objectFields, entry.Key, InstanceHolder232.Instance15))
                    SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, entry.Key, InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(entry.Value, SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
            }

            // isCompleted turns false when the 46790 value is zeroed or reduced below; the row is
            // still saved, but its position number is then added to posDesc's text.
            var isCompleted = true;
            // The adjustment runs only for one specific target object, when the source's 222388
            // value passes the SingletonHolder092 check, and when the copied 46790 value is above
            // 0; zero or negative skips it.
            if (objectNameResult == NameLookup.anLZAN2gR(208700, NameLookup.ResourceSet)
                && SingletonHolder092.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(222388, NameLookup.ResourceSet), InstanceHolder103.Slot01), SingletonHolder092.Nt2LonWG0C)
                && DoubleAccessor.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet), InstanceHolder103.Slot01), DoubleAccessor.YyILj9tp0R) > 0d)
            {
                // The filter matches rows whose 80692 and 80710 equal the values just copied into
                // fields, so both come from the bulk copy of this source row.
                var filter = new cFilter();
                StateHolder62.anLZAN2gR(filter, StateHolder62.Holder62Slot01).Add(new cFilterComparison(NameLookup.anLZAN2gR(80692, NameLookup.ResourceSet), eFieldComparison.Equal, SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(80692, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k)));
                StateHolder62.anLZAN2gR(filter, StateHolder62.Holder62Slot01).Add(new cFilterComparison(NameLookup.anLZAN2gR(80710, NameLookup.ResourceSet), eFieldComparison.Equal, SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(80710, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k)));

                // The 223468 table is loaded with that filter and awaited, so its rows are present
                // before the row count and value comparison below.
                var fromTable = new ServerConnectorDataTable(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.mY8Zgp3PJAC), NameLookup.anLZAN2gR(223468, NameLookup.ResourceSet));
                await SingletonHolder425.anLZAN2gR(fromTable, filter, null, SingletonHolder425.SharedInstance1);

                // No matching row: the 46790 value is set to 0 and the row is marked as not
                // completed.
                if (RowCountReader.anLZAN2gR(fromTable, RowCountReader.UwvHpblD81) <= 0)
                {
                    SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet), InstanceHolder103.Slot02), (object)0, SharedInstanceHolder09.Instance10);
                    isCompleted = false;
                }
                else if (DoubleAccessor.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(fromTable, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(214522, NameLookup.ResourceSet), InstanceHolder103.Slot01), DoubleAccessor.YyILj9tp0R) < DoubleAccessor.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet), InstanceHolder103.Slot01), DoubleAccessor.YyILj9tp0R) * DoubleAccessor.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191546, NameLookup.ResourceSet), InstanceHolder103.Slot01), DoubleAccessor.YyILj9tp0R)
                    && JWImd2T6hFfpVvXGbSe.anLZAN2gR(DoubleAccessor.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191546, NameLookup.ResourceSet), InstanceHolder103.Slot01), DoubleAccessor.YyILj9tp0R), JWImd2T6hFfpVvXGbSe.nX3THaYEBy) > double.Epsilon)
                {
                    // When the table's 214522 value is below 46790 times 191546, and the 191546
                    // check against double.Epsilon passes, 46790 is replaced by 214522 divided by
                    // 191546, passed with 9 to the helper. Example: 214522 = 30, 46790 = 10,
                    // 191546 = 5 gives 30 < 50, so 46790 becomes 30 / 5 = 6 before the helper; the
                    // Epsilon check has to pass before that division by 191546 can run.
                    SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet), InstanceHolder103.Slot01), (object)c1MAl2hyPRC7n0FIwhge.anLZAN2gR(DoubleAccessor.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(fromTable, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(214522, NameLookup.ResourceSet), InstanceHolder103.Slot01), DoubleAccessor.YyILj9tp0R) / DoubleAccessor.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191546, NameLookup.ResourceSet), InstanceHolder103.Slot01), DoubleAccessor.YyILj9tp0R), 9, c1MAl2hyPRC7n0FIwhge.ld7hyAlF6Xh), SharedInstanceHolder09.Instance10);
                    isCompleted = false;
                }
            }

            // positionKind, read from the source's 222528, picks which of two target fields
            // receives the source 17076 value; a value matching neither leaves both unset. The
            // same choice is repeated further down with one more field.
            var positionKind = InstanceHolder412.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(222528, NameLookup.ResourceSet), InstanceHolder103.Slot01), InstanceHolder412.Instance17);
            if (positionKind == NameLookup.anLZAN2gR(223488, NameLookup.ResourceSet))
                SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(223640, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
            else if (positionKind == NameLookup.anLZAN2gR(223564, NameLookup.ResourceSet))
                SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(223670, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);

            // 222786 receives the source 17076 value whatever positionKind is.
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(222786, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
            // 222940 isn't copied from the source; it is derived from fromObjectName through the
            // connector.
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(222940, NameLookup.ResourceSet), InstanceHolder103.Slot02), InstanceHolder303.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(StaticSelfHolder13.anLZAN2gR(this, StaticSelfHolder13.Instance09), ConnectorAccessor2.N6IZscuwIRE), fromObjectName, InstanceHolder303.Slot05), SharedInstanceHolder09.Instance10);
            // These three are copied under their own names; 191712 is excluded from the bulk copy,
            // so this is its only copy.
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191598, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(191598, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191620, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(191620, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191712, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(191712, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);

            // When the source 191712 passes the check, 191676 is rescaled to the new 46790 value:
            // source 191676 / source 46790 * target 46790, passed with 2 to the helper. Example:
            // 100 / 10 * 6 = 60. Because the target 46790 came from the source's 222840, the
            // factor differs from 1 whenever those two source values differ, even without the
            // reduction above. A source 46790 failing the Epsilon check sets 191676 to 0 instead
            // of dividing.
            if (SingletonHolder092.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(191712, NameLookup.ResourceSet), InstanceHolder103.Slot01), SingletonHolder092.Nt2LonWG0C))
            {
                if (JWImd2T6hFfpVvXGbSe.anLZAN2gR(DoubleAccessor.anLZAN2gR(((SafeDictionary<string, cField>)SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280))[NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet)], DoubleAccessor.YyILj9tp0R), JWImd2T6hFfpVvXGbSe.nX3THaYEBy) > double.Epsilon)
                    SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191676, NameLookup.ResourceSet), InstanceHolder103.Slot02), (object)c1MAl2hyPRC7n0FIwhge.anLZAN2gR(DoubleAccessor.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(191676, NameLookup.ResourceSet), InstanceHolder103.Slot01), DoubleAccessor.YyILj9tp0R) / DoubleAccessor.anLZAN2gR(((SafeDictionary<string, cField>)SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280))[NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet)], DoubleAccessor.YyILj9tp0R) * DoubleAccessor.anLZAN2gR(((SafeDictionary<string, cField>)fields)[NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet)], DoubleAccessor.YyILj9tp0R), 2, c1MAl2hyPRC7n0FIwhge.ld7hyAlF6Xh), SharedInstanceHolder09.Instance10);
                else
                    SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191676, NameLookup.ResourceSet), InstanceHolder103.Slot02), (object)0, SharedInstanceHolder09.Instance10);
            }
            else
            {
                // In this branch only 191656 is copied; 191676 stays unset, since the loop
                // excludes it.
                SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191656, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(191656, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
            }

            // The 223716 flag itself is copied first, then it selects which of two values is
            // carried over.
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(223716, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(223716, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);

            if (SingletonHolder092.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(223716, NameLookup.ResourceSet), InstanceHolder103.Slot01), SingletonHolder092.Nt2LonWG0C))
            {
                // Same rescaling as 191676, for 223764. Unlike 191676, a source 46790 failing the
                // Epsilon check has no else branch, so 223764 keeps whatever the loop copied,
                // because 223764 isn't excluded.
                if (JWImd2T6hFfpVvXGbSe.anLZAN2gR(DoubleAccessor.anLZAN2gR(((SafeDictionary<string, cField>)SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280))[NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet)], DoubleAccessor.YyILj9tp0R), JWImd2T6hFfpVvXGbSe.nX3THaYEBy) > double.Epsilon)
                    SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(223764, NameLookup.ResourceSet), InstanceHolder103.Slot02), (object)c1MAl2hyPRC7n0FIwhge.anLZAN2gR(DoubleAccessor.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(223764, NameLookup.ResourceSet), InstanceHolder103.Slot01), DoubleAccessor.YyILj9tp0R) / DoubleAccessor.anLZAN2gR(((SafeDictionary<string, cField>)SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280))[NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet)], DoubleAccessor.YyILj9tp0R) * DoubleAccessor.anLZAN2gR(((SafeDictionary<string, cField>)fields)[NameLookup.anLZAN2gR(46790, NameLookup.ResourceSet)], DoubleAccessor.YyILj9tp0R), 2, c1MAl2hyPRC7n0FIwhge.ld7hyAlF6Xh), SharedInstanceHolder09.Instance10);
            }
            else
            {
                // With the flag off, 223802 is copied unchanged and 223764 is left as the loop set
                // it.
                SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(223802, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(223802, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
            }

            // Re-reads positionKind and repeats the target choice for 17076, also storing the
            // fromObjectName-derived value in 223824 or 223866 to match the branch taken.
            positionKind = InstanceHolder412.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(222528, NameLookup.ResourceSet), InstanceHolder103.Slot01), InstanceHolder412.Instance17);
            if (positionKind == NameLookup.anLZAN2gR(223488, NameLookup.ResourceSet))
            {
                SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(223640, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
                SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(223824, NameLookup.ResourceSet), InstanceHolder103.Slot02), InstanceHolder303.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(StaticSelfHolder13.anLZAN2gR(this, StaticSelfHolder13.Instance09), ConnectorAccessor2.N6IZscuwIRE), fromObjectName, InstanceHolder303.Slot05), SharedInstanceHolder09.Instance10);
            }
            else if (positionKind == NameLookup.anLZAN2gR(223564, NameLookup.ResourceSet))
            {
                SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(223670, NameLookup.ResourceSet), InstanceHolder103.Slot02), SelfInstanceHolderE.anLZAN2gR(InstanceHolder103.anLZAN2gR(SingletonHolder683.anLZAN2gR(dtFrom, SingletonHolder683.Slot280), NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet), InstanceHolder103.Slot01), SelfInstanceHolderE.MKly7Ka43k), SharedInstanceHolder09.Instance10);
                SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(223866, NameLookup.ResourceSet), InstanceHolder103.Slot02), InstanceHolder303.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(StaticSelfHolder13.anLZAN2gR(this, StaticSelfHolder13.Instance09), ConnectorAccessor2.N6IZscuwIRE), fromObjectName, InstanceHolder303.Slot05), SharedInstanceHolder09.Instance10);
            }

            // Advances the position number: a set number gives number + 1, while a null number
            // makes the int? sum null so ?? falls back to the grid collection count + 1. Example:
            // null with 4 entries gives 5, 7 gives 8. It must run before the next line, which
            // stores the new number.
            GestureMaps.anLZAN2gR(posDesc, new int?(InstanceHolder245.anLZAN2gR(posDesc, InstanceHolder245.Slot01) + 1 ?? ((ICollection)Waypoint.anLZAN2gR(StateHolder17.anLZAN2gR(StaticSelfHolder13.anLZAN2gR((VelrinexGrid)this.currentContent, StaticSelfHolder13.Instance06), StateHolder17.Holder17Slot02), Waypoint.Fallback)).Count + 1), GestureMaps.Instance);

            // The new position number goes into 171616. The next four lines clear or set to false
            // fields that are either excluded from the loop or, for 191820, would otherwise keep a
            // copied value.
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(171616, NameLookup.ResourceSet), InstanceHolder103.Slot02), (object)InstanceHolder245.anLZAN2gR(posDesc, InstanceHolder245.Slot01), SharedInstanceHolder09.Instance10);
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(222980, NameLookup.ResourceSet), InstanceHolder103.Slot02), null, SharedInstanceHolder09.Instance10);
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(191820, NameLookup.ResourceSet), InstanceHolder103.Slot02), (object)false, SharedInstanceHolder09.Instance10);
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(222416, NameLookup.ResourceSet), InstanceHolder103.Slot02), null, SharedInstanceHolder09.Instance10);
            SharedInstanceHolder09.anLZAN2gR(InstanceHolder103.anLZAN2gR(fields, NameLookup.anLZAN2gR(222460, NameLookup.ResourceSet), InstanceHolder103.Slot02), null, SharedInstanceHolder09.Instance10);

            // For an adjusted row, the position number is added to posDesc's text. The 11786 piece
            // is combined in first only when the text isn't empty, so the first number added has
            // nothing in front of it.
            if (!isCompleted)
            {
                if (StateHolder632.anLZAN2gR(posDesc, StateHolder632.DMhhyzWeAOK) != string.Empty)
                    WeatherFeed.anLZAN2gR(posDesc, MessageFormatter.anLZAN2gR(StateHolder632.anLZAN2gR(posDesc, StateHolder632.DMhhyzWeAOK), NameLookup.anLZAN2gR(11786, NameLookup.ResourceSet), MessageFormatter.SUBOqAFT96), WeatherFeed.Shared);

                WeatherFeed.anLZAN2gR(posDesc, MessageFormatter.anLZAN2gR(StateHolder632.anLZAN2gR(posDesc, StateHolder632.DMhhyzWeAOK), InstanceHolder245.anLZAN2gR(posDesc, InstanceHolder245.Slot01).ToString(), MessageFormatter.SUBOqAFT96), WeatherFeed.Shared);
            }

            // Options sent with the save: 223924 is set on every call that gets this far, 223984
            // only when bLast is true.
            var options = new Dictionary<string, object>
            {
                [NameLookup.anLZAN2gR(223924, NameLookup.ResourceSet)] = true
            };
            if (bLast)
                options[NameLookup.anLZAN2gR(223984, NameLookup.ResourceSet)] = true;

            // Logs the new position number and the source object name before the save.
            LogWriter.anLZAN2gR(this, $"{NameLookup.anLZAN2gR(224046, NameLookup.ResourceSet)}{InstanceHolder245.anLZAN2gR(posDesc, InstanceHolder245.Slot01)}{NameLookup.anLZAN2gR(224082, NameLookup.ResourceSet)}{fromObjectName}{NameLookup.anLZAN2gR(5342, NameLookup.ResourceSet)}", null, NameLookup.anLZAN2gR(222330, NameLookup.ResourceSet), LogWriter.WXeqWy0Gwl);

            // Saves fields for the target object with the options. It is awaited, so on the bLast
            // call the refresh steps below start only after this call completes.
            await hFc0lOh6Zx1UqWrpDMWe.anLZAN2gR(ConnectorAccessor2.anLZAN2gR(this, ConnectorAccessor2.mY8Zgp3PJAC), objectNameResult, fields, options, hFc0lOh6Zx1UqWrpDMWe.cnWh6OGB7fs);

            // Calls other than the last end here; the refresh and the message are left for the
            // bLast call.
            if (!bLast)
                return;

            // On the last call these three steps run in this order, with the BindingFactory2 call
            // awaited between the two synchronous ones.
            InstanceHolder664.anLZAN2gR(InstanceHolder167.anLZAN2gR(this, InstanceHolder167.Instance01), false, InstanceHolder664.Instance16);
            await BindingFactory2.anLZAN2gR(this, true, true, BindingFactory2.C0EODKlZEYe);
            InstanceHolder872.anLZAN2gR((VelrinexGrid)this.currentContent, InstanceHolder872.Instance19);

            // A non-empty posDesc text, collected from adjusted rows over all calls, is shown in
            // an information box with a single OK button.
            if (StateHolder632.anLZAN2gR(posDesc, StateHolder632.DMhhyzWeAOK) != string.Empty)
                SharedInstanceHolder15.anLZAN2gR(SingletonHolder763.anLZAN2gR(MessageTextLookup.anLZAN2gR(MessageTextLookup.mM9h6YJF522), StateHolder632.anLZAN2gR(posDesc, StateHolder632.DMhhyzWeAOK), SingletonHolder763.Slot299), MessageBoxButton.OK, MessageBoxImage.Information, null, true, SharedInstanceHolder15.Instance);

            // Exit log with the source object name, reached only on the bLast call.
            LogWriter.anLZAN2gR(this, MessageFormatter.anLZAN2gR(NameLookup.anLZAN2gR(224098, NameLookup.ResourceSet), fromObjectName, MessageFormatter.SUBOqAFT96), null, NameLookup.anLZAN2gR(222330, NameLookup.ResourceSet), LogWriter.WXeqWy0Gwl);
        }

        #endregion Methods
    }
}
