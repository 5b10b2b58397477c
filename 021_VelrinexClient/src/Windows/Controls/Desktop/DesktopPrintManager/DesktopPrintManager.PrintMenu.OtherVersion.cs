/*
 * Builds and shows the popup menu for a print, preview, design, e-mail or delete request, or runs
 * the action at once when the menu would offer only one choice. If DesignSettingsAccessor returns
 * settings and the request is Print or EMail, the work goes to Flare and no menu is built.
 * Otherwise the menu is filled in sections, one per scope value: Holder01Slot03 first, then
 * Holder01Slot04 unless previewing. A third section uses the name from resource 80064 when a field
 * check passes. Each section may add a design-setting entry, then one entry for each row returned
 * by two server queries on the same table. Every entry lands in the most recently added group, so
 * the order of calls sets the layout, and isSettingsReady, settingStep and the last settingKey
 * decide at the end whether the menu is shown or its single entry is run.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.ServerConnector;


namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;
public partial class DesktopPrintManager
{


    /// <summary>
    /// Print, Preview, Save or other method
    /// </summary>
    /// <param name="placementTarget">Element the popup menu is placed at</param>
    /// <param name="printType">Requested print action</param>
    /// <param name="fromMouse">Place the popup menu at the mouse position</param>
    public async void PrintAsync(UIElement placementTarget, PrintType printType = PrintType.Print, bool fromMouse = true)
    {
        // Existing settings skip the menu only for Print and EMail. Preview, Design and Delete
        // still build the menu even when settings exist.
        var printSettings = DesignSettingsAccessor.Invoke(this, DesignSettingsAccessor.Settings);
        if (printSettings is not null && (printType == PrintType.Print || printType == PrintType.EMail))
        {
            // The value handed to Flare is read from the settings through
            // StateHolder01.Holder01Slot10, not from this object. The method returns as soon as
            // Flare completes, so none of the menu state below is created.
            await Flare.Invoke(this, StateHolder01.Invoke(printSettings, StateHolder01.Holder01Slot10), printType, false, Flare.First);
            return;
        }

        // Every group and entry below is added to this one instance. When the final check picks
        // the direct path, the menu is never opened but is still passed to InstanceHolder295.
        Velrinex.Forms.VelrinexPopupMenu popupMenu = new Velrinex.Forms.VelrinexPopupMenu();
        // isMenuReady starts true and only the single-entry check near the end clears it.
        // isSettingsReady records that a design-setting entry was added in either scope, and
        // settingStep counts row entries across all sections together.
        bool isMenuReady = true;
        bool isSettingsReady = false;
        // Every row entry overwrites settingKey, so after the loops it holds the key of the last
        // row added. The direct path depends on that when exactly one row entry exists.
        string settingKey = string.Empty;
        int settingStep = 0;
        // settingName is read once and passed to both design-setting lookups. The filters below
        // read the same value from _parent again instead of using this variable.
        var settingName = SingletonHolder013.Invoke(_parent, SingletonHolder013.Slot008);

        // The first scope fetches the design setting for the scope value
        // StateHolder01.Holder01Slot03. The second scope repeats the lookup with Holder01Slot04.
        IObjectDesignSetting designSetting = await FontCatalog.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), settingName, true, true, StateHolder01.Invoke(this, StateHolder01.Holder01Slot03), FontCatalog.Instance);
        // Delete never gets a design-setting entry. For other types, the entry is added only when
        // the setting reports a row count above zero.
        if (printType != PrintType.Delete &&
            RowCountReader.Invoke(SingletonHolder95.Invoke(designSetting, SingletonHolder95.Instance18), RowCountReader.Length) > 0)
        {
            EMailSender.Invoke(popupMenu, NameLookup.Invoke(232310, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot01), EMailSender.MenuGroup);
            // Index 0 points to the group just added, because the menu is new and this is its
            // first group. The matching step in the second scope takes the last group instead.
            StaticSelfHolder26.Invoke(popupMenu, InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02)[0], string.Empty, StateHolder12.Invoke(StateHolder12.Holder12Slot02), printType, StaticSelfHolder26.Instance01);
            isSettingsReady = true;
        }

        // Both queries in a section read the same two fields, named by resources 17076 and 6404.
        // The 17076 value becomes the entry key through the formatter, and the 6404 value becomes
        // the entry's other text.
        Velrinex.Database.cFieldNames fieldNames = new Velrinex.Database.cFieldNames();
        fieldNames.Add(NameLookup.Invoke(17076, NameLookup.ResourceSet));
        fieldNames.Add(NameLookup.Invoke(6404, NameLookup.ResourceSet));

        // The first query matches the table entry that InstanceHolder303 resolves from the setting
        // name, the current scope value, and an empty value in the field named by resource 81412.
        ServerConnectorDataTable serverTableData = new ServerConnectorDataTable(CommandQueue.Invoke(this, CommandQueue.Ready), NameLookup.Invoke(17140, NameLookup.ResourceSet), fieldNames);
        Velrinex.Database.cFilter filterValues = new Velrinex.Database.cFilter();
        StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(NameLookup.Invoke(17108, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, InstanceHolder303.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), SingletonHolder013.Invoke(_parent, SingletonHolder013.Slot008), InstanceHolder303.Slot05)));
        StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(17088, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, StateHolder01.Invoke(this, StateHolder01.Holder01Slot03)));
        StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(81412, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.IsEmpty, null));
        // Each query is awaited before the next one is built, so the requests run one after
        // another and the row counts below are complete when read.
        await SingletonHolder425.Invoke(serverTableData, filterValues, null, SingletonHolder425.SharedInstance1);

        // The second query keeps the first two conditions but requires field 81412 to equal the
        // value read through Avatar and SettingsNode, not to be empty. Its rows are listed before
        // the other query's rows.
        ServerConnectorDataTable serverTableFallback = new ServerConnectorDataTable(CommandQueue.Invoke(this, CommandQueue.Ready), NameLookup.Invoke(17140, NameLookup.ResourceSet), fieldNames);
        filterValues = new Velrinex.Database.cFilter();
        StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(NameLookup.Invoke(17108, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, InstanceHolder303.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), SingletonHolder013.Invoke(_parent, SingletonHolder013.Slot008), InstanceHolder303.Slot05)));
        StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(17088, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, StateHolder01.Invoke(this, StateHolder01.Holder01Slot03)));
        StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(81412, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, SettingsNode.Invoke(Avatar.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), Avatar.Instance), SettingsNode.Instance10)));
        await SingletonHolder425.Invoke(serverTableFallback, filterValues, null, SingletonHolder425.SharedInstance1);

        // The results are cast to ICollection<IDataRow> to reach Count. A result of another type
        // would throw InvalidCastException here.
        var dataRows = (ICollection<IDataRow>)Waypoint.Invoke(StateHolder17.Invoke(serverTableData, StateHolder17.Holder17Slot02), Waypoint.Fallback);
        var fallbackRows = (ICollection<IDataRow>)Waypoint.Invoke(StateHolder17.Invoke(serverTableFallback, StateHolder17.Holder17Slot02), Waypoint.Fallback);
        // A section heading is added only when at least one of the two queries returned rows, so
        // an empty section leaves no empty group behind.
        if (dataRows.Count > 0 || fallbackRows.Count > 0)
        {
            EMailSender.Invoke(popupMenu, NameLookup.Invoke(232336, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot03), EMailSender.MenuGroup);
            // Example: two rows from the second query and one from the first give three entries in
            // that order under one heading, and settingStep rises by 3.
            foreach (var row in fallbackRows)
            {
                var designName = SingletonHolder654.Invoke(row, NameLookup.Invoke(17076, NameLookup.ResourceSet), SingletonHolder654.Instance3);
                // A null design name is passed on as null. Otherwise it is converted through
                // DialogHandler.Slot01 before it is formatted with the resource-231694 pattern.
                settingKey = MessageFormatter.Invoke(NameLookup.Invoke(231694, NameLookup.ResourceSet), designName == null ? null : DialogHandler.Invoke(designName, DialogHandler.Slot01), MessageFormatter.Format);
                // The group list is fetched again for each entry and the last group is taken,
                // which is the heading added just before the loops.
                var groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
                StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], settingKey, DialogHandler.Invoke(SingletonHolder654.Invoke(row, NameLookup.Invoke(6404, NameLookup.ResourceSet), SingletonHolder654.Instance3), DialogHandler.Slot01), printType, StaticSelfHolder26.Instance01);
                settingStep++;
            }
            // Rows whose 81412 field is empty get the same treatment and are appended after the
            // other query's rows, under the same heading.
            foreach (var row in dataRows)
            {
                var designName = SingletonHolder654.Invoke(row, NameLookup.Invoke(17076, NameLookup.ResourceSet), SingletonHolder654.Instance3);
                settingKey = MessageFormatter.Invoke(NameLookup.Invoke(231694, NameLookup.ResourceSet), designName == null ? null : DialogHandler.Invoke(designName, DialogHandler.Slot01), MessageFormatter.Format);
                var groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
                StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], settingKey, DialogHandler.Invoke(SingletonHolder654.Invoke(row, NameLookup.Invoke(6404, NameLookup.ResourceSet), SingletonHolder654.Instance3), DialogHandler.Slot01), printType, StaticSelfHolder26.Instance01);
                settingStep++;
            }
        }

        // Design requests get a fixed block between the first scope's rows and the second scope:
        // two entries under one new group and one entry under another. The same texts return at
        // the end with other keys.
        if (printType == PrintType.Design)
        {
            EMailSender.Invoke(popupMenu, NameLookup.Invoke(232362, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot04), EMailSender.MenuGroup);
            var groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
            StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], NameLookup.Invoke(231540, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot05), printType, StaticSelfHolder26.Instance01);
            // The group list is read again before each entry so that each entry lands in the group
            // added most recently.
            groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
            StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], NameLookup.Invoke(231578, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot06), printType, StaticSelfHolder26.Instance01);
            EMailSender.Invoke(popupMenu, NameLookup.Invoke(232392, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot07), EMailSender.MenuGroup);
            groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
            StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], NameLookup.Invoke(231628, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot08), printType, StaticSelfHolder26.Instance01);
        }

        // Preview stops after the first scope. Every other type, Delete included, also lists the
        // second scope and may list the third section.
        if (printType != PrintType.Preview)
        {
            // designSetting is replaced here by the second-scope setting, so the first-scope
            // setting is no longer reachable through this variable.
            designSetting = await FontCatalog.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), settingName, true, true, StateHolder01.Invoke(this, StateHolder01.Holder01Slot04), FontCatalog.Instance);
            if (printType != PrintType.Delete &&
                RowCountReader.Invoke(SingletonHolder95.Invoke(designSetting, SingletonHolder95.Instance18), RowCountReader.Length) > 0)
            {
                // This heading takes its text from a different source than the other headings; the
                // entry goes to the last group, which is this new heading.
                EMailSender.Invoke(popupMenu, NameLookup.Invoke(232428, NameLookup.ResourceSet), MessageTextLookup.Invoke(MessageTextLookup.Text), EMailSender.MenuGroup);
                var groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
                StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], string.Empty, StateHolder12.Invoke(StateHolder12.Holder12Slot02), printType, StaticSelfHolder26.Instance01);
                // A design-setting entry from either scope is enough to keep the request away from
                // the direct path.
                isSettingsReady = true;
            }

            // The field list is rebuilt, not reused, so the new tables get their own instance.
            fieldNames = new Velrinex.Database.cFieldNames();
            fieldNames.Add(NameLookup.Invoke(17076, NameLookup.ResourceSet));
            fieldNames.Add(NameLookup.Invoke(6404, NameLookup.ResourceSet));

            // This is the same pair of queries as in the first scope, with the scope value
            // switched to Holder01Slot04. Their entry keys use the pattern from resource 231678
            // instead of 231694.
            serverTableData = new ServerConnectorDataTable(CommandQueue.Invoke(this, CommandQueue.Ready), NameLookup.Invoke(17140, NameLookup.ResourceSet), fieldNames);
            filterValues = new Velrinex.Database.cFilter();
            StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(NameLookup.Invoke(17108, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, InstanceHolder303.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), SingletonHolder013.Invoke(_parent, SingletonHolder013.Slot008), InstanceHolder303.Slot05)));
            StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(17088, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, StateHolder01.Invoke(this, StateHolder01.Holder01Slot04)));
            StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(81412, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.IsEmpty, null));
            await SingletonHolder425.Invoke(serverTableData, filterValues, null, SingletonHolder425.SharedInstance1);

            serverTableFallback = new ServerConnectorDataTable(CommandQueue.Invoke(this, CommandQueue.Ready), NameLookup.Invoke(17140, NameLookup.ResourceSet), fieldNames);
            filterValues = new Velrinex.Database.cFilter();
            StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(NameLookup.Invoke(17108, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, InstanceHolder303.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), SingletonHolder013.Invoke(_parent, SingletonHolder013.Slot008), InstanceHolder303.Slot05)));
            StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(17088, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, StateHolder01.Invoke(this, StateHolder01.Holder01Slot04)));
            StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(81412, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, SettingsNode.Invoke(Avatar.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), Avatar.Instance), SettingsNode.Instance10)));
            await SingletonHolder425.Invoke(serverTableFallback, filterValues, null, SingletonHolder425.SharedInstance1);

            dataRows = (ICollection<IDataRow>)Waypoint.Invoke(StateHolder17.Invoke(serverTableData, StateHolder17.Holder17Slot02), Waypoint.Fallback);
            fallbackRows = (ICollection<IDataRow>)Waypoint.Invoke(StateHolder17.Invoke(serverTableFallback, StateHolder17.Holder17Slot02), Waypoint.Fallback);
            // settingStep keeps counting from the first scope, so the later single-entry test
            // covers the rows of every section together.
            if (dataRows.Count > 0 || fallbackRows.Count > 0)
            {
                EMailSender.Invoke(popupMenu, NameLookup.Invoke(232456, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot09), EMailSender.MenuGroup);
                foreach (var row in fallbackRows)
                {
                    var designName = SingletonHolder654.Invoke(row, NameLookup.Invoke(17076, NameLookup.ResourceSet), SingletonHolder654.Instance3);
                    settingKey = MessageFormatter.Invoke(NameLookup.Invoke(231678, NameLookup.ResourceSet), designName == null ? null : DialogHandler.Invoke(designName, DialogHandler.Slot01), MessageFormatter.Format);
                    var groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
                    StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], settingKey, DialogHandler.Invoke(SingletonHolder654.Invoke(row, NameLookup.Invoke(6404, NameLookup.ResourceSet), SingletonHolder654.Instance3), DialogHandler.Slot01), printType, StaticSelfHolder26.Instance01);
                    settingStep++;
                }
                foreach (var row in dataRows)
                {
                    var designName = SingletonHolder654.Invoke(row, NameLookup.Invoke(17076, NameLookup.ResourceSet), SingletonHolder654.Instance3);
                    settingKey = MessageFormatter.Invoke(NameLookup.Invoke(231678, NameLookup.ResourceSet), designName == null ? null : DialogHandler.Invoke(designName, DialogHandler.Slot01), MessageFormatter.Format);
                    var groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
                    StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], settingKey, DialogHandler.Invoke(SingletonHolder654.Invoke(row, NameLookup.Invoke(6404, NameLookup.ResourceSet), SingletonHolder654.Instance3), DialogHandler.Slot01), printType, StaticSelfHolder26.Instance01);
                    settingStep++;
                }
            }

            // The third section is considered only when BiAccessor yields null for this object.
            // With a non-null value, isSettingLoaded stays false and the section is skipped.
            bool isSettingLoaded = false;
            if (BiAccessor.Invoke(this, BiAccessor.Value) == null)
            {
                // The field list for the setting name is loaded and awaited only inside this
                // branch, so it is not requested when BiAccessor returns a value.
                Velrinex.Database.cFields fields = await Holder066.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), SingletonHolder013.Invoke(_parent, SingletonHolder013.Slot008), false, Holder066.Slot01);
                // Either a case-insensitive match of the setting name against resource 80064 or
                // any field passing DelegateCache.Instance.MatchesField enables the section. Any
                // stops at the first field that matches.
                if (StringOps.Invoke(SingletonHolder013.Invoke(_parent, SingletonHolder013.Slot008), NameLookup.Invoke(80064, NameLookup.ResourceSet), StringOps.ignoreCase) ||
                    fields.Any(DelegateCache.Instance.MatchesField))
                {
                    isSettingLoaded = true;
                }
            }

            if (isSettingLoaded)
            {
                fieldNames = new Velrinex.Database.cFieldNames();
                fieldNames.Add(NameLookup.Invoke(17076, NameLookup.ResourceSet));
                fieldNames.Add(NameLookup.Invoke(6404, NameLookup.ResourceSet));

                // These queries resolve the table entry from the resource-80064 name instead of
                // the setting name and keep the second scope value Holder01Slot04.
                serverTableData = new ServerConnectorDataTable(CommandQueue.Invoke(this, CommandQueue.Ready), NameLookup.Invoke(17140, NameLookup.ResourceSet), fieldNames);
                filterValues = new Velrinex.Database.cFilter();
                StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(NameLookup.Invoke(17108, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, InstanceHolder303.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), NameLookup.Invoke(80064, NameLookup.ResourceSet), InstanceHolder303.Slot05)));
                StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(17088, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, StateHolder01.Invoke(this, StateHolder01.Holder01Slot04)));
                StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(81412, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.IsEmpty, null));
                await SingletonHolder425.Invoke(serverTableData, filterValues, null, SingletonHolder425.SharedInstance1);

                serverTableFallback = new ServerConnectorDataTable(CommandQueue.Invoke(this, CommandQueue.Ready), NameLookup.Invoke(17140, NameLookup.ResourceSet), fieldNames);
                filterValues = new Velrinex.Database.cFilter();
                StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(NameLookup.Invoke(17108, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, InstanceHolder303.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), NameLookup.Invoke(80064, NameLookup.ResourceSet), InstanceHolder303.Slot05)));
                StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(17088, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, StateHolder01.Invoke(this, StateHolder01.Holder01Slot04)));
                StateHolder62.Invoke(filterValues, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(Velrinex.Types.eFieldConjunction.AND, NameLookup.Invoke(81412, NameLookup.ResourceSet), Velrinex.Types.eFieldComparison.Equal, SettingsNode.Invoke(Avatar.Invoke(CommandQueue.Invoke(this, CommandQueue.Ready), Avatar.Instance), SettingsNode.Instance10)));
                await SingletonHolder425.Invoke(serverTableFallback, filterValues, null, SingletonHolder425.SharedInstance1);

                dataRows = (ICollection<IDataRow>)Waypoint.Invoke(StateHolder17.Invoke(serverTableData, StateHolder17.Holder17Slot02), Waypoint.Fallback);
                fallbackRows = (ICollection<IDataRow>)Waypoint.Invoke(StateHolder17.Invoke(serverTableFallback, StateHolder17.Holder17Slot02), Waypoint.Fallback);
                if (dataRows.Count > 0 || fallbackRows.Count > 0)
                {
                    EMailSender.Invoke(popupMenu, NameLookup.Invoke(232484, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot10), EMailSender.MenuGroup);
                    foreach (var row in fallbackRows)
                    {
                        // Unlike the other loops, this one passes the raw 17076 value to
                        // SingletonHolder763 with pattern 232526, with no null check and no
                        // DialogHandler conversion.
                        settingKey = SingletonHolder763.Invoke(NameLookup.Invoke(232526, NameLookup.ResourceSet), SingletonHolder654.Invoke(row, NameLookup.Invoke(17076, NameLookup.ResourceSet), SingletonHolder654.Instance3), SingletonHolder763.Slot299);
                        var groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
                        StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], settingKey, DialogHandler.Invoke(SingletonHolder654.Invoke(row, NameLookup.Invoke(6404, NameLookup.ResourceSet), SingletonHolder654.Instance3), DialogHandler.Slot01), printType, StaticSelfHolder26.Instance01);
                        settingStep++;
                    }
                    foreach (var row in dataRows)
                    {
                        var designName = SingletonHolder654.Invoke(row, NameLookup.Invoke(17076, NameLookup.ResourceSet), SingletonHolder654.Instance3);
                        // Rows with an empty 81412 field are keyed through MessageFormatter with
                        // pattern 231708, as in the earlier sections.
                        settingKey = MessageFormatter.Invoke(NameLookup.Invoke(231708, NameLookup.ResourceSet), designName == null ? null : DialogHandler.Invoke(designName, DialogHandler.Slot01), MessageFormatter.Format);
                        var groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
                        StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], settingKey, DialogHandler.Invoke(SingletonHolder654.Invoke(row, NameLookup.Invoke(6404, NameLookup.ResourceSet), SingletonHolder654.Instance3), DialogHandler.Slot01), printType, StaticSelfHolder26.Instance01);
                        settingStep++;
                    }
                }
            }
        }

        // The direct path is taken only for Preview or Print when no design-setting entry was
        // added and exactly one row entry exists overall. Example: a Preview whose setting has no
        // rows and whose queries return one row in total leaves settingStep at 1, so that row runs
        // without a menu. Two rows give 2, and the menu is shown.
        if (printType != PrintType.Delete &&
            (printType == PrintType.Preview || printType == PrintType.Print) &&
            !isSettingsReady && settingStep == 1)
        {
            isMenuReady = false;
        }

        // The closing Design block repeats the earlier fixed entries with keys from resources
        // 231558, 231602 and 231652 while reusing the same Holder12 texts.
        if (printType == PrintType.Design)
        {
            EMailSender.Invoke(popupMenu, NameLookup.Invoke(232562, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot11), EMailSender.MenuGroup);
            var groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
            StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], NameLookup.Invoke(231558, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot05), printType, StaticSelfHolder26.Instance01);
            groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
            StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], NameLookup.Invoke(231602, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot06), printType, StaticSelfHolder26.Instance01);
            EMailSender.Invoke(popupMenu, NameLookup.Invoke(232594, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot12), EMailSender.MenuGroup);
            groups = InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02);
            StaticSelfHolder26.Invoke(popupMenu, groups[groups.Count - 1], NameLookup.Invoke(231652, NameLookup.ResourceSet), StateHolder12.Invoke(StateHolder12.Holder12Slot08), printType, StaticSelfHolder26.Instance01);
        }

        if (isMenuReady)
        {
            // A menu with no groups shows the Holder12Slot13 message and returns without opening
            // anything. This happens, for example, for a Preview where no setting row and no query
            // row was found.
            if (InstanceHolder686.Invoke(popupMenu, InstanceHolder686.Instance02).Count == 0)
            {
                MessageBoxService.Invoke(StateHolder12.Invoke(StateHolder12.Holder12Slot13), DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false, MessageBoxService.Show);
                return;
            }

            // The menu is set up and its handler attached before it is placed and opened, so a
            // selection made right after opening is routed.
            SingletonHolder542.Invoke(popupMenu, NameLookup.Invoke(5200, NameLookup.ResourceSet), SingletonHolder542.Instance17);
            SingletonHolder072.Invoke(popupMenu, 250d, SingletonHolder072.Instance5);
            // Menu selections are routed to Collection_CollectionChanged; the direct path below instead calls
            // the shared handler itself with synthetic arguments.
            InstanceHolder603.Invoke(popupMenu, new Velrinex.Forms.DoMethodEventHandler(Collection_CollectionChanged), InstanceHolder603.Instance);

            // fromMouse takes precedence. Otherwise a target that is itself a VelrinexPopupMenu is
            // replaced by that menu's Umber.Extra, and any other target is used as given, both
            // placed to the right and passed together with _parent's child.
            if (fromMouse)
            {
                StaticSelfHolder61.Invoke(popupMenu, null, null, PlacementMode.Mouse, StaticSelfHolder61.Instance01);
            }
            else if (placementTarget is Velrinex.Forms.VelrinexPopupMenu targetMenu)
            {
                StaticSelfHolder61.Invoke(popupMenu, ChildAccessor.Invoke(_parent, ChildAccessor.Child), Umber.Invoke(targetMenu, Umber.Extra), PlacementMode.Right, StaticSelfHolder61.Instance01);
            }
            else
            {
                StaticSelfHolder61.Invoke(popupMenu, ChildAccessor.Invoke(_parent, ChildAccessor.Child), placementTarget, PlacementMode.Right, StaticSelfHolder61.Instance01);
            }

            EnumeratorMover.Invoke(popupMenu, EnumeratorMover.FocusArg);
            SharedInstanceHolder35.Invoke(popupMenu, false, SharedInstanceHolder35.Value);
            // Returning here means the direct path below runs only when isMenuReady was cleared.
            return;
        }

        // These arguments carry settingKey, which after the loops holds the key of the only row
        // entry, together with the request type set through SharedInstanceHolder09.
        Velrinex.Forms.PopupMenuDoMethodEventArgs doMethodArgs = new Velrinex.Forms.PopupMenuDoMethodEventArgs();
        if (printType == PrintType.Preview || printType == PrintType.Print)
        {
            EntityMapper.Invoke(doMethodArgs, settingKey, EntityMapper.Slot02);
        }
        else
        {
            EntityMapper.Invoke(doMethodArgs, NameLookup.Invoke(231540, NameLookup.ResourceSet), EntityMapper.Slot02);
        }
        SharedInstanceHolder09.Invoke(doMethodArgs, printType, SharedInstanceHolder09.Instance04);
        // The menu is passed along although it was never opened. Because the method is async void,
        // callers cannot await this call or catch its exceptions.
        await InstanceHolder295.Invoke(this, popupMenu, doMethodArgs, InstanceHolder295.Slot01);
    }



}
