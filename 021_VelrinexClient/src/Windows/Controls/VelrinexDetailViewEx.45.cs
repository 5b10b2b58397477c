using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.ServerConnector;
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
			this.WriteLog(string.Concat("", DetailName, ""), null, "");
			try
			{
				BusyIndicator.SetBusy(true);
				if (layoutControl == null)
				{
					ResetLayout();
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
						if (await LoadDesignAsync(caption))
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
				if (ObjectGuid.Length == 0)
				{
					fieldNamesLoaded = false;
					// Field names are built only while Fields is null; once fields exist the list
					// is kept and fieldNamesLoaded stays false.
					if (DetailData.Fields == null)
					{
						DetailData.FieldNames = new cFieldNames();
						cFields fields = await DetailData.Connector.GetFieldsAsync(DetailData.TableName, false);
						foreach (KeyValuePair<string, cField> entry in fields.Where(IsSearchableEntry))
						{
							DetailData.FieldNames.Add(entry.Key);
						}
						DetailData.FieldNames = await SortFieldNamesAsync(DetailData.FieldNames);
						fieldNamesLoaded = true;
					}
					DetailData.IsActive = true;
					// Mode is -1 during the load and is set to 0 only after initialization, so
					// code reading Mode can tell a load in progress.
					DetailData.Mode = -1;
					try
					{
						await ResetValuesAsync();
						if (fieldNamesLoaded)
						{
							await DetailData.LoadAsync(null, true, null);
						}
						else
						{
							// When the field list was not rebuilt, the data is marked pending
							// instead of loaded.
							DetailData.SetPending();
						}
					}
					catch (Exception ex)
					{
						this.LogError(ex, "");
						// Walks from the end so RemoveAt does not shift the names still to be
						// checked; each failing name is dropped, then the load is retried once
						// without the catch.
						for (int index = DetailData.FieldNames.Count - 1; index >= 0; index--)
						{
							if (DetailData.FieldNames[index].Substring(0, 1) == "")
							{
								DetailData.FieldNames.RemoveAt(index);
							}
							else if (DetailData.FieldNames[index].IndexOf("", StringComparison.Ordinal) >= 0)
							{
								DetailData.FieldNames.RemoveAt(index);
							}
							else if (!await DetailData.Connector.FieldExistsAsync(DetailData.TableName, DetailData.FieldNames[index]))
							{
								DetailData.FieldNames.RemoveAt(index);
							}
							else
							{
								int separator = DetailData.FieldNames[index].IndexOf("", StringComparison.Ordinal);
								if (separator >= 0 && !DetailData.FieldNames.Contains(DetailData.FieldNames[index].Substring(0, separator)))
								{
									DetailData.FieldNames.RemoveAt(index);
								}
							}
						}
						await ResetValuesAsync();
						DetailData.IsActive = true;
						await DetailData.LoadAsync(null, false, null);
					}
					DetailData.Rows.Source.Clear();
					await DetailData.InitializeAsync(DetailType, DetailSettings, true);
					DetailData.Mode = 0;
					Attachments.Clear();
					if (designLoaded)
					{
						RefreshControls();
						if (ControlFields != null)
						{
							// Iterates backwards because controls whose field no longer exists are
							// removed from ControlFields inside the loop.
							for (int index = ControlFields.Count - 1; index >= 0; index--)
							{
								VelrinexControlField controlField = ControlFields[index];
								cField field = DetailData.Fields[controlField.FieldName];
								if (field == null)
								{
									ControlFields.Remove(controlField);
									DetachControlField(controlField);
								}
								else
								{
									await controlField.SetFieldAsync(field);
									controlField.DetailViewGuid = field.Guid;
								}
							}
						}
					}
					else if (fieldNamesLoaded && ControlFields != null)
					{
						foreach (VelrinexControlField controlField in ControlFields)
						{
							await controlField.SetFieldAsync(DetailData.Fields[controlField.FieldName]);
						}
					}
					// After the empty-key load, the new record's key is read back from the loaded
					// fields and becomes the active key returned at the end.
					SetActiveGuid(DetailData.Fields[""].Value);
				}
				else
				{
					fieldNamesLoaded = false;
					if (DetailData.Fields == null)
					{
						DetailData.FieldNames = new cFieldNames();
						cFields fields = await DetailData.Connector.GetFieldsAsync(DetailData.TableName, false);
						foreach (KeyValuePair<string, cField> entry in fields.Where(IsVisibleEntry))
						{
							DetailData.FieldNames.Add(entry.Key);
						}
						DetailData.FieldNames = await SortFieldNamesAsync(DetailData.FieldNames);
						fieldNamesLoaded = true;
					}
					cFilter filter = new cFilter();
					filter.Comparisons.Add(new cFilterComparison("", eFieldComparison.Equal, ObjectGuid));
					DetailData.Mode = 1;
					try
					{
						await ResetValuesAsync();
						DetailData.IsActive = true;
						await DetailData.LoadAsync(filter, true, null);
					}
					catch (Exception ex)
					{
						this.LogError(ex, "");
						// Same pruning as the new-record branch, plus reference names: a name
						// whose prefix is a field with a ReferenceTable is dropped when the text
						// after the separator is not a field of that table.
						for (int index = DetailData.FieldNames.Count - 1; index >= 0; index--)
						{
							if (DetailData.FieldNames[index].Substring(0, 1) == "")
							{
								DetailData.FieldNames.RemoveAt(index);
							}
							else if (DetailData.FieldNames[index].IndexOf("", StringComparison.Ordinal) >= 0)
							{
								DetailData.FieldNames.RemoveAt(index);
							}
							else if (!await DetailData.Connector.FieldExistsAsync(DetailData.TableName, DetailData.FieldNames[index]))
							{
								DetailData.FieldNames.RemoveAt(index);
							}
							else if (DetailData.FieldNames[index].IndexOf("", StringComparison.Ordinal) >= 0)
							{
								string key = DetailData.FieldNames[index].Substring(0, DetailData.FieldNames[index].IndexOf("", StringComparison.Ordinal));
								if (!DetailData.FieldNames.Contains(key))
								{
									DetailData.FieldNames.RemoveAt(index);
								}
								else
								{
									// Falls back to asking the connector for the table's fields
									// when Fields is still null after the failed load.
									cField field = DetailData.Fields != null
										? DetailData.Fields[key]
										: (await DetailData.Connector.GetFieldsAsync(DetailData.TableName))[key];
									if (field != null && field.ReferenceTable != string.Empty)
									{
										cFields referenceFields = await DetailData.Connector.GetFieldsAsync(field.ReferenceTable);
										int separator = DetailData.FieldNames[index].IndexOf("", StringComparison.Ordinal);
										string referenceKey = DetailData.FieldNames[index].Substring(separator + 1, DetailData.FieldNames[index].Length - separator - 1);
										if (!referenceFields.ContainsKey(referenceKey))
										{
											DetailData.FieldNames.RemoveAt(index);
										}
									}
								}
							}
						}
						await ResetValuesAsync();
						DetailData.IsActive = true;
						await DetailData.LoadAsync(filter, false, null);
					}
					if (designLoaded)
					{
						RefreshControls();
						if (ControlFields != null)
						{
							for (int index = ControlFields.Count - 1; index >= 0; index--)
							{
								VelrinexControlField controlField = ControlFields[index];
								cField field = DetailData.Fields[controlField.FieldName];
								if (field == null)
								{
									ControlFields.Remove(controlField);
									DetachControlField(controlField);
								}
								else
								{
									await controlField.SetFieldAsync(field);
									controlField.DetailViewGuid = field.Guid;
									// Only controls bound to an existing record subscribe to
									// window-state requests.
									controlField.WindowStateChangeRequested += OnWindowStateChangeRequested;
								}
							}
						}
					}
					else if (fieldNamesLoaded && ControlFields != null)
					{
						foreach (VelrinexControlField controlField in ControlFields)
						{
							await controlField.SetFieldAsync(DetailData.Fields[controlField.FieldName]);
						}
					}
				}

				if (!isDirty)
				{
					await LoadDefaultDesignAsync();
				}
				// Edit mode is on only for an existing record, that is a non-empty key.
				await SetEditModeAsync(ObjectGuid != string.Empty, false);
				if (myTextBox != null)
				{
					myTextBox.Loaded += MyTextBox_Loaded;
					if (myTextBox.InnerControl != null)
					{
						myTextBox.InnerControl.Loaded += VelrinexDetailView_LoadedAll;
					}
				}
				await UpdateReadOnlyAsync(!DetailData.IsReadOnly);
				pendingState = await DetailData.Connector.GetStateAsync(DetailData.TableName);
			}
			finally
			{
				// Runs even when loading throws, so the busy indicator is never left on.
				BusyIndicator.SetBusy(false);
			}
			// Runs after the busy indicator is cleared and only when no exception escaped.
			RefreshControls();
			this.WriteLog(string.Concat("", DetailName, ""), null, "");
			return ObjectGuid;
		}
	}
}
