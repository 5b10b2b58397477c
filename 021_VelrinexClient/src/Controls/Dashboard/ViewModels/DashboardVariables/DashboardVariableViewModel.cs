/*
 * Wraps a DashboardVariableModel for binding. Each property reads and writes straight through to
 * the wrapped model and raises a change notification under its own name. A change to a different
 * control type also clears the default value. GetAllVariableModels loads the variables through a
 * connector and wraps each one together with that connector. VariableModel must be set before any
 * other property is read, because every pass-through property dereferences it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Wrappers;
using Velrinex.Client.Controls.Dashboard.Models;
namespace Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables {
    public class DashboardVariableViewModel: ModelBase {
		private DashboardVariableModel variableModel;
		private IServerConnector connector;
        public string Caption { get => this.VariableModel.Caption; set { this.VariableModel.Caption = value; this.OnPropertyChanged(nameof(this.Caption)); } }
        public string LocalizedCaption { get => this.VariableModel.Caption.Loc(); }

		public IServerConnector Connector { get => this.connector; set {     this.connector = value; } }

        public ControlTypeWrapper ControlType { get => this.VariableModel.ControlType; set {
  // The setter acts only when the current type is null or not equal to value. It keeps the old
  // value so OnControlTypeChanged can compare the two afterwards.
  if (this.VariableModel.ControlType == null || !this.VariableModel.ControlType.Equals(value)) { var oldValue = this.VariableModel.ControlType; this.VariableModel.ControlType = value; this.OnPropertyChanged(nameof(this.ControlType)); this.OnControlTypeChanged(oldValue, value); } } }

		public DefaultVariableValueWrapper DefaultValue { get => this.VariableModel.DefaultValue; set { this.VariableModel.DefaultValue = value; this.OnPropertyChanged(nameof(this.DefaultValue));} }

        public FieldTypeWrapper FieldType { get => this.VariableModel.FieldType; set {   this.VariableModel.FieldType = value; this.OnPropertyChanged(nameof(this.FieldType)); }}

        public string Name { get => this.VariableModel.Name; set { this.VariableModel.Name = value; this.OnPropertyChanged(nameof(this.Name)); } }

		public DashboardVariableModel VariableModel { get => this.variableModel; set { this.variableModel = value; this.OnPropertyChanged(nameof(this.VariableModel));} }

    public IEnumerable<SettingObjectModel> SelectedFilters { get => this.VariableModel.SelectedFilters; set { this.VariableModel.SelectedFilters = value; this.OnPropertyChanged(nameof(this.SelectedFilters)); } }

	/// <summary>
	/// When the previous type was null, such as on the first assignment, nothing happens and the
	/// existing default value is kept.
	/// </summary>
	private void OnControlTypeChanged(ControlTypeWrapper oldVal, ControlTypeWrapper newVal) {
		if (oldVal is not null) {
		if (oldVal.Equals(newVal)) return;
		// This goes through the DefaultValue property, so a DefaultValue change notification is
		// raised as well.
		this.DefaultValue = null;
		}
	}
        public static async Task<IEnumerable<DashboardVariableViewModel>> GetAllVariableModels(IServerConnector connector, string? databaseObjectGuid = null) {
            // A null guid is turned into an empty string before the call.
            var variables = await DashboardVariableModel.GetAllVariables(connector, databaseObjectGuid ?? "");
            // Select is deferred, so each enumeration of the returned sequence builds new view
            // model instances.
            return variables.Select(dv => new DashboardVariableViewModel {
				Connector = connector,
				VariableModel = dv,
			});			
		}

    public override string ToString()
    {
        return this.Name;
    }
}
}
