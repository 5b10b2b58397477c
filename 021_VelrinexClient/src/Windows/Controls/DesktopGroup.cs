/*
 * Shows one captioned group of DesktopGroupItem tiles in a WPF menu and keeps them ordered,
 * filtered and navigable. The constructors build the visual tree through DoDesktopGroup. AddItem
 * turns data objects into items: a VelrinexObject with or without a data row, a CallApplication, a
 * SearchTerm or one of three label kinds. It forwards each item's click and double-click to the
 * group's own events and inserts the item at a given index or in ordinal order. Filter marks the
 * items with a filter state, which MoveDown and MoveUp use to skip hidden ones. FilterIntellisense
 * starts a timer whose callback reaches FilterIntellisenseProcedure on the UI thread, which either
 * hides a group of the DesktopMenu or starts LoadFilterWords on a worker thread; ShowSearchTerms
 * turns the resulting words into SearchTerm entries back on the UI thread. The fields filterText,
 * desktopMenu and filterTimer are shared across these threads.
 */
namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Windows.Controls;
    using Velrinex.Client.Common.ServerConnector;
    using Velrinex.Client.Controls.Dashboard.Wrappers;
    using System.Windows;
    using System.Windows.Media;
    using Velrinex.Client.Common.DataLayer;
    using System.Threading;
    using Velrinex.Client.Common.DataLayer.ServerClasses;
    using Velrinex.Client.Common.Utils;
    using Velrinex.Client.Windows.Basics;
    using System.Linq;
    using System.Windows.Threading;
    using Velrinex.Types;
    using Velrinex.Client.Common.Logging;
    using System.Collections.Generic;
    using Velrinex.Client.Controls;
    using System.Threading.Tasks;
    using System.Text.RegularExpressions;
    using Velrinex.Database;
    using Velrinex.Client.Controls.Dashboard;
    using Velrinex.Client.Controls.Dashboard.Converters;
    using Velrinex.Client.Controls.Dashboard.Enumerables;

    /// <summary>
    /// The Content is a grid, and the header and the item panel sit in mainStackPanel. Everything
    /// that adds, removes, filters or navigates items works on ContentStackPanel.Children, which
    /// Children also hands out for IDragWrapPanel.
    /// </summary>
    public class DesktopGroup : UserControl, IDragWrapPanel
    {
        #region delegates

        /// <summary>
        /// Parameterless callback used to hand DoFilterOnUiThread to the dispatcher.
        /// </summary>
        private delegate void DoFilterAction();
        /// <summary>
        /// Callback with one object argument, used to hand ShowSearchTerms and its word list to the
        /// dispatcher.
        /// </summary>
        private delegate void LoadSearchTermsCallback(object @params);
        #endregion

        #region private fields

        /// <summary>
        /// The owning desktop, passed to every item built in AddItem. SaveItem adds to its Items
        /// list, and the double-click handler awaits a call on it.
        /// </summary>
        private readonly VelrinexDesktop desktop;
        private StackPanel mainStackPanel;
        private TextBlock headerTextBlock;
        /// <summary>
        /// Set by FilterIntellisense and then used by the timer, filter and search-term methods; it
        /// stays null until FilterIntellisense has run.
        /// </summary>
        private DesktopMenu desktopMenu;
        /// <summary>
        /// Text to filter by. FilterIntellisense stores the caller's text,
        /// FilterIntellisenseProcedure may narrow it to the word at the caret, and LoadFilterWords
        /// reads it on a worker thread.
        /// </summary>
        private string filterText = string.Empty;
        /// <summary>
        /// At most one pending filter timer. FilterIntellisense replaces it, and DoFilter,
        /// DoFilterOnUiThread, FilterIntellisenseProcedure and Dispose each dispose it and set it
        /// to null.
        /// </summary>
        private Timer filterTimer;
        /// <summary>
        /// Keeps the delegate passed to the current timer.
        /// </summary>
        private TimerCallback filterTimerCallback;
        private StackPanel contentStackPanel;
        private bool foundItemsGroup;
        private DesktopGroupItem lastSelectedItem;
        private FrameworkElement element;
        /// <summary>
        /// Backing delegates for the two public events; the add and remove accessors change them
        /// with Interlocked.CompareExchange.
        /// </summary>
        private DesktopMenuClickEventHandler desktopMenuClick;
        private DesktopMenuDoubleClickEventHandler desktopMenuDoubleClick;
        #endregion

        #region public properties

        /// <summary>
        /// Same collection as ContentStackPanel.Children, so it includes controls added through
        /// AddControl as well as items.
        /// </summary>
        public UIElementCollection Children => ContentStackPanel.Children;

        public StackPanel ContentStackPanel
        {
            get => contentStackPanel;
            private set => contentStackPanel = value;
        }

        public bool FoundItemsGroup
        {
            get => foundItemsGroup;
            private set => foundItemsGroup = value;
        }
        
        /// <summary>
        /// Counts every child of the content panel, not only DesktopGroupItem instances.
        /// </summary>
        public int ItemCount => ContentStackPanel.Children.Count;

        /// <summary>
        /// The group's header text.
        /// </summary>
        public TextBlock GroupCaption => headerTextBlock;

        /// <summary>
        /// A group the menu keeps when it removes groups; the first such group is the menu's
        /// first group.
        /// </summary>
        public bool DoNotRemove { get; set; }

        /// <summary>
        /// A group the menu removes again when it clears its dynamic groups from the panel.
        /// </summary>
        public bool IsDynamicGroup { get; set; }

        public DesktopGroupItem LastSelectedItem
        {
            set => lastSelectedItem = value; 
            get => lastSelectedItem;
        }

        /// <summary>
        /// Builds a group that is not the found-items group. Both constructors set desktop before
        /// DoDesktopGroup builds the controls.
        /// </summary>
        public DesktopGroup(VelrinexDesktop saw, string name, string caption)
        {
            this.desktop = saw;
            this.DoDesktopGroup(name, caption, false);
        }

        public DesktopGroup(VelrinexDesktop saw, string name, string caption, bool foundItemsGroup)
        {
            this.desktop = saw;
            this.DoDesktopGroup(name, caption, foundItemsGroup);
        }

        public FrameworkElement Element
        {
            get => element;
            set => element = value;
        }
        
        /// <summary>
        /// Adds or removes a handler without a lock. The delegate is read, then combined or
        /// reduced, and swapped in only if the field still holds what was read; if another thread
        /// changed it in between, the loop repeats with the newer value.
        /// </summary>
        public event DesktopMenuClickEventHandler DesktopMenuClick
        {
            add
            {
                DesktopMenuClickEventHandler desktopMenuClickEventHandler = desktopMenuClick;
                DesktopMenuClickEventHandler comparand;
                do
                {
                    comparand = desktopMenuClickEventHandler;
                    var value2 = (DesktopMenuClickEventHandler) Delegate.Combine(comparand, value);
                    desktopMenuClickEventHandler = Interlocked.CompareExchange(ref desktopMenuClick, value2, comparand);
                } while (desktopMenuClickEventHandler != comparand);
            }
            remove
            {
                DesktopMenuClickEventHandler desktopMenuClickEventHandler = desktopMenuClick;
                DesktopMenuClickEventHandler comparand;
                do
                {
                    comparand = desktopMenuClickEventHandler;
                    var value2 = (DesktopMenuClickEventHandler) Delegate.Remove(comparand, value);
                    desktopMenuClickEventHandler = Interlocked.CompareExchange(ref desktopMenuClick, value2, comparand);
                } while (desktopMenuClickEventHandler != comparand);
            }
        }
        
        /// <summary>
        /// Same lock-free pattern as DesktopMenuClick, applied to the double-click delegate.
        /// </summary>
        public event DesktopMenuDoubleClickEventHandler DesktopMenuDoubleClick
        {
            add
            {
                DesktopMenuDoubleClickEventHandler desktopMenuDoubleClickEventHandler = desktopMenuDoubleClick;
                DesktopMenuDoubleClickEventHandler comparand;
                do
                {
                    comparand = desktopMenuDoubleClickEventHandler;
                    var value2 = (DesktopMenuDoubleClickEventHandler) Delegate.Combine(comparand, value);
                    desktopMenuDoubleClickEventHandler =
                        Interlocked.CompareExchange(ref desktopMenuDoubleClick, value2, comparand);
                } while (desktopMenuDoubleClickEventHandler != comparand);
            }
            remove
            {
                DesktopMenuDoubleClickEventHandler desktopMenuDoubleClickEventHandler = desktopMenuDoubleClick;
                DesktopMenuDoubleClickEventHandler comparand;
                do
                {
                    comparand = desktopMenuDoubleClickEventHandler;
                    var value2 = (DesktopMenuDoubleClickEventHandler) Delegate.Remove(comparand, value);
                    desktopMenuDoubleClickEventHandler =
                        Interlocked.CompareExchange(ref desktopMenuDoubleClick, value2, comparand);
                } while (desktopMenuDoubleClickEventHandler != comparand);
            }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Only releases the filter timer; the null check makes a second call return without doing
        /// anything.
        /// </summary>
        public void Dispose()
        {
            if (filterTimer == null)
                return;
            filterTimer.Dispose();
            filterTimer = null;
        }

        /// <summary>
        /// Builds the visual tree: rootGrid layers tileGrid, painted with tileBrush, under
        /// mainStackPanel, which stacks the header above ContentStackPanel. Calling it again
        /// replaces Content and ContentStackPanel, so items added before are no longer shown.
        /// </summary>
        public void DoDesktopGroup(string name, string caption, bool foundItemsGroup)
        {
            this.Name = name;
            this.FoundItemsGroup = foundItemsGroup;
            // The same brush goes on the control and on rootGrid; ChangeToBackgroundPictureMode
            // and ChangeToBlackBackgroundMode later override both.
            this.Background = MemberLookup.anLZAN2gR(MemberLookup.Slot034);
            SolidColorBrush tileBrush = MlnAYPTItwikevZjoJF.anLZAN2gR(new ColorWrapper
            {
                Type = (TileColor)InventorySlot.anLZAN2gR(
                    Zephyr.anLZAN2gR(ValueAccessor.anLZAN2gR(ValueAccessor.vUqFeTO99N), Zephyr.Default),
                    InventorySlot.Secondary)
            }, MlnAYPTItwikevZjoJF.Slot01);
            this.mainStackPanel = new StackPanel();
            // SingletonHolder072 with slot Instance20 gets 1 for the stack panel here, and a value
            // from DoubleAccessor for tileGrid below.
            SingletonHolder072.anLZAN2gR(this.mainStackPanel, 1d, SingletonHolder072.Instance20);
            var tileGrid = new Grid();
            tileGrid.Background = tileBrush;
            SingletonHolder072.anLZAN2gR(tileGrid,
                DoubleAccessor.anLZAN2gR(
                    Zephyr.anLZAN2gR(ValueAccessor.anLZAN2gR(ValueAccessor.vUqFeTO99N), Zephyr.Default),
                    DoubleAccessor.PelFz0G3U5),
                SingletonHolder072.Instance20);
            var rootGrid = new Grid();
            rootGrid.Background = MemberLookup.anLZAN2gR(MemberLookup.Slot034);
            // Children of a Grid without rows or columns share one cell, and later children draw
            // on top. tileGrid must therefore be added before mainStackPanel to stay behind the
            // header and items.
            rootGrid.Children.Add(tileGrid);
            rootGrid.Children.Add(this.mainStackPanel);
            this.Content = rootGrid;
            this.headerTextBlock = new TextBlock();
            this.headerTextBlock.Text = caption;
            this.headerTextBlock.Style = (Style)StaticSelfHolder65.anLZAN2gR(
                SharedInstanceHolder39.anLZAN2gR(Alpine.anLZAN2gR(Alpine.VTaOvevkMe), SharedInstanceHolder39.Instance1),
                "VelrinexClass.MenuGroupHeader", StaticSelfHolder65.Instance02);
            // Margin and FontSize are set locally after the style, and local values outrank style
            // setters. They therefore stay in force when ApplyHeaderStyle or
            // ApplyAlternateHeaderStyle swaps the style.
            this.headerTextBlock.Margin = new Thickness(3.0, 0.0, 5.0, 10.0);
            this.headerTextBlock.FontSize = VelrinexFontSizes.MenuGroupHeader;
            // The header is added before ContentStackPanel, so it stays first in mainStackPanel.
            this.mainStackPanel.Children.Add(this.headerTextBlock);
            SelfInstanceHolderCc.anLZAN2gR(this, this.headerTextBlock, SelfInstanceHolderCc.WmHZ4NOLy2w);
            this.ContentStackPanel = new StackPanel();
            this.ContentStackPanel.Margin = new Thickness(9.0, 0.0, 12.0, 4.0);
            this.mainStackPanel.Children.Add(this.ContentStackPanel);
        }

        /// <summary>
        /// Returns the text unchanged when it has at most maxlength characters, otherwise its first
        /// maxlength characters followed by t. With maxlength 11, an 11-character text stays as is
        /// and a 15-character one becomes its first 11 characters plus t. A null text throws.
        /// </summary>
        private string ShortenText(string invalues, int maxlength, string t)
        {
            return invalues.Length <= maxlength
                ? invalues
                : invalues.Substring(0, maxlength) +
                  t;
        }

        /// <summary>
        /// Appends by passing the current child count as the index, which makes the main overload
        /// choose the sorted insertion path.
        /// </summary>
        public void AddItem(
            IServerConnector connector,
            object @object,
            ServerConnectorDataTable connectorDataTable,
            IDataRow row
        )
        {
            this.AddItem(connector, @object, connectorDataTable, row,
                ContentStackPanel.Children.Count);
        }

        /// <summary>
        /// Returns what follows the first ordinal occurrence of a NameLookup string, trimmed. A
        /// match at index 0, or no match (-1), returns s unchanged. Otherwise exactly one character
        /// at the match is skipped: with a match at index 4 in a 10-character string, Substring(5,
        /// 5) keeps the last five characters.
        /// </summary>
        private string GetTextAfterSeparator(string s)
        {
            var index = s.IndexOf(NameLookup.anLZAN2gR(5336, NameLookup.ResourceSet), StringComparison.Ordinal);
            if (index <= 0)
                return s;
            return s.Substring(index + 1, s.Length - index - 1).Trim();
        }

        /// <summary>
        /// Creates at most one DesktopGroupItem, chosen by the object's runtime type in the order
        /// of the tests below. Any other type, or a VelrinexObject row that yields no caption, adds
        /// nothing. The item gets the group's click handlers and is placed at contentIndex, or in
        /// sorted position when contentIndex equals the child count.
        /// </summary>
        public void AddItem(
            IServerConnector connector,
            object @object,
            ServerConnectorDataTable connectorDataTable,
            IDataRow row,
            int contentIndex)
        {
            DesktopGroupItem item = null;

            if (@object is VelrinexObject velrinexObject)
            {
                // Without a row the item shows the object's own texts; the same BarItemReader
                // value is passed for both text arguments.
                if (row == null)
                {
                    item = new DesktopGroupItem(this.desktop, connector, this,
                        SingletonHolder563.anLZAN2gR(velrinexObject, SingletonHolder563.Slot211),
                        BarItemReader.anLZAN2gR(velrinexObject, BarItemReader.RKCZ4pd06Cr),
                        BarItemReader.anLZAN2gR(velrinexObject, BarItemReader.RKCZ4pd06Cr),
                        @object);
                }
                else
                {
                    // With a row, up to seven shown columns are turned into text. The first
                    // becomes caption and value, and later ones are joined into detailCaptions and
                    // detailValues.
                    var caption = string.Empty;
                    var value = string.Empty;
                    var detailCaptions = string.Empty;
                    var detailValues = string.Empty;
                    var lineCount = 0;

                    var columns = (IEnumerable<IDataColumn>)CollectionAccessor.anLZAN2gR(
                        StateHolder17.anLZAN2gR(row, StateHolder17.Holder17Slot01), CollectionAccessor.y8RZMBP7S7F);
                    foreach (var column in columns)
                    {
                        string columnName = SingletonHolder714.anLZAN2gR(column, SingletonHolder714.Instance11);
                        // Seven column names, read through NameLookup, are never shown.
                        bool isSkippedColumn =
                            columnName == NameLookup.anLZAN2gR(61578, NameLookup.ResourceSet) ||
                            columnName == NameLookup.anLZAN2gR(61602, NameLookup.ResourceSet) ||
                            columnName == NameLookup.anLZAN2gR(61626, NameLookup.ResourceSet) ||
                            columnName == NameLookup.anLZAN2gR(61650, NameLookup.ResourceSet) ||
                            columnName == NameLookup.anLZAN2gR(61674, NameLookup.ResourceSet) ||
                            columnName == NameLookup.anLZAN2gR(17076, NameLookup.ResourceSet) ||
                            columnName == NameLookup.anLZAN2gR(61724, NameLookup.ResourceSet);
                        string columnPrefix = NameLookup.anLZAN2gR(61782, NameLookup.ResourceSet);

                        // Only columns for which the Thistle call with the prefix's length yields
                        // the prefix itself are considered.
                        if (!isSkippedColumn &&
                            Thistle.anLZAN2gR(columnName, columnPrefix.Length, Thistle.Default) == columnPrefix)
                        {
                            // The field is looked up by column name in the table's dictionary, so
                            // a non-null row needs a non-null connectorDataTable. The overloads
                            // without a row pass null for both.
                            cField field = ((SafeDictionary<string, cField>)SingletonHolder683.anLZAN2gR(
                                connectorDataTable, SingletonHolder683.Slot280))[columnName];
                            eFieldType fieldType = StateHolder94.anLZAN2gR(field, StateHolder94.Holder94Slot02);

                            // Eight field types can be shown. Fields whose control type is Picture
                            // are left out even when their type is one of them.
                            bool isDisplayedType = fieldType == eFieldType.Text ||
                                                   fieldType == eFieldType.Memo ||
                                                   fieldType == eFieldType.DateTime ||
                                                   fieldType == eFieldType.Integer ||
                                                   fieldType == eFieldType.Double ||
                                                   fieldType == eFieldType.Boolean ||
                                                   fieldType == eFieldType.Date ||
                                                   fieldType == eFieldType.Time;

                            if (isDisplayedType &&
                                StateHolder81.anLZAN2gR(field, StateHolder81.Holder81Slot02) != eControlType.Picture)
                            {
                                object rawValue = SingletonHolder654.anLZAN2gR(row, columnName, SingletonHolder654.Instance3);
                                // Null and empty values produce no line and do not count toward
                                // lineCount.
                                if (rawValue != null && rawValue.ToString().Length > 0)
                                {
                                    var text = string.Empty;
                                    DateTime dateTime;
                                    // The switch reads the same field type as fieldType, and every
                                    // type that passed isDisplayedType has a branch, so text is
                                    // always set here.
                                    switch (StateHolder94.anLZAN2gR(field, StateHolder94.Holder94Slot02))
                                    {
                                        case eFieldType.Text:
                                        case eFieldType.Memo:
                                        case eFieldType.Integer:
                                        case eFieldType.Double:
                                        case eFieldType.Boolean:
                                            text = rawValue.ToString();
                                            // For text, number and boolean values, WindowStates
                                            // decides whether Holder040 replaces the raw string.
                                            if (WindowStates.anLZAN2gR(connectorDataTable, text, WindowStates.Primary))
                                                text = Holder040.anLZAN2gR(connectorDataTable, text, false, Holder040.Slot02);
                                            break;
                                        // The three date and time types are all converted with
                                        // DateTimeConverter and differ only in the formatter used.
                                        case eFieldType.DateTime:
                                            dateTime = DateTimeConverter.anLZAN2gR(rawValue, DateTimeConverter.DUXZ4rUdPsd);
                                            text = SingletonHolder693.anLZAN2gR(ref dateTime,
                                                SingletonHolder615.anLZAN2gR(SingletonHolder615.SharedInstance1),
                                                SingletonHolder693.Slot288);
                                            break;
                                        case eFieldType.Date:
                                            dateTime = DateTimeConverter.anLZAN2gR(rawValue, DateTimeConverter.DUXZ4rUdPsd);
                                            text = SingletonHolder464.anLZAN2gR(ref dateTime, SingletonHolder464.Instance1);
                                            break;
                                        case eFieldType.Time:
                                            dateTime = DateTimeConverter.anLZAN2gR(rawValue, DateTimeConverter.DUXZ4rUdPsd);
                                            text = SingletonHolder464.anLZAN2gR(ref dateTime, SingletonHolder464.Instance2);
                                            break;
                                    }

                                    // Two different NameLookup strings are both replaced by a
                                    // third, the same string FilterIntellisenseProcedure uses as
                                    // its word separator. The first of the two is also the string
                                    // that joins detail entries below.
                                    string singleLineText = text
                                        .Replace(NameLookup.anLZAN2gR(15248, NameLookup.ResourceSet),
                                            NameLookup.anLZAN2gR(5330, NameLookup.ResourceSet))
                                        .Replace(NameLookup.anLZAN2gR(15242, NameLookup.ResourceSet),
                                            NameLookup.anLZAN2gR(5330, NameLookup.ResourceSet));

                                    // The first shown column gives the caption and the value. The
                                    // caption is its field name, cut to 11 characters plus a
                                    // marker, followed by a suffix; the value is cut to 25
                                    // characters.
                                    if (lineCount == 0)
                                    {
                                        caption = ShortenText(
                                                      GetTextAfterSeparator(InstanceHolder412.anLZAN2gR(field, InstanceHolder412.Instance10)),
                                                      11, NameLookup.anLZAN2gR(5342, NameLookup.ResourceSet)) +
                                                  NameLookup.anLZAN2gR(16660, NameLookup.ResourceSet);
                                        value = ShortenText(singleLineText, 25, NameLookup.anLZAN2gR(5342, NameLookup.ResourceSet));
                                    }
                                    else
                                    {
                                        // The joining string goes only between entries, so three
                                        // detail lines give c1, separator, c2, separator, c3 in
                                        // detailCaptions, and the same shape in detailValues.
                                        if (detailCaptions.Length > 0)
                                        {
                                            detailCaptions = detailCaptions + NameLookup.anLZAN2gR(15248, NameLookup.ResourceSet);
                                            detailValues = detailValues + NameLookup.anLZAN2gR(15248, NameLookup.ResourceSet);
                                        }

                                        // Detail captions read the field name through
                                        // FieldValueAccessor instead of InstanceHolder412, and
                                        // mark cut text with a different string than the first
                                        // line.
                                        detailCaptions = string.Concat(detailCaptions,
                                            ShortenText(
                                                GetTextAfterSeparator(FieldValueAccessor.anLZAN2gR(field, FieldValueAccessor.xj7YhSgOqr)),
                                                11, NameLookup.anLZAN2gR(28676, NameLookup.ResourceSet)),
                                            NameLookup.anLZAN2gR(16660, NameLookup.ResourceSet));
                                        detailValues = detailValues +
                                                       ShortenText(singleLineText, 25, NameLookup.anLZAN2gR(28676, NameLookup.ResourceSet));
                                    }

                                    lineCount++;
                                }
                            }
                        }

                        // The test runs after each column, so the seventh shown column raises
                        // lineCount to 7 and ends the loop. That gives at most one caption line
                        // plus six detail lines.
                        if (lineCount > 6)
                            break;
                    }

                    // caption stays empty when no column produced a line; then item remains null
                    // and nothing is added.
                    if (caption.Trim().Length > 0)
                    {
                        item = new DesktopGroupItem(this.desktop, connector, this,
                            SingletonHolder563.anLZAN2gR(velrinexObject, SingletonHolder563.Slot211),
                            caption, value, detailCaptions, detailValues, value, @object);
                        // The value passed grows with the number of lines: 1 line gives 1 * 18 + 4
                        // = 22, and 7 lines give 130.
                        SingletonHolder072.anLZAN2gR(item, lineCount * 18 + 4, SingletonHolder072.Instance17);
                    }
                }
            }
            else if (@object is CallApplication callApplication)
            {
                // For a CallApplication, SearchTerm or DesktopLabel the item is built from the
                // object's own members, again with one value passed for both text arguments.
                item = new DesktopGroupItem(this.desktop, connector, this,
                    BarItemReader.anLZAN2gR(callApplication, BarItemReader.s4FZ49uvynN),
                    BarItemReader.anLZAN2gR(callApplication, BarItemReader.uYMZ4JIDmcl),
                    BarItemReader.anLZAN2gR(callApplication, BarItemReader.uYMZ4JIDmcl),
                    @object);
            }
            else if (@object is SearchTerm searchTerm)
            {
                item = new DesktopGroupItem(this.desktop, connector, this,
                    BarItemReader.anLZAN2gR(searchTerm, BarItemReader.TViZ4CphbeR),
                    StateHolder56.anLZAN2gR(searchTerm, StateHolder56.ui9Z43nOhXB),
                    StateHolder56.anLZAN2gR(searchTerm, StateHolder56.ui9Z43nOhXB),
                    @object);
            }
            else if (@object is DesktopLabels.DesktopLabel desktopLabel)
            {
                item = new DesktopGroupItem(this.desktop, connector, this,
                    StateHolder56.anLZAN2gR(desktopLabel, StateHolder56.YQvZ4BtAWU0),
                    StateHolder56.anLZAN2gR(desktopLabel, StateHolder56.z4DZ4oucCei),
                    StateHolder56.anLZAN2gR(desktopLabel, StateHolder56.z4DZ4oucCei),
                    @object);
                // A DesktopLabel item also gets a brush, looked up by a NameLookup key, through
                // StyleApplier.
                StyleApplier.anLZAN2gR(item, (Brush)StaticSelfHolder65.anLZAN2gR(
                    SharedInstanceHolder39.anLZAN2gR(Alpine.anLZAN2gR(Alpine.VTaOvevkMe), SharedInstanceHolder39.Instance1),
                    NameLookup.anLZAN2gR(61812, NameLookup.ResourceSet), StaticSelfHolder65.Instance02),
                    StyleApplier.Instance01);
            }
            else if (@object is BrushLabels.BrushLabel brushLabel)
            {
                // Brush and object labels pass the object read through ContextReader as the item's
                // object rather than the label itself, and they use it for the first argument too.
                item = new DesktopGroupItem(this.desktop, connector, this,
                    SingletonHolder563.anLZAN2gR(ContextReader.anLZAN2gR(brushLabel, ContextReader.hnBZ4KBKHFk), SingletonHolder563.Slot211),
                    StateHolder56.anLZAN2gR(brushLabel, StateHolder56.RWIZ4S3FO4D),
                    StateHolder56.anLZAN2gR(brushLabel, StateHolder56.RWIZ4S3FO4D),
                    ContextReader.anLZAN2gR(brushLabel, ContextReader.hnBZ4KBKHFk));
                // Both label kinds pass 12 through SingletonHolder072 with slot Instance1.
                SingletonHolder072.anLZAN2gR(item, 12d, SingletonHolder072.Instance1);
            }
            else if (@object is ObjectLabels.ObjectLabel objectLabel)
            {
                item = new DesktopGroupItem(this.desktop, connector, this,
                    SingletonHolder563.anLZAN2gR(ContextReader.anLZAN2gR(objectLabel, ContextReader.VJGZ4j8tInA), SingletonHolder563.Slot211),
                    StateHolder56.anLZAN2gR(objectLabel, StateHolder56.qhxZ454RUvW),
                    StateHolder56.anLZAN2gR(objectLabel, StateHolder56.qhxZ454RUvW),
                    ContextReader.anLZAN2gR(objectLabel, ContextReader.VJGZ4j8tInA));
                SingletonHolder072.anLZAN2gR(item, 12d, SingletonHolder072.Instance1);
            }

            if (item == null)
                return;

            // The group's handlers forward these to its own events, so subscribers of the group
            // hear clicks of every item it built.
            item.DesktopMenuClick += OnItemDesktopMenuClick;
            item.DesktopMenuDoubleClick += Item_DesktopMenuDoubleClick;

            // An explicit index inserts there without looking at the order.
            if (contentIndex != this.Children.Count)
            {
                ContentStackPanel.Children.Insert(contentIndex, item);
                return;
            }

            // Counts the leading children whose key, compared ordinally, is not greater than the
            // new item's key, and inserts after them. With keys A, C, D and a new B, A passes and
            // C stops the count, so B goes to index 1; equal keys go after existing ones, and Z
            // sorts before a. Non-item children give a null key, which sorts before any non-null
            // string, so they are passed over. Existing children are keyed through URoOKhhQaGQ,
            // the new item through jAbOKY6ULnh.
            var sortedIndex = ContentStackPanel.Children.Cast<object>()
                .Select(o => o as DesktopGroupItem)
                .TakeWhile(s => string.Compare(
                    s == null ? null : StateHolder672.anLZAN2gR(s, StateHolder672.URoOKhhQaGQ),
                    StateHolder672.anLZAN2gR(item, StateHolder672.jAbOKY6ULnh),
                    StringComparison.Ordinal) <= 0)
                .Count();
            ContentStackPanel.Children.Insert(sortedIndex, item);
        }

        /// <summary>
        /// Appends any control without an item check. Such a child clears found in MoveDown and
        /// MoveUp, makes Filter return early, and is passed over by sorted insertion.
        /// </summary>
        public void AddControl(Control ctrl)
        {
            ContentStackPanel.Children.Add(ctrl);
        }

        /// <summary>
        /// Without a table and row, a VelrinexObject takes the row-less path.
        /// </summary>
        public void AddItem(IServerConnector connector, object @object)
        {
            this.AddItem(connector, @object, null, null);
        }

        public void AddItem(IServerConnector connector, object @object, int contentIndex)
        {
            this.AddItem(connector, @object, null, null, contentIndex);
        }

        /// <summary>
        /// Both sides are typed object, so == compares references and every item holding this exact
        /// instance is removed.
        /// </summary>
        public void RemoveItem(object @object)
        {
            var itemsToRemove = ContentStackPanel.Children.OfType<DesktopGroupItem>()
                .Where(item => SelfInstanceHolderY.anLZAN2gR(item, SelfInstanceHolderY.tw7Z83460Fb) == @object)
                .ToList();
            // The matches are copied to a list first, so the loop can remove them from Children
            // without enumerating it.
            foreach (var item in itemsToRemove)
                ContentStackPanel.Children.Remove(item);
        }

        /// <summary>
        /// Keeps the group's item for the object in the desktop's list of last items (Items), from
        /// which the menu builds its last-items group again (DesktopMenu.Filter). An object the
        /// group shows no item for is not kept.
        /// </summary>
        public void SaveItem(IServerConnector connector, object @object)
        {
            // LastOrDefault takes the last matching item, and the Contains check keeps
            // desktop.Items free of repeats of it.
            DesktopGroupItem item = ContentStackPanel.Children.OfType<DesktopGroupItem>()
                .LastOrDefault(i => SelfInstanceHolderY.anLZAN2gR(i, SelfInstanceHolderY.tw7Z83460Fb) == @object);
            if (item != null && !desktop.Items.Contains(item))
                desktop.Items.Add(item);
        }

        /// <summary>
        /// Returns the next DesktopGroupItem after activeSelectedItem whose filter state is not
        /// NotFiltered, or the first such item when activeSelectedItem is null. The active item
        /// itself is never returned, because found is set only after its own check. With children
        /// A, B (NotFiltered), C and A active, C is returned. A non-item child clears found again,
        /// and null comes back when nothing eligible follows.
        /// </summary>
        public DesktopGroupItem MoveDown(DesktopGroupItem activeSelectedItem)
        {
            bool found = activeSelectedItem == null;
            foreach (object child in ContentStackPanel.Children)
            {
                var item = child as DesktopGroupItem;
                if (item == null)
                {
                    found = false;
                    continue;
                }

                if (found &&
                    InstanceHolder157.anLZAN2gR(item, InstanceHolder157.Instance01) != DesktopGroupItemFilterState.NotFiltered)
                    return item;

                if (child.Equals(activeSelectedItem))
                    found = true;
            }

            return null;
        }

        /// <summary>
        /// Mirror of MoveDown, walking from the last child to the first. It returns the nearest
        /// eligible item before activeSelectedItem, or the last eligible one when
        /// activeSelectedItem is null.
        /// </summary>
        public DesktopGroupItem MoveUp(DesktopGroupItem activeSelectedItem)
        {
            bool found = activeSelectedItem == null;
            for (int index = ContentStackPanel.Children.Count - 1; index >= 0; index--)
            {
                object child = ContentStackPanel.Children[index];
                var item = child as DesktopGroupItem;
                if (item == null)
                {
                    found = false;
                    continue;
                }

                if (found &&
                    InstanceHolder157.anLZAN2gR(item, InstanceHolder157.Instance01) != DesktopGroupItemFilterState.NotFiltered)
                    return item;

                if (child.Equals(activeSelectedItem))
                    found = true;
            }

            return null;
        }

        /// <summary>
        /// Counts only DesktopGroupItem children, so controls added with AddControl do not shift
        /// the result. If the item is not found, the loop ends with the item count minus one, or -1
        /// when there are no items.
        /// </summary>
        public int GetIndexItem(DesktopGroupItem item)
        {
            int index = -1;
            foreach (var current in ContentStackPanel.Children.OfType<DesktopGroupItem>())
            {
                index++;
                if (current.Equals(item))
                    return index;
            }

            return index;
        }

        /// <summary>
        /// Same as GetIndexItem, but counts only items whose Visibility is Visible; Hidden and
        /// Collapsed items are skipped.
        /// </summary>
        public int GetVisibleIndexItem(DesktopGroupItem item)
        {
            int index = -1;
            foreach (var current in ContentStackPanel.Children.OfType<DesktopGroupItem>()
                         .Where(element => element.Visibility == Visibility.Visible))
            {
                index++;
                if (current.Equals(item))
                    return index;
            }

            return index;
        }

        /// <summary>
        /// Stores the menu and text and starts a timer that fires after 120 ms. Any pending timer
        /// is disposed first, so a further call during that wait stops the earlier timer from
        /// firing.
        /// </summary>
        public void FilterIntellisense(DesktopMenu sawm, string filtertext)
        {
            this.desktopMenu = sawm;
            this.filterText = filtertext;
            if (this.filterTimer != null)
            {
                this.filterTimer.Dispose();
                this.filterTimer = null;
            }
            this.filterTimerCallback = new TimerCallback(DoFilter);
            AutoResetEvent @params = new AutoResetEvent(false);
            // Due time is 120 ms and the period is 1 ms; DoFilter disposes the timer when it runs.
            this.filterTimer = new Timer(filterTimerCallback, @params, 120, 1);
        }

        /// <summary>
        /// Normalizes the trimmed text with FieldValueAccessor, the same transform MatchesFilter
        /// applies to each item's key. Each item becomes Normal for empty text, Filtered when it
        /// matches, or NotFiltered. Returns whether any item became Normal or Filtered, which is
        /// false for a group without children. A null text throws at Trim.
        /// </summary>
        public bool Filter(string filtertext)
        {
            bool anyVisible = false;
            filtertext = FieldValueAccessor.anLZAN2gR(filtertext.Trim(), FieldValueAccessor.TfHYzojhhI);
            foreach (var item in ContentStackPanel.Children.Cast<object>().Select(o => o as DesktopGroupItem))
            {
                // A child that is not an item ends the pass with true, leaving later items in
                // their previous state.
                if (item == null)
                    return true;

                BoolPropertySetter2.anLZAN2gR(item, false, BoolPropertySetter2.cocZ8NiwvXW);
                if (filtertext.Length == 0)
                {
                    JLQPXcZ8RnSDFBEPuiap.anLZAN2gR(item, DesktopGroupItemFilterState.Normal, JLQPXcZ8RnSDFBEPuiap.YF9Z8U5lhC4);
                    anyVisible = true;
                }
                else if (MatchesFilter(item, filtertext))
                {
                    JLQPXcZ8RnSDFBEPuiap.anLZAN2gR(item, DesktopGroupItemFilterState.Filtered, JLQPXcZ8RnSDFBEPuiap.YF9Z8U5lhC4);
                    anyVisible = true;
                }
                else
                {
                    JLQPXcZ8RnSDFBEPuiap.anLZAN2gR(item, DesktopGroupItemFilterState.NotFiltered, JLQPXcZ8RnSDFBEPuiap.YF9Z8U5lhC4);
                }
            }

            return anyVisible;
        }
        #endregion

        #region private methods

        /// <summary>
        /// The delegate is copied to a local first, so a handler removed on another thread between
        /// the check and the call cannot turn the call into a null invocation. The item stays the
        /// sender.
        /// </summary>
        private void OnItemDesktopMenuClick(object sender, DesktopMenuClickEventArgs e)
        {
            var handler = desktopMenuClick;
            if (handler == null)
                return;
            handler(sender, e);
        }

        /// <summary>
        /// Forwards an item's double-click to the group's subscribers with the same sender and
        /// arguments.
        /// </summary>
        private async void Item_DesktopMenuDoubleClick(object sender, DesktopMenuClickEventArgs e)
        {
            // Without subscribers nothing runs, not even the preparation for VelrinexObject
            // entries. Exceptions are logged, because an async void method would otherwise surface
            // them unobserved.
            if (desktopMenuDoubleClick == null)
                return;

            try
            {
                object pending = Notification.anLZAN2gR(e, Notification.Pending);
                // For a VelrinexObject, the awaited call finishes before subscribers are notified.
                if (pending is VelrinexObject && this.desktop != null)
                {
                    await AccountHolder.anLZAN2gR(this.desktop, this.desktop,
                        SingletonHolder563.anLZAN2gR(pending as VelrinexObject, SingletonHolder563.Slot211),
                        AccountHolder.NCHOK2jZGZD);
                }

                desktopMenuDoubleClick(sender, e);
            }
            catch (Exception ex)
            {
                SingletonHolder753.anLZAN2gR(this, ex, null, true, global::Common.Logging.LogLevel.Error,
                    NameLookup.anLZAN2gR(198546, NameLookup.ResourceSet), SingletonHolder753.Slot298);
            }
        }

        /// <summary>
        /// Fills a menu group with one SearchTerm per word. Called with the word list on the thread
        /// LoadFilterWords starts, it hands itself and the same argument to the dispatcher at
        /// Render priority and then sleeps 1 ms; on the UI thread it does the work.
        /// </summary>
        private void ShowSearchTerms(object searchWords)
        {
            if (CheckAccess())
            {
                InstanceHolder334.anLZAN2gR(this.desktopMenu, InstanceHolder334.Instance12);
                // The group is cleared before the new terms go in, so earlier suggestions never
                // stay beside new ones.
                DependencyValueReader.anLZAN2gR(this.desktopMenu, DependencyValueReader.XZ3Z82wgTP4).Children.Clear();
                var words = searchWords as List<string>;
                // An argument that is not a List<string>, such as null, leaves the group empty,
                // and it is collapsed below.
                if (words != null)
                {
                    var searchTerms = words.Select(word =>
                    {
                        var term = new SearchTerm();
                        // Each term is named from a NameLookup prefix and a fresh GUID, with the
                        // string GetTextAfterSeparator searches for removed. Two terms for the
                        // same word therefore still get different names.
                        SelfInstanceHolderAo.anLZAN2gR(term,
                            NameLookup.anLZAN2gR(198516, NameLookup.ResourceSet) +
                            Guid.NewGuid().ToString().Replace(NameLookup.anLZAN2gR(5336, NameLookup.ResourceSet), string.Empty),
                            SelfInstanceHolderAo.kwHZ0wHd9lR);
                        SelfInstanceHolderAo.anLZAN2gR(term, word, SelfInstanceHolderAo.EmWZ0M7sMk8);
                        // A second value is the word enclosed on both sides in the same NameLookup
                        // string.
                        ValueNodeRegistry.anLZAN2gR(term,
                            string.Concat(NameLookup.anLZAN2gR(14548, NameLookup.ResourceSet), word,
                                NameLookup.anLZAN2gR(14548, NameLookup.ResourceSet)),
                            ValueNodeRegistry.Default);
                        return term;
                    });
                    // searchTerms is built lazily, so the terms are created here, one per word, as
                    // each is added with the menu's connector.
                    foreach (var searchTerm in searchTerms)
                    {
                        InstanceHolder346.anLZAN2gR(
                            DependencyValueReader.anLZAN2gR(this.desktopMenu, DependencyValueReader.XZ3Z82wgTP4),
                            ConnectorAccessor2.anLZAN2gR(this.desktopMenu, ConnectorAccessor2.pTKZ8sj8TD8),
                            searchTerm, InstanceHolder346.Instance01);
                    }
                }

                var foundGroup = DependencyValueReader.anLZAN2gR(this.desktopMenu, DependencyValueReader.XZ3Z82wgTP4);
                // The group is shown only when at least one term was added.
                foundGroup.Visibility = foundGroup.Children.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                mr1youZ8HGcoRw3St4Nk.anLZAN2gR(this.Dispatcher, DispatcherPriority.Render,
                    new LoadSearchTermsCallback(ShowSearchTerms), searchWords, mr1youZ8HGcoRw3St4Nk.r5AZ8LuKslV);
                Thread.Sleep(1);
            }
        }

        private void LoadFilterWords()
        {
            try
            {
                // This runs on a background thread started from FilterIntellisenseProcedure. It
                // asks the server for words matching the current filter text, and any failure,
                // including one thrown when Result is read, is only logged.
                Task<List<string>> searchWordsTask = K8ZetsZ8MPnygIWBb5wW.anLZAN2gR(
                    ConnectorAccessor2.anLZAN2gR(this.desktopMenu, ConnectorAccessor2.pTKZ8sj8TD8),
                    FieldValueAccessor.anLZAN2gR(this.filterText, FieldValueAccessor.TfHYzojhhI),
                    K8ZetsZ8MPnygIWBb5wW.EQtZ8kqNvBv);
                // Waits 300 ms on this worker thread. Reading Result then blocks until the task is
                // done, and a failed task throws AggregateException, which the catch logs.
                Thread.Sleep(300);
                // ShowSearchTerms first runs on a new thread of its own and moves to the UI thread
                // from there; this thread's IsBackground stays at the default false.
                var thread = new Thread(new ParameterizedThreadStart(ShowSearchTerms));
                thread.Priority = ThreadPriority.Normal;
                thread.Start(searchWordsTask.Result);
            }
            catch (Exception ex)
            {
                ErrorLogger.anLZAN2gR(this, ex, NameLookup.anLZAN2gR(61858, NameLookup.ResourceSet), ErrorLogger.ErrorCategory);
            }
        }

        /// <summary>
        /// Runs on the UI thread. If the InstanceHolder254 check fails, nothing else happens.
        /// Otherwise it narrows filterText to the word at the caret of the menu's text box, then
        /// either hides the menu group or starts LoadFilterWords. The finally block disposes the
        /// timer on every path, including the early return.
        /// </summary>
        private void FilterIntellisenseProcedure()
        {
            try
            {
                try
                {
                    if (!InstanceHolder254.anLZAN2gR(this, InstanceHolder254.Instance12))
                        return;

                    if (InstanceHolder167.anLZAN2gR(this.desktopMenu, InstanceHolder167.Instance05) != null)
                    {
                        TextBox textbox = ChildAccessor.anLZAN2gR(
                            InstanceHolder167.anLZAN2gR(this.desktopMenu, InstanceHolder167.Instance05),
                            ChildAccessor.rOvZkk8siAN);
                        // The word runs from just after the last separator before the caret to
                        // just before the next separator, or to the end. With 20 characters,
                        // separators at 7 and 13 and the caret at 10, wordStart is 7 and wordEnd
                        // 13, giving Substring(8, 5). With the caret at 20, wordStart is 13 and
                        // wordEnd -1, giving Substring(14, 6). If no separator precedes the caret,
                        // or it sits at index 0, filterText keeps the stored text.
                        if (textbox.CaretIndex > 0)
                        {
                            string separator = NameLookup.anLZAN2gR(5330, NameLookup.ResourceSet);
                            int wordStart = textbox.CaretIndex >= textbox.Text.Length
                                ? textbox.Text.LastIndexOf(separator, textbox.CaretIndex, StringComparison.Ordinal)
                                : textbox.Text.LastIndexOf(separator, textbox.CaretIndex - 1, StringComparison.Ordinal);
                            if (wordStart > 0)
                            {
                                int wordEnd = textbox.Text.IndexOf(separator, textbox.CaretIndex, StringComparison.Ordinal);
                                this.filterText = wordEnd > 0
                                    ? textbox.Text.Substring(wordStart + 1, wordEnd - wordStart - 1)
                                    : textbox.Text.Substring(wordStart + 1, textbox.Text.Length - wordStart - 1);
                            }
                        }
                    }

                    this.filterText = this.filterText.Trim();
                    // Empty text, or text in which the NameLookup pattern matches more than once,
                    // makes the menu's InstanceHolder334 call and collapses the group; otherwise
                    // words are loaded.
                    MatchCollection matches = Regex.Matches(this.filterText, NameLookup.anLZAN2gR(14554, NameLookup.ResourceSet));
                    if (this.filterText.Trim().Length == 0 || matches.Count > 1)
                    {
                        InstanceHolder334.anLZAN2gR(this.desktopMenu, InstanceHolder334.Instance12);
                        DependencyValueReader.anLZAN2gR(this.desktopMenu, DependencyValueReader.XZ3Z82wgTP4).Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        var thread = new Thread(new ThreadStart(LoadFilterWords));
                        // A background thread does not keep the process alive; LoadFilterWords
                        // reads filterText as soon as it starts.
                        thread.IsBackground = true;
                        thread.Priority = ThreadPriority.Normal;
                        thread.Start();
                    }
                }
                catch (Exception ex)
                {
                    // On failure the group is collapsed as well, after logging.
                    ErrorLogger.anLZAN2gR(this, ex, NameLookup.anLZAN2gR(61892, NameLookup.ResourceSet), ErrorLogger.ErrorCategory);
                    DependencyValueReader.anLZAN2gR(this.desktopMenu, DependencyValueReader.XZ3Z82wgTP4).Visibility = Visibility.Collapsed;
                }
            }
            finally
            {
                if (this.filterTimer != null)
                {
                    this.filterTimer.Dispose();
                    this.filterTimer = null;
                }
            }
        }

        /// <summary>
        /// Dispatcher target of DoFilter. Once it runs on the UI thread CheckAccess is true, and
        /// the procedure runs directly.
        /// </summary>
        private void DoFilterOnUiThread()
        {
            if (this.filterTimer != null)
            {
                this.filterTimer.Dispose();
                this.filterTimer = null;
            }

            if (this.Dispatcher.CheckAccess())
                FilterIntellisenseProcedure();
            else
                InstanceHolder302.anLZAN2gR(this.Dispatcher, DispatcherPriority.Background, new DoFilterAction(DoFilterOnUiThread), InstanceHolder302.Instance);
        }

        /// <summary>
        /// Timer callback, running on a thread-pool thread. It stops the timer before anything
        /// else, then runs the filter on the UI thread, posting through DoFilterOnUiThread when called from
        /// another thread.
        /// </summary>
        private void DoFilter(object stateInfo)
        {
            if (this.filterTimer != null)
            {
                this.filterTimer.Dispose();
                this.filterTimer = null;
            }

            // On the thread-pool thread CheckAccess is false, so the filter normally reaches the
            // UI thread through DoFilterOnUiThread at Background priority.
            if (this.Dispatcher.CheckAccess())
                FilterIntellisenseProcedure();
            else
                InstanceHolder302.anLZAN2gR(this.Dispatcher, DispatcherPriority.Background, new DoFilterAction(DoFilterOnUiThread), InstanceHolder302.Instance);
        }

        /// <summary>
        /// Splits the text at spaces, drops empty pieces, and requires every piece to pass the
        /// InstanceHolder232 test against the item's normalized key. That is the key sorted
        /// insertion reads for a new item. For "ab  cd", the empty piece between the two spaces is
        /// dropped, and both ab and cd must pass.
        /// </summary>
        private bool MatchesFilter(DesktopGroupItem searchItem, string filtertext)
        {
            return filtertext.Split(' ', StringSplitOptions.None)
                .Where(t => t.Trim().Length > 0)
                .All(t => InstanceHolder232.anLZAN2gR(
                    FieldValueAccessor.anLZAN2gR(StateHolder672.anLZAN2gR(searchItem, StateHolder672.jAbOKY6ULnh), FieldValueAccessor.TfHYzojhhI),
                    t.Trim(), InstanceHolder232.Instance02));
        }

        /// <summary>
        /// Restores the header style set in DoDesktopGroup.
        /// </summary>
        internal void ApplyHeaderStyle()
        {
            headerTextBlock.Style = (Style)StaticSelfHolder65.anLZAN2gR(
                SharedInstanceHolder39.anLZAN2gR(Alpine.anLZAN2gR(Alpine.VTaOvevkMe), SharedInstanceHolder39.Instance1),
                "VelrinexClass.MenuGroupHeader", StaticSelfHolder65.Instance02);
        }

        /// <summary>
        /// Switches the header to a second style looked up by key; the local Margin and FontSize
        /// stay.
        /// </summary>
        internal void ApplyAlternateHeaderStyle()
        {
            headerTextBlock.Style = (Style)StaticSelfHolder65.anLZAN2gR(
                SharedInstanceHolder39.anLZAN2gR(Alpine.anLZAN2gR(Alpine.VTaOvevkMe), SharedInstanceHolder39.Instance1),
                "VelrinexClass.MenuGroupHeaderNoSavedAvailable", StaticSelfHolder65.Instance02);
        }
        #endregion
    
        /// <summary>
        /// With a picture behind the menu the group draws no background of its own, and its header
        /// takes the colour of its style again.
        /// </summary>
        public void ChangeToBackgroundPictureMode()
        {
            // Both the control and rootGrid carry a background from DoDesktopGroup, so both are
            // cleared; tileGrid keeps tileBrush.
            this.Background = System.Windows.Media.Brushes.Transparent;
            if (this.Content is Panel rootPanel)
                rootPanel.Background = System.Windows.Media.Brushes.Transparent;
            // ClearValue drops a local foreground, such as the White set by
            // ChangeToBlackBackgroundMode.
            this.headerTextBlock.ClearValue(TextBlock.ForegroundProperty);
        }

        /// <summary>
        /// On the black menu background the group is black and its header white.
        /// </summary>
        public void ChangeToBlackBackgroundMode()
        {
            this.Background = System.Windows.Media.Brushes.Black;
            if (this.Content is Panel rootPanel)
                rootPanel.Background = System.Windows.Media.Brushes.Black;
            // A local Foreground outranks the style's setter, so White holds until
            // ChangeToBackgroundPictureMode clears it.
            this.headerTextBlock.Foreground = System.Windows.Media.Brushes.White;
        }
    }
}
