using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Database;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore
	{
		/// <summary>
		/// Loads the record named by activeGuid into the view and returns ObjectGuid; an empty key
		/// takes the new-record branch, any other key loads by filter.
		/// </summary>
		public async Task<string> LoadObjectAsync(string activeGuid, string currentSetting)
		{
			this.LogDebug(string.Concat("", ObjectName, ""), null, "");
			try
			{
				BusyIndicator.SetBusy(true);
				if (layoutControl == null)
				{
					InitializeLayoutControl();
					await InitializeLayoutAsync();
				}
				CurrentExtensionModels = null;
				isLoadingDesign = false;
				SetActiveGuid(activeGuid);
				bool designLoaded = false;
				// With unsaved layout changes the setting and saved design are skipped, so the
				// current design is kept.
				if (!isDirty)
				{
					caption = currentSetting;
					ApplySetting(currentSetting);
					if (!string.IsNullOrEmpty(caption))
					{
						if (await InitForm(caption))
						{
							designLoaded = true;
						}
						else
						{
							// A design that fails to load clears the caption, leaving designLoaded
							// false so controls are bound from the field list alone.
							caption = string.Empty;
						}
					}
				}

				bool fieldNamesLoaded;
				if (ActiveGUID.Length == 0)
				{
					fieldNamesLoaded = false;
					// Field names are built only while Fields is null; once fields exist the list
					// is kept and fieldNamesLoaded stays false.
					if (ConnectorDataTable.Fields == null)
					{
						ConnectorDataTable.FieldNames = new cFieldNames();
						cFields fields = await ConnectorDataTable.Connector.GetObjectFields(ConnectorDataTable.ObjectName, false);
						foreach (KeyValuePair<string, cField> entry in fields.Where(IsSearchableEntry))
						{
							ConnectorDataTable.FieldNames.Add(entry.Key);
						}
						ConnectorDataTable.FieldNames = await GetFieldNames(ConnectorDataTable.FieldNames);
						fieldNamesLoaded = true;
					}
					ConnectorDataTable.IsActive = true;
					// Mode is -1 during the load and is set to 0 only after initialization, so
					// code reading Mode can tell a load in progress.
					ConnectorDataTable.Mode = -1;
					try
					{
						await ResetValuesAsync();
						if (fieldNamesLoaded)
						{
							await ConnectorDataTable.AddNew();
						}
						else
						{
							// When the field list was not rebuilt, the data is marked pending
							// instead of loaded.
							ConnectorDataTable.SetPending();
						}
					}
					catch (Exception ex)
					{
						this.LogError(ex, "");
						// Walks from the end so RemoveAt does not shift the names still to be
						// checked; each failing name is dropped, then the load is retried once
						// without the catch.
						for (int index = ConnectorDataTable.FieldNames.Count - 1; index >= 0; index--)
						{
							if (ConnectorDataTable.FieldNames[index].Substring(0, 1) == "")
							{
								ConnectorDataTable.FieldNames.RemoveAt(index);
							}
							else if (ConnectorDataTable.FieldNames[index].IndexOf("", StringComparison.Ordinal) >= 0)
							{
								ConnectorDataTable.FieldNames.RemoveAt(index);
							}
							else if (!await ConnectorDataTable.Connector.ExistsFieldInDatabaseObject(ConnectorDataTable.ObjectName, ConnectorDataTable.FieldNames[index]))
							{
								ConnectorDataTable.FieldNames.RemoveAt(index);
							}
							else
							{
								int separator = ConnectorDataTable.FieldNames[index].IndexOf("", StringComparison.Ordinal);
								if (separator >= 0 && !ConnectorDataTable.FieldNames.Contains(ConnectorDataTable.FieldNames[index].Substring(0, separator)))
								{
									ConnectorDataTable.FieldNames.RemoveAt(index);
								}
							}
						}
						await ResetValuesAsync();
						ConnectorDataTable.IsActive = true;
						await ConnectorDataTable.AddNew();
					}
					ConnectorDataTable.Rows.Clear();
					await ConnectorDataTable.InitializeAsync(DetailType, CurrentSetting, true);
					ConnectorDataTable.Mode = 0;
					GetAttachmentObjects().Clear();
					if (designLoaded)
					{
						RefreshControls();
						if (ActiveControls != null)
						{
							// Iterates backwards because controls whose field no longer exists are
							// removed from ControlFields inside the loop.
							for (int index = ActiveControls.Count - 1; index >= 0; index--)
							{
								VelrinexControlField controlField = ActiveControls[index];
								cField field = ConnectorDataTable.Fields[controlField.Fieldname];
								if (field == null)
								{
									ActiveControls.Remove(controlField);
									DetachControlField(controlField);
								}
								else
								{
									await controlField.SetField(field);
									controlField.DetailViewGuid = field.Guid;
								}
							}
						}
					}
					else if (fieldNamesLoaded && ActiveControls != null)
					{
						foreach (VelrinexControlField controlField in ActiveControls)
						{
							await controlField.SetField(ConnectorDataTable.Fields[controlField.Fieldname]);
						}
					}
					// After the empty-key load, the new record's key is read back from the loaded
					// fields and becomes the active key returned at the end.
					SetActiveGuid(ConnectorDataTable.CurrentGuid);
				}
				else
				{
					fieldNamesLoaded = false;
					if (ConnectorDataTable.Fields == null)
					{
						ConnectorDataTable.FieldNames = new cFieldNames();
						cFields fields = await ConnectorDataTable.Connector.GetObjectFields(ConnectorDataTable.ObjectName, false);
						foreach (KeyValuePair<string, cField> entry in fields.Where(IsVisibleEntry))
						{
							ConnectorDataTable.FieldNames.Add(entry.Key);
						}
						ConnectorDataTable.FieldNames = await GetFieldNames(ConnectorDataTable.FieldNames);
						fieldNamesLoaded = true;
					}
					cFilter filter = new cFilter();
					filter.Comparisons.Add(new cFilterComparison("GUID", eFieldComparison.Equal, ActiveGUID));
					ConnectorDataTable.Mode = 1;
					try
					{
						await ResetValuesAsync();
						ConnectorDataTable.IsActive = true;
						await ConnectorDataTable.Open(filter);
					}
					catch (Exception ex)
					{
						this.LogError(ex, "");
						// Same pruning as the new-record branch, plus reference names: a name
						// whose prefix is a field with a ReferenceTable is dropped when the text
						// after the separator is not a field of that table.
						for (int index = ConnectorDataTable.FieldNames.Count - 1; index >= 0; index--)
						{
							if (ConnectorDataTable.FieldNames[index].Substring(0, 1) == "")
							{
								ConnectorDataTable.FieldNames.RemoveAt(index);
							}
							else if (ConnectorDataTable.FieldNames[index].IndexOf("", StringComparison.Ordinal) >= 0)
							{
								ConnectorDataTable.FieldNames.RemoveAt(index);
							}
							else if (!await ConnectorDataTable.Connector.ExistsFieldInDatabaseObject(ConnectorDataTable.ObjectName, ConnectorDataTable.FieldNames[index]))
							{
								ConnectorDataTable.FieldNames.RemoveAt(index);
							}
							else if (ConnectorDataTable.FieldNames[index].IndexOf("", StringComparison.Ordinal) >= 0)
							{
								string key = ConnectorDataTable.FieldNames[index].Substring(0, ConnectorDataTable.FieldNames[index].IndexOf("", StringComparison.Ordinal));
								if (!ConnectorDataTable.FieldNames.Contains(key))
								{
									ConnectorDataTable.FieldNames.RemoveAt(index);
								}
								else
								{
									// Falls back to asking the connector for the table's fields
									// when Fields is still null after the failed load.
									cField field = ConnectorDataTable.Fields != null
										? ConnectorDataTable.Fields[key]
										: (await ConnectorDataTable.Connector.GetObjectFields(ConnectorDataTable.ObjectName))[key];
									if (field != null && field.LinkDatabaseObject != string.Empty)
									{
										cFields referenceFields = await ConnectorDataTable.Connector.GetObjectFields(field.LinkDatabaseObject);
										int separator = ConnectorDataTable.FieldNames[index].IndexOf("", StringComparison.Ordinal);
										string referenceKey = ConnectorDataTable.FieldNames[index].Substring(separator + 1, ConnectorDataTable.FieldNames[index].Length - separator - 1);
										if (!referenceFields.ContainsKey(referenceKey))
										{
											ConnectorDataTable.FieldNames.RemoveAt(index);
										}
									}
								}
							}
						}
						await ResetValuesAsync();
						ConnectorDataTable.IsActive = true;
						await ConnectorDataTable.Open(filter);
					}
					if (designLoaded)
					{
						RefreshControls();
						if (ActiveControls != null)
						{
							for (int index = ActiveControls.Count - 1; index >= 0; index--)
							{
								VelrinexControlField controlField = ActiveControls[index];
								cField field = ConnectorDataTable.Fields[controlField.Fieldname];
								if (field == null)
								{
									ActiveControls.Remove(controlField);
									DetachControlField(controlField);
								}
								else
								{
									await controlField.SetField(field);
									controlField.DetailViewGuid = field.Guid;
									// Only controls bound to an existing record subscribe to
									// window-state requests.
									controlField.WindowStateChangeRequested += OnWindowStateChangeRequested;
								}
							}
						}
					}
					else if (fieldNamesLoaded && ActiveControls != null)
					{
						foreach (VelrinexControlField controlField in ActiveControls)
						{
							await controlField.SetField(ConnectorDataTable.Fields[controlField.Fieldname]);
						}
					}
				}

				if (!isDirty)
				{
					await LoadDefaultDesignAsync();
				}
				// Edit mode is on only for an existing record, that is a non-empty key.
				await SetEditModeAsync(ActiveGUID != string.Empty, false);
				if (currentField != null)
				{
					currentField.Loaded += MyTextBox_Loaded;
					if (currentField.InputField != null)
					{
						currentField.InputField.Loaded += VelrinexDetailView_LoadedAll;
					}
				}
				await UpdateReadOnlyAsync(!ConnectorDataTable.IsReadOnly);
				pendingState = await ConnectorDataTable.Connector.GetLastChangeDatabaseObjectAsync(ConnectorDataTable.ObjectName);
			}
			finally
			{
				// Runs even when loading throws, so the busy indicator is never left on.
				BusyIndicator.SetBusy(false);
			}
			// Runs after the busy indicator is cleared and only when no exception escaped.
			RefreshControls();
			this.LogDebug(string.Concat("", ObjectName, ""), null, "");
			return ActiveGUID;
		}

		/// <summary>
		/// Empties the values of the record's fields before a record is opened or created, so
		/// nothing of the previous record is carried over; the fields are left unchanged.
		/// </summary>
		private Task ResetValuesAsync()
		{
			if (ConnectorDataTable.Fields != null)
			{
				foreach (cField field in ConnectorDataTable.Fields.Values)
				{
					if (field == null)
						continue;
					field.Value = null;
					field.Changed = false;
				}
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// With editMode on, a loaded record is put into edit on the server (the data table's
		/// Edit), so that SaveFieldsAsync sends its changes; a new record (AddNew) stays as it is.
		/// </summary>
		private async Task SetEditModeAsync(bool editMode, bool setControlState = false)
		{
			if (editMode && ConnectorDataTable.EditMode == eDataSetEditMode.None)
			{
				await ConnectorDataTable.Edit(setControlState);
			}
		}

		/// <summary>
		/// The setting the view was last loaded with (the design's JSON text, or empty for the
		/// default design); the desktop compares it to tell a switch of setting.
		/// </summary>
		public string CurrentSetting { get; private set; }

		/// <summary>
		/// The design type of the view's forms: the type under which LoadDefaultDesign fetches the
		/// object's default design.
		/// </summary>
		public string DetailType => "DetailView4";

		private void ApplySetting(string setting)
		{
			CurrentSetting = setting ?? string.Empty;
		}

		/// <summary>
		/// Lets the layout control that InitializeLayoutControl has just put into the form finish
		/// its layout before the design or the fields are placed on it.
		/// </summary>
		private async Task InitializeLayoutAsync()
		{
			await Dispatcher.InvokeAsync(layoutControl.UpdateLayout, System.Windows.Threading.DispatcherPriority.Loaded);
		}

		/// <summary>
		/// Fields asked for when a new record is created: those that exist in the database table.
		/// </summary>
		private static bool IsSearchableEntry(KeyValuePair<string, cField> entry)
		{
			return entry.Value != null && entry.Value.ExistsInDatabase;
		}

		/// <summary>
		/// Fields asked for when a record is opened: those that are shown in a control.
		/// </summary>
		private static bool IsVisibleEntry(KeyValuePair<string, cField> entry)
		{
			return entry.Value != null && entry.Value.ControlVisible;
		}

		/// <summary>
		/// Takes the field controls that the loaded design placed on the layout as the view's
		/// active controls.
		/// </summary>
		private void RefreshControls()
		{
			ActiveControls = CollectElements(true).OfType<VelrinexControlField>().ToList();
		}

		/// <summary>
		/// Takes a field control whose field the record no longer has off the layout.
		/// </summary>
		private void DetachControlField(VelrinexControlField controlField)
		{
			if (controlField.Parent is Panel panel)
			{
				panel.Children.Remove(controlField);
			}
		}

		/// <summary>
		/// With no design of its own, the object's default design (type "DetailView4") is built
		/// on the form when one is stored.
		/// </summary>
		private async Task LoadDefaultDesignAsync()
		{
			SettingObjectModel setting = await LoadDefaultDesign(Connector, ObjectName);
			if (!string.IsNullOrEmpty(setting?.Value))
			{
				await InitForm(setting.Value);
			}
		}

		/// <summary>
		/// A record the user may not edit shows all its field controls read-only; otherwise the
		/// controls keep the state worked out per field.
		/// </summary>
		private Task UpdateReadOnlyAsync(bool editable)
		{
			if (!editable && ActiveControls != null)
			{
				foreach (VelrinexControlField controlField in ActiveControls)
				{
					controlField.IsReadonly = true;
				}
			}
			return Task.CompletedTask;
		}

		private async Task<cFieldNames> GetFieldNames(cFieldNames fieldNames)
		{
			// Without control fields the incoming list is returned unchanged and the server is never
			// called.
			if (ActiveControls == null)
				return fieldNames;
			cFields fields = await Connector.GetObjectFields(ObjectName);
			List<string> referencedTypes = new List<string>();
			foreach (VelrinexControlField field in ActiveControls)
			{
				// A position of zero or less covers both plain names and names that start with a dot.
				// Neither refers to a related type.
				int pos = field.Fieldname.IndexOf(".", StringComparison.Ordinal);
				if (pos <= 0)
					continue;
				string fieldName = field.Fieldname.Substring(0, pos);
				if (!fields.ContainsKey(fieldName))
					continue;
				string typeName = fields[fieldName].LinkDatabaseObject;
				if (!string.IsNullOrEmpty(typeName))
					referencedTypes.Add(typeName);
			}
			// Loads every referenced type in one batch before the visibility checks below, so dotted
			// paths such as "Customer.Name" can be resolved on the related type. The list may hold the
			// same type more than once.
			foreach (string typeName in referencedTypes)
				await Connector.GetObjectFields(typeName);
			foreach (VelrinexControlField field in ActiveControls)
			{
				// Names already in the list are skipped, so nothing is added twice and no extra server
				// call is made. The passed list is changed in place and then returned.
				if (fieldNames.Contains(field.Fieldname))
					continue;
				int pos = field.Fieldname.IndexOf(".", StringComparison.Ordinal);
				// A dotted field whose part before the dot is not a field of this type is dropped
				// without asking the server. Plain field names without a dot always go on to the
				// visibility check.
				if (pos > 0 && !fields.ContainsKey(field.Fieldname.Substring(0, pos)))
					continue;
				bool isVisible = (await Connector.GetFieldInDatabaseObject(ObjectName, field.Fieldname))?.ControlVisible == true;
				if (isVisible)
					fieldNames.Add(field.Fieldname);
			}
			return fieldNames;
		}
	}
}
