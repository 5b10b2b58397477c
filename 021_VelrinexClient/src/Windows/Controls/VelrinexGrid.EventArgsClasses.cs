/*
 * Nested types of the grid control that carry data between the grid and its event handlers,
 * describe one pending load, and expose column details. Each event-argument class takes the grid
 * in its constructor, along with the field name, record guid or key arguments the event concerns.
 * Each also has a Handled flag that starts false for a handler to set. GridLoadContext gathers the
 * filter, selection, record cap and what-to-load switches of one load into a single object.
 * VelrinexGridColumn wraps a DevExpress GridColumn, reads its name, caption, width and type from
 * it, and holds settable total-summary styling.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Velrinex.Client.Common.ServerConnector.Extensions;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using System.Collections.Concurrent;
using System.Windows.Input;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Helpers;
using DevExpress.Mvvm;
using Velrinex.Client.Windows.Basics;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDesktop, IDesktopUserControlWithSettings, Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, ITransversableElement, IFocusableElement, IReportUIGrid
{
    public partial class EventSetColumnStyle
    {
        /// <summary>
        /// Each property forwards to a backing field, so a handler and the grid read and write the
        /// same values.
        /// </summary>
        public string FieldName { get => columnName; set => columnName = value; }
        public Style Style { get => columnStyle; set => columnStyle = value; }
        public bool Handled { get => handled; set => handled = value; }

        /// <summary>
        /// Handled is set to false before the grid and field are stored, so a new argument never
        /// begins as already handled.
        /// </summary>
        public EventSetColumnStyle(VelrinexGrid grid, string fieldName)
        {
            Handled = false;
            Grid = grid;
            FieldName = fieldName;
        }
    }

    /// <summary>
    /// Arguments for choosing a column's display template; DisplayTemplate stays null until a
    /// handler assigns one, which HasTemplate reports.
    /// </summary>
    public class EventSetColumnDisplayTemplate
    {
        public VelrinexGrid Grid { get; set; }
        public string FieldName { get; set; }
        public ControlTemplate DisplayTemplate { get; set; }
        public bool Handled { get; set; } = false;

        /// <summary>Whether a handler supplied a display template.</summary>
        public bool HasTemplate => DisplayTemplate != null;

        public EventSetColumnDisplayTemplate(VelrinexGrid grid, string fieldName)
        {
            Grid = grid;
            FieldName = fieldName;
        }
    }

    /// <summary>
    /// Carries the WPF KeyEventArgs as passed, so a handler sees the same key and routed-event
    /// state that WPF delivered.
    /// </summary>
    public class EventBeforeKeyDown
    {
        public VelrinexGrid Grid { get; set; }
        public System.Windows.Input.KeyEventArgs KeyEventArgs { get; set; }
        public bool Handled { get; set; } = false;

        public EventBeforeKeyDown(VelrinexGrid grid, System.Windows.Input.KeyEventArgs keyEventArgs)
        {
            Grid = grid; 
            KeyEventArgs = keyEventArgs;
        }
    }

    /// <summary>
    /// Identifies the record by its GUID as a string; the value is stored as passed, with no
    /// parsing or null check.
    /// </summary>
    public class EventBeforeShowObject
    {
        public VelrinexGrid Grid { get; set; }
        public string RecordGUID { get; set; }
        public bool Handled { get; set; } = false;

        public EventBeforeShowObject(VelrinexGrid grid, string recordGuid)
        {
            Grid = grid;
            RecordGUID = recordGuid;
        }
    }

    /// <summary>
    /// Only the grid and the Handled flag are carried, with no record or field data.
    /// </summary>
    public class EventBeforeAddNew
    {
        public VelrinexGrid Grid { get; set; }
        public bool Handled { get; set; } = false;

        public EventBeforeAddNew(VelrinexGrid grid)
        {
            Grid = grid;
        }
    }

    /// <summary>
    /// Same shape as EventBeforeKeyDown, but a separate type, so the two events can be told apart
    /// by type.
    /// </summary>
    public class EventAfterKeyDown
    {
        public VelrinexGrid Grid { get; set; }
        public System.Windows.Input.KeyEventArgs KeyEventArgs { get; set; }
        public bool Handled { get; set; } = false;

        public EventAfterKeyDown(VelrinexGrid grid, System.Windows.Input.KeyEventArgs keyEventArgs)
        {
            Grid = grid;
            KeyEventArgs = keyEventArgs;
        }
    }

    /// <summary>
    /// Settings of one grid load. The filter group pairs the filter object with its text and path
    /// and three visibility switches. The remaining properties choose whether to load columns or
    /// rows, whether to append, which guid to select, and a record cap.
    /// </summary>
    private class GridLoadContext
    {
        private Velrinex.Database.cFilter _filter;
        private readonly System.Guid _originalExpandoObjectGuid;
        private string _filterText;
        private string _filterPath;
        private bool _hideOnFilter;
        private bool _disableOnFilter;
        private bool _hideOnNotFilter;

        public Velrinex.Database.cFilter Filter { get => _filter; set => _filter = value; }
        public System.Guid OriginalExpandoObjectGuid => _originalExpandoObjectGuid;
        public string FilterText { get => _filterText; set => _filterText = value; }
        public string FilterPath { get => _filterPath; set => _filterPath = value; }
        public bool HideOnFilter { get => _hideOnFilter; set => _hideOnFilter = value; }
        public bool DisableOnFilter { get => _disableOnFilter; set => _disableOnFilter = value; }
        public bool HideOnNotFilter { get => _hideOnNotFilter; set => _hideOnNotFilter = value; }

        /// <summary>
        /// A load of the given grid; what the load is to do is set on the context before it runs.
        /// </summary>
        public GridLoadContext(VelrinexGrid grid)
        {
            Grid = grid;
        }

        /// <summary>
        /// Get-only, so a context stays tied to the grid it was created for.
        /// </summary>
        public VelrinexGrid Grid { get; }
        public Velrinex.Database.cFilter QuickFilter { get; set; }
        public bool FilterFromVariables { get; set; }
        public bool Append { get; set; }
        public string SelectedGuid { get; set; }
        public bool LoadColumns { get; set; }
        public bool LoadRows { get; set; }
        public bool IsLoading { get; set; }
        /// <summary>
        /// No initializer is given, so MaxRecords is 0 unless a caller sets it.
        /// </summary>
        public int MaxRecords { get; set; }
    }

    public partial class VelrinexGridColumn
    {
        /// <summary>
        /// The wrapped DevExpress column; the read-only properties below query it on every access,
        /// so they reflect its current state.
        /// </summary>
        private GridColumn gridColumn;
        private VelrinexGrid _grid;

        public string Name => gridColumn.FieldName;
        /// <summary>
        /// Caption is whatever the header object's ToString returns, so a non-string header gives
        /// its text form rather than failing to cast.
        /// </summary>
        public string Caption => gridColumn.Header.ToString();
        /// <summary>
        /// Width is the numeric part of the column's width value.
        /// </summary>
        public double Width => gridColumn.Width.Value;
        public System.Type FieldType => gridColumn.FieldType;

        /// <summary>The look of the column's total summary, as the list's JSON definition sets it (SetGridProperties).</summary>
        public System.Windows.Media.FontFamily TotalSummaryFontFamily { get; set; }
        /// <summary>
        /// Size, weight, style and brushes sit beside the font family as plain settable properties;
        /// nothing in this class applies them to the column.
        /// </summary>
        public double TotalSummaryFontSize { get; set; }
        public System.Windows.FontWeight TotalSummaryFontWeight { get; set; }
        public System.Windows.FontStyle TotalSummaryFontStyle { get; set; }
        public System.Windows.Media.Brush TotalSummaryBackGround { get; set; }
        public System.Windows.Media.Brush TotalSummaryForeground { get; set; }

    }
}
