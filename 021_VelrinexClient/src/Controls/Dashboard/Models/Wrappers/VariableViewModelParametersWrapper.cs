/*
 * Gathers in one object the inputs for setting up a dashboard variable. These are the hosting
 * desktop, the server connector, the target database object and its displayed field, a grid, and
 * the variable model that carries the current value. Two flags sit alongside them: one for
 * multi-selection and one for combining the variable with the standard filter. Each property is a
 * plain stored field with no checks or notifications. The wrapper therefore keeps references to
 * the objects it is given, and any of them stays null or false until a caller sets it.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Extensions;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Models.Wrappers
{
    public class VariableViewModelParametersWrapper
    {
        private IParent _desktop;
        private IServerConnector _connector;
        private string _databaseObject;
        private cField _field;
        private VelrinexGrid _grid;
        private DashboardVariableWithValueModel _dashboardVar;
        /// <summary>
        /// Defaults to false, so selection stays single unless EnableMultiSelect is set.
        /// </summary>
        private bool _multiSelect;
        /// <summary>
        /// Starts as null rather than an empty sequence until a caller assigns it.
        /// </summary>
        private IEnumerable<string> _optionalAssociatedDatabaseObjects;
        /// <summary>
        /// Defaults to false until AdaptableWithStandardFilter is set.
        /// </summary>
        private bool _adaptableWithStandardFilter;

        public IParent Desktop
        {
            get => _desktop;
            set
            {
                _desktop = value;
                return;
            }
        }
        public IServerConnector Connector
        {
            get => _connector;
            set
            {
                _connector = value;
                return;
            }
        }
        public string DatabaseObject
        {
            get => _databaseObject;
            set
            {
                _databaseObject = value;
                return;
            }
        }
        /// <summary>
        /// Exposed as DisplayedField, although its backing field is named _field.
        /// </summary>
        public cField DisplayedField
        {
            get => _field;
            set
            {
                _field = value;
                return;
            }
        }
        public VelrinexGrid Grid
        {
            get => _grid;
            set
            {
                _grid = value;
                return;
            }
        }
        /// <summary>
        /// Holds the model object itself, so changes to its value are seen by every other holder of
        /// that same model.
        /// </summary>
        public DashboardVariableWithValueModel VariableWithValueModel
        {
            get => _dashboardVar;
            set
            {
                _dashboardVar = value;
                return;
            }
        }
        public bool EnableMultiSelect
        {
            get => _multiSelect;
            set
            {
                _multiSelect = value;
                return;
            }
        }
        /// <summary>
        /// Names of further database objects the variable may be applied to besides DatabaseObject.
        /// </summary>
        public IEnumerable<string> OptionalAssociatedDatabaseObjects
        {
            get => _optionalAssociatedDatabaseObjects;
            set
            {
                _optionalAssociatedDatabaseObjects = value;
                return;
            }
        }
        /// <summary>
        /// When true, the variable may be combined with the object's standard filter.
        /// </summary>
        public bool AdaptableWithStandardFilter
        {
            get => _adaptableWithStandardFilter;
            set
            {
                _adaptableWithStandardFilter = value;
                return;
            }
        }
    }
}
