using System;
using System.Windows;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.PluginAttribute;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Eigene Klasse um die Validierung von Feldern angegkennt sofort auszufhren
    /// </summary>
    public class BindingHelper
    {
        /// <summary>
        /// Attached switch, default false. Setting it true subscribes the field's TextChanged and
        /// selects its text; setting it false unsubscribes. Objects that are not a
        /// VelrinexGridControlField are ignored.
        /// </summary>
        public static readonly DependencyProperty UpdateSourceOnChangeProperty =
            DependencyProperty.RegisterAttached("UpdateSourceOnChange", typeof(bool), typeof(BindingHelper), new PropertyMetadata(false, (_, b) =>
            {
                // The callback's first parameter is the target object, named "_" here; it is still
                // used.
                var field = _ as VelrinexGridControlField;
                if (field is null)
                    return;

                // The switch is not reference counted. Setting true twice without false in between
                // adds the handler twice, and one false then removes only one copy.
                if ((bool)b.NewValue)
                {
                    field.TextChanged += OnTextChanged;
                    // Text is selected only when the switch turns on, so typing replaces the shown
                    // value. It is not re-selected on later edits.
                    field.EditText.SelectAll();
                }
                else
                {
                    field.TextChanged -= OnTextChanged;
                }
            }));

        public static bool GetUpdateSourceOnChange(DependencyObject obj)
        {
            return (bool)obj.GetValue(UpdateSourceOnChangeProperty);
        }

        public static void SetUpdateSourceOnChange(DependencyObject obj, bool value)
        {
            obj.SetValue(UpdateSourceOnChangeProperty, value);
        }

        /// <summary>
        /// Pushes every text change to the bound source at once, instead of waiting for the
        /// binding's normal update moment such as losing focus. This way validation runs on each
        /// keystroke.
        /// </summary>
        private static void OnTextChanged(object sender, EventArgs e)
        {
            if (!(sender is VelrinexGridControlField field))
                return;

            // Only the binding on TextProperty is pushed. A field without a binding on it is
            // skipped silently.
            var bindingExpression = field.GetBindingExpression(VelrinexGridControlField.TextProperty);

            if (bindingExpression == null)
                return;

            bindingExpression.UpdateSource();
        }
    }

    public class ColumnWrapper
    {
        public string Field { get; set; }
        public double Width { get; set; }

    }

    /// <summary>
    /// Eventargs for Gridclick
    /// </summary>
    public class GridClickEventArgs : EventArgs
    {
        /// <summary>
        /// Tag
        /// </summary>
        public Object Tag { get; set; }

        /// <summary>
        /// Record GUID
        /// </summary>
        public string RecordGUID { get; set; }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="recordGuid">RecordGUID</param>
        public GridClickEventArgs(string recordGuid)
        {
            RecordGUID = recordGuid;
        }

    }

    /// <summary>
    /// Eventsargs for Gridsettimg connectordatatable
    /// </summary>
    public class GridSetConnectorDataTableEventArgs : EventArgs
    {
        /// <summary>
        /// Connector Datatable
        /// </summary>
        public ServerConnectorDataTable ConnectorDataTable { get; set; }


        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="connectorDataTable">Connector Datatable</param>
        public GridSetConnectorDataTableEventArgs(ServerConnectorDataTable connectorDataTable)
        {
            ConnectorDataTable = connectorDataTable;
        }

    }



    /// <summary>
    /// Eventargs for Griddetailobject
    /// </summary>
    [UsedByPlugins()]
    public class GridDetailObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Tag
        /// </summary>
        public Object Tag { get; set; }

        /// <summary>
        /// Letzter Datensatz im Recordset
        /// </summary>
        public bool Last { get; set; }

        /// <summary>
        /// Gibt an ob der Grid eingebettet ist
        /// </summary>
        public bool IsEmbedded { get; set; }

        /// <summary>
        /// Desktop Object
        /// </summary>
        public VelrinexDesktop Desktop { get; set; }

        /// <summary>
        /// Record GUID
        /// </summary>
        public string RecordGUID { get; set; }

        /// <summary>
        /// Muxixo Object
        /// </summary>
        public VelrinexObject Object { get; set; }

        /// <summary>
        /// Handled
        /// </summary>
        public bool Handled { get; set; }

        /// <summary>
        /// Forec new detail form
        /// </summary>
        public bool ForceNew { get; set; }

        /// <summary>
        /// Editoptions
        /// </summary>
        public EditOptions EditOptions { get; set; } = EditOptions.Regular;

        /// <summary>
        /// Closing
        /// </summary>
        public bool Closing { get; set; }


        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="object">Velrinex Object</param>
        /// <param name="recordGuid">RecordGUID</param>
        /// <param name="isEmbedded">Gibt an ob der Grid eingebettet ist</param>
        public GridDetailObjectEventArgs(VelrinexObject @object, string recordGuid, bool isEmbedded = false, bool isClosing = false)
        {
            // Handled and ForceNew start false. EditOptions keeps EditOptions.Regular unless a
            // handler changes it.
            Object = @object;
            RecordGUID = recordGuid;
            IsEmbedded = isEmbedded;
            // Closing is set from the isClosing parameter; both optional flags default to false.
            Closing = isClosing;
        }


    }

    /// <summary>
    /// Eventargs for grid after refresh
    /// </summary>
    public class GridAfterRefreshEventArgs : EventArgs
    {
        /// <summary>
        /// Plain backing field with no side effects. The property exists only so the value can be
        /// set from the constructor and changed later by handlers.
        /// </summary>
        private bool refreshParentWorkflowStateMethods;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="refreshParent">Soll die Parent Window Refreshwerden</param>
        public GridAfterRefreshEventArgs(bool refreshParent = false)
        {
            // By default the parent's workflow state methods are not reloaded after a refresh.
            RefreshParentWorkflowStateMethods = refreshParent;
        }

        /// <summary>
        /// Soll Dynamic Workflow State neu geladen werden
        /// </summary>
        public bool RefreshParentWorkflowStateMethods
        {
            get { return refreshParentWorkflowStateMethods; }
            set { refreshParentWorkflowStateMethods = value; }
        }
    }
}
