/*
 * Partial part of the grid user control that moves the row selection by a number of steps and
 * builds sort orders (cOrderBy) from the grid or from connector metadata. It also sets, resets and
 * validates field values, checks whether named server objects exist and imports PNG and PDF files
 * as documents. Many small predicates serve as LINQ filters over columns, fields and sort entries;
 * several of them read ConnectorDataTable or secondaryDataTable, so those must be set before the
 * predicates run. The settings methods clear the cached settings for the database object and pick
 * the active profile name.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexGrid.xaml
    /// </summary>
    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, Velrinex.Forms.IDesktop, IDesktopUserControlWithSettings, Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces.ILuaExtensionContainer, Classes.IReportUIGrid
    {

        /// <summary>
        /// Moves focus by |step| rows, up when step is negative and down when it is positive,
        /// starting from the first selected item. It either replaces the selection or extends it.
        /// Example: step -2 with the first selected index at 5 calls MovePrevRow twice; at the top
        /// it raises breakOutTopHandler instead of moving, once for each remaining iteration.
        /// </summary>
        public void SelectDataRow(int step, bool extendSelection)
        {
            // With nothing selected, movement starts from row handle 0.
            int absoluteRow = 0;
            int[] selectedIndices = gridDataControl1.SelectedItemIndices;
            if (selectedIndices.Length != 0)
            {
                // The first selected index is used as the row handle and focused, so MovePrevRow
                // and MoveNextRow start from the selection and not from a stale focus.
                absoluteRow = selectedIndices[0];
                gridDataControl1.View.FocusedRowHandle = absoluteRow;
            }
            this.LogInfo($"Select row from {absoluteRow} moving {(step < 0 ? "up" : "down")}", null, "GridControl SelectDataRow");

            try
            {
                Common.DataLayer.IDataTable table = ConnectorDataTable?.Table;
                // For a loaded but empty table, only a step of exactly -1 raises the breakout
                // event; other steps do nothing. When the table is null, execution falls through
                // to the movement branches.
                if (table != null && ConnectorDataTable.Table.Rows.Count == 0)
                {
                    if (step == -1)
                    {
                        breakOutTopHandler?.Invoke(this, EventArgs.Empty);
                    }
                }
                else if (step < 0)
                {
                    // Runs -step times; for step -3, count takes the values 0, -1 and -2.
                    for (int count = 0; count > step; count--)
                    {
                        // A visible index of 0 or less counts as the top, so the breakout handler
                        // is raised in place of moving.
                        if (Grid.GetRowVisibleIndexByHandle(absoluteRow) <= 0)
                        {
                            breakOutTopHandler?.Invoke(this, EventArgs.Empty);
                        }
                        else if (extendSelection)
                        {
                            // Extending keeps the anchor row selected, moves focus and then adds
                            // the newly focused row to the selection.
                            Grid.SelectItem(absoluteRow);
                            Grid.View.MovePrevRow();
                            Grid.SelectItem(gridDataControl1.View.FocusedRowHandle);
                        }
                        else
                        {
                            // Moving first and clearing afterwards leaves only the newly focused
                            // row selected.
                            Grid.View.MovePrevRow();
                            ClearSelection();
                            Grid.SelectItem(gridDataControl1.View.FocusedRowHandle);
                        }
                    }
                }
                else
                {
                    // A step of 0 runs no iterations; step 2 moves down twice. There is no
                    // breakout event at the bottom.
                    for (int count = 0; count < step; count++)
                    {
                        if (extendSelection)
                        {
                            Grid.SelectItem(absoluteRow);
                            Grid.View.MoveNextRow();
                            Grid.SelectItem(gridDataControl1.View.FocusedRowHandle);
                        }
                        else
                        {
                            Grid.View.MoveNextRow();
                            ClearSelection();
                            Grid.SelectItem(gridDataControl1.View.FocusedRowHandle);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Grid exceptions are logged and swallowed, so focus may already have moved part
                // of the way.
                this.LogError(ex, "GridControl SelectDataRow");
            }
        }

        /// <summary>
        /// Returns true when the server has an object of this name as Html, or else as Report; the
        /// Report query runs only when the Html query returns false. Any exception is logged and
        /// yields false. The work runs on the thread pool.
        /// </summary>
        private async Task<bool> HasObjectAsync(Common.DataLayer.ServerClasses.IServerConnector connector, string objName)
        {
            return await Task<bool>.Run(
                async () =>
                {
                    bool retval = false;
                    try
                    {
                        if (await connector.ObjectExists(objName, Common.DataLayer.ServerClasses.DatabaseObjectType.Html))
                        {
                            retval = true;
                        }
                        else if (await connector.ObjectExists(objName, Common.DataLayer.ServerClasses.DatabaseObjectType.Report))
                        {
                            retval = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.LogError(ex, "checkObjectExists");
                    }

                    return retval;
                });
        }
          /// <summary>
          /// Checks only the Html type and catches nothing, so connector exceptions reach the
          /// awaiting caller.
          /// </summary>
          private async Task<bool> HasNamedObjectAsync(Common.DataLayer.ServerClasses.IServerConnector connector, string objName)
          {
            return await Task<bool>.Run(
                () =>
                {
                    return connector.ObjectExists(objName, Common.DataLayer.ServerClasses.DatabaseObjectType.Html);
                      });
        }
        /// <summary>
        /// Uses the live grid SortInfo when the grid and table exist and the grid is not a pivot
        /// grid. Otherwise, when SortFields is not empty, it asks SortInfoHelper using connector
        /// metadata. Only entries whose field is in ViewSorting are kept. With no source it returns
        /// an empty cOrderBy, not null.
        /// </summary>
        public cOrderBy GetActiveGridOrderBy()
        {
            List<DevExpress.Xpf.Grid.GridSortInfo> sortInfos = null;
            if (Grid != null && ConnectorDataTable.Table != null && !this.isPivotGrid)
            {
                sortInfos = this.Grid.SortInfo.ToList();
            }
            else if (this.SortFields.Count > 0)
            {
                sortInfos = SortInfoHelper.GetSortInfos(ConnectorDataTable.Connector, ConnectorDataTable.ObjectName, this.columnDefinitions);
            }

            cOrderBy orderBy = new cOrderBy();
            if (sortInfos != null)
            {
                foreach (var entry in sortInfos.Where(MatchesSortField))
                {
                    // Ascending maps to true; any other direction maps to false.
                    orderBy.OrderByFields.Add(new cOrderByField(entry.FieldName, entry.SortOrder == ListSortDirection.Ascending));
                }
            }
            return orderBy;
        }


        /// <summary>
        /// Copies every grid sort entry in grid order, with no ViewSorting filter, unlike
        /// GetActiveGridOrderBy.
        /// </summary>
        public cOrderBy GetActiveOrderByBI()
        {
            cOrderBy order = new cOrderBy();

            DevExpress.Xpf.Grid.GridSortInfo[] _sortInfo = this.Grid.SortInfo.ToArray();

            for (int i = 0; i < _sortInfo.Length; i++)
            {
                order.OrderByFields.Add(new cOrderByField(_sortInfo[i].FieldName, (_sortInfo[i].SortOrder == System.ComponentModel.ListSortDirection.Ascending)));
            }

            return order;
        }

        /// <summary>
        /// For a new entity with a model, it sorts ascending by model.id only. For an existing
        /// entity, any grid sort entry hands the work to getOrderByClause; with no entries,
        /// model.id is used only when the grid has no columns. A null model gives an empty order.
        /// Exceptions are logged and the order built so far is returned.
        /// </summary>
        public async Task<cOrderBy> GetActiveOrderBy()
        {
            cOrderBy order = new cOrderBy();
            await Task.Run(
                () =>
                {
                    try
                    {

                        if (this.isNewEntity)
                        {
                            if (this.model != null)
                            {
                                order.OrderByFields.Add(new cOrderByField(model.id, true));
                            }
                        }
                        else
                        {
                            if (this.model != null)
                            {
                                // Picks entries whose direction is Ascending or Descending;
                                // only if one exists is the order built by getOrderByClause.
                                var query = from x in this.Grid.SortInfo
                                            where x.SortOrder == ListSortDirection.Ascending ||
                                                  x.SortOrder == ListSortDirection.Descending
                                            select new { x.FieldName, x.SortOrder };

                                if (query.Count() > 0)
                                {
                                    order = getOrderByClause();
                                }
                                else
                                {
                                    if (Grid.Columns.Count == 0)
                                    {
                                        order.OrderByFields.Add(new cOrderByField(model.id, true));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        this.LogError(ex, "GetActiveOrderBY");
                    }
                });
            // The lambda captures the order variable itself, so the replacement made by
            // getOrderByClause is what is returned here.
            return order;
        }

        /// <summary>
        /// Always returns null, so callers must handle a missing group-by.
        /// </summary>
        public cOrderBy GetActiveGroupBy()
        {
            return null;
        }

        /// <summary>
        ///     update a grid entry.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="value">The value.</param>
        /// <param name="listIndex">a specific entry if applicable.</param>
        /// <returns>The local identifier, if applicable.</returns>
        private async Task<string> UpdateAsync(string fieldName, object value, int? listIndex)
        {
            // The result is empty when the value is unchanged, when the server field or its value
            // is null, or on any exception; otherwise it is what SaveAsync returns. The steps run
            // in a fixed order: fetch the field, write by index if there is a list id, refresh the
            // record, then save.
            string objectName = this.ObjectName;

            bool valueIsChanged = value !=
                                  this.gridDataControl1.View.GetCellValue(
                                      this.gridDataControl1.View.GetRowHandleByListIndex(listIndex.ToString()), fieldName);

            try
            {
                if (!valueIsChanged)
                    return string.Empty;

                var newValue = await this.serverConnector.GetFieldAsync(objectName, fieldName);

                // Both null cases raise the onError button event and stop before anything is
                // written.
                if (newValue == null)
                {
                    this.WriteButtonEvent(this, string.Empty, VelrinexButtonEvents.onError);
                    return string.Empty;
                }

                if (newValue.Value == null)
                {
                    this.WriteButtonEvent(this, string.Empty, VelrinexButtonEvents.onError);
                    return string.Empty;
                }

                long id;
                if (this.HasListId())
                {
                    // If Id does not parse, TryParse leaves id at 0 and that index is written.
                    long.TryParse(this.currentRecord.Id, out id);
                    this.SetFieldValueByObjectIndex(objectName, fieldName, value, id);
                }

                await this.currentRecord.RefreshAsync(false);

                return await newValue.Value.SaveAsync();
            }
            catch (Exception exception)
            {
                // Any failure is reported as a NoServerConnection system event and also sent as an
                // Error-severity exception.
                await this.WriteSystemEventAsync(string.Empty, cEventCodeHelper.NoServerConnection);
                this.SendException(exception, cVelrinexUserHelper.LogToDB, cDebugLogSeverity.Error);
                return string.Empty;
            }
        }

	/// <summary>
	/// Filter for GetActiveGridOrderBy: keeps a sort entry only if its field is listed in
	/// ViewSorting. The null-forgiving operator only silences the compiler; a null table still
	/// throws at run time.
	/// </summary>
	private bool MatchesSortField(GridSortInfo sorti)
	{
		return ConnectorDataTable!.ViewSorting.Contains(sorti.FieldName);
	}

	/// <summary>
	/// Performs the same ViewSorting membership test as MatchesSortField.
	/// </summary>
	private bool IsSortField(GridSortInfo sorti)
	{
		return ConnectorDataTable!.ViewSorting.Contains(sorti.FieldName);
	}

	/// <summary>
	/// Compares against SelectedOperator.Name using ordinal string equality.
	/// </summary>
	private bool MatchesFilterComparison(cFilterComparison arg)
	{
		return string.Equals(arg.Comparison, SelectedOperator.Name);
	}

	private bool IsFilterOperatorValid(cFilterComparison arg)
	{
		// Same ordinal comparison as above, but against the SelectedOperatorName property.
		return arg.Comparison == SelectedOperatorName;
	}

	/// <summary>
	/// True when no grid column shows this field, meaning no column with a matching id is both
	/// visible (VisibleIndex not -1) and listed in the column chooser. The cast throws if a column
	/// is not a GridColumn.
	/// </summary>
	private bool isOrderBy(KeyValuePair<string, cField> keyval)
	{
		return !gridDataControl1.Columns.Any(col =>
			                                     ((GridColumn)col).FieldName == keyval.Value.Id &&
			                                     col.VisibleIndex != -1 &&
			                                     ((GridColumn)col).ShowInColumnChooser);
	}

	private bool AllVariablesMatch(DashboardVariableWithValueViewModel variable)
	{
		// True when the variable is not yet wrapped in filterVariables; an empty list gives true.
		return filterVariables.All(wrapper => !Equals(wrapper.Variable, variable));
	}

	private bool IsChildObjectVisible(KeyValuePair<string, cChildDatabaseObject> source)
	{
		// Matches a child object by name against the current SelectedChildName.
		return source.Value.Name == SelectedChildName;
	}

	private bool IsFieldVisible(KeyValuePair<string, cField> source)
	{
		// Matches a field whose id equals the focused column's FieldId.
		return source.Value.Id == FocusedColumnInfo.FieldId;
	}

	private bool IsColumnNotYetDisplayed(GridColumn column)
	{
		// Columns already backed by a data-table field are excluded; the rest count only if they
		// have no unbound expression.
		if (ConnectorDataTable!.Fields.Any(a => a.Value.Id == column.FieldName))
			return false;

		return string.IsNullOrEmpty(column.UnboundExpression);
	}

	private bool IsColumnVisible(GridColumn column)
	{
		// Looks up the field by the column's FieldName and returns its Visible flag.
		return ConnectorDataTable!.Fields.GetFieldById(column.FieldName).Visible;
	}

	private bool IsTopLevelField(GridColumn column)
	{
		// Top level when GetColumnPath returns 0; a negative result matches neither this nor
		// IsNestedField.
		return GetColumnPath(column.FieldName, '.') == 0;
	}

	private bool IsNestedField(GridColumn column)
	{
		// Nested for any result of 1 or more.
		return GetColumnPath(column.FieldName, '.') >= 1;
	}

	private bool HasMappedColumn(GridColumn column)
	{
		// Looks in secondaryDataTable, not ConnectorDataTable, for a field with the column's name.
		return secondaryDataTable!.Fields.GetFieldById(column.FieldName) != null;
	}

	private bool IsMappedColumn(GridColumn column)
	{
		// Same lookup as HasMappedColumn.
		return secondaryDataTable!.Fields.GetFieldById(column.FieldName) != null;
	}

        /// <summary>
        /// Blanks the cached Settings string for the object and writes it back only when a cache
        /// entry exists. ResetView("") runs in every case, even with no object or no cache entry.
        /// </summary>
        public void ClearCurrentSetting()
        {
            DataBaseObject dataBaseObject = this.DataBaseObject;

            if (dataBaseObject != null)
            {
                ServerDataCache serverDataCache = this.ServerConnector.DataCache;

                CObjectSetting oDocs = null;
                if (serverDataCache.CacheManager.CheckCache(dataBaseObject.ObjectID, ref oDocs))
                {
                    oDocs.Settings = string.Empty;
                    serverDataCache.CacheManager.UpdateCache(dataBaseObject.ObjectID, oDocs);
                }
            }

            this.ResetView("");
        }

        private async Task HandleShowingEditorAsync(ShowingEditorEventArgsBase showingEditorEventArgs)
        {
            // Passes this control along so the handler can act on the grid while the editor opens.
            await EditorFieldHandler.OnShowingEditorAsync(this, showingEditorEventArgs);
        }

		/// <summary>
		/// Returns one unique value per primary key, built by BuildUniqueValue. It returns null
		/// when the table has no rows, and also on any exception, which is logged with a translated
		/// message.
		/// </summary>
		public UniqueFieldValues GetUniqueFieldValuesFromActiveRecord()
		{
			UniqueFieldValues uniqueFieldValues;
			try
			{
				if (this.ConnectorDataTable.Table.Rows.Count > 0)
				{
					UniqueFieldValues primaryKeyValues = new UniqueFieldValues();
					primaryKeyValues.AddRange(from pk in this.getDatabaseObjectContainerImpl().getPrimaryKeys()
												select this.BuildUniqueValue(pk));
					uniqueFieldValues = primaryKeyValues;
				}
				else
				{
					uniqueFieldValues = null;
				}
			}
			catch (Exception exceptionMessage)
			{
				this.LogException(exceptionMessage, StaticResources.getTranslationForTerm(55483), true);
				uniqueFieldValues = null;
			}
			return uniqueFieldValues;
		}

        /// <summary>
        ///     Ereignishandler, der ausgelöst wird wenn eine Zeile hinzugefügt wurde.
        /// </summary>
        private async void OnInitNewRow()
        {
            // As an async void method, its script exceptions cannot be awaited or caught by the
            // caller.
            await _controlScripts.TriggerRowAdded(Grid.View.FocusedRowHandle);
        }

        /// <summary>
        ///     Ausgabe eines FieldValue mit dem Wert aus dem übergebenen Parameter rowHandle.
        /// </summary>
        /// <param name="rowHandle">Muss angegeben werden - Nummer des aktuellen Datensatzes</param>
        /// <returns>Als Rückgabewert wird das Label des FieldValue zurückgeliefert</returns>
        private async Task<string> ShowFieldValues(int rowHandle)
        {
            // The label is read only after the field-changed scripts have completed.
            await _controlScripts.TriggerFieldValueChanged(rowHandle);
            return await GetFieldLabel();
        }

        /// <inheritdoc />
        public async Task<string> SetFieldValueWithValidate(string fieldName, object value)
        {
            // A non-empty message from SetFieldValue is returned unchanged; otherwise table-view
            // validation picks the accepted or the rejected constant.
            var val = await SetFieldValue(fieldName, value);
            if (!string.IsNullOrEmpty(val)) return val;
            return await ValidateTableView() ? ControlConstants.ControlValueAccepted : ControlConstants.UnableToSetFieldValue;
        }

        /// <inheritdoc />
        public async Task<string> SetFieldValue(string fieldName, object value, int? listIndex = null)
        {
            if (value is int intVal && Grid.Columns[fieldName]?.SortOrder is { } sortOrder)
            {
                if (sortOrder.ToString() is "Ascending" or "Descending")
                    value = 0;
            }
            try
            {
                // Any open cell editor is cancelled before the write, so its pending text is
                // discarded.
                await gridDataControl1.View.CancelEditorAsync();
                await Task.Run(() => ControlHelpers.SetFieldValue(Grid, fieldName, value, listIndex));
                // On a validation error, the current item's ErrorTable property is read by
                // reflection; an item without that property yields an empty string.
                if (gridDataControl1.View.HasValidationError)
                    return gridDataControl1.CurrentItem?.GetType().GetProperty("ErrorTable")?.GetValue(gridDataControl1.CurrentItem)?.ToString() ?? string.Empty;
            }
            catch (Exception ex)
            {
                this.LogError($"Fehler in {GetType().FullName}.SetFieldValue: {ex.Message}");
                // Failures come back as the exception message rather than being thrown; an empty
                // string means success.
                return ex.Message;
            }
            return string.Empty;
        }

        /// <inheritdoc />
        public async Task<string> ResetFieldValue(int? listIndex = null)
        {
            try
            {
                // Resets by writing 0 to the primary key field, then returns the label, or
                // ToDefault when the label is empty.
                await SetFieldValue(Datasource.PrimaryKey, 0, listIndex);
                var fieldLabel = await GetFieldLabel();
                return string.IsNullOrEmpty(fieldLabel) ? ControlConstants.ToDefault : fieldLabel;
            }
            catch (Exception ex)
            {
                this.LogError("Fehler in VelrinexGrid.ResetValueControl: ", ex);
                return ex.Message;
            }
        }

        private async Task PositionsMove(int moveDifference)
        {
            await Task.Run(delegate
            {
                Logger1.Instance.LogHelper.LogInformationMessage("Grids", this);
                throw new NotSupportedException();
            });
        }

	/// <summary>
	/// Dispatches on file extension, ignoring case. Each PNG becomes a document on a fresh cObject.
	/// Each PDF is inserted into a clone of the open project's object when one exists, or into a
	/// new cObject otherwise. All other files are skipped.
	/// </summary>
	public async Task CreateDocuments(StringCollection files, bool deleteFiles)
	{
		foreach (var file in files)
		{
			if (file.ToLower().EndsWith(".png"))
			{
				byte[] content = await System.IO.File.ReadAllBytesAsync(file);
				cObject obj = new cObject(this.database, this.subTypeInfo);
				obj.createDocument(null, file, content);
				continue;
			}
			if (!file.ToLower().EndsWith(".pdf"))
				continue;
			cObject temp_object = null;
			if (CToDesktopCommunicator.currentProject is IProjectForm cform)
			{
				cObject val = cform.VelrinexProject.dbObject;
				if (val != null)
				{
					temp_object = val.Clone();
				}
			}
			// The wait cursor is shown only for PDFs and is restored in finally, even when reading
			// or inserting fails.
			Cursor cursor = Cursor;
			try
			{
				Cursor = Cursors.Wait;
				// A null temp_object fails the pattern, so a new object is created.
				if (!(temp_object is cObject pdf_obj))
				{
					pdf_obj = new cObject(this.database, this.subTypeInfo);
				}
				byte[] data = await System.IO.File.ReadAllBytesAsync(file);
				await pdf_obj.InsertPDFDocumentObjectAsync(data);
			}
			finally
			{
				Cursor = cursor;
			}
		}
	}

        public string GetCurrentSetting()
        {
            // Only an exactly empty profile falls back to the default; a null SettingsProfile is
            // not equal to string.Empty and is returned as is.
            if (this.SettingsProfile != string.Empty)
                return this.SettingsProfile;
            return this.DefaultSettingsProfile;
        }

        /// <summary>
        /// personenbezogene einstellungen laden
        /// </summary>
        public async Task LoadSettingsAsync()
        {
            // Loads nothing unless the global LoadUserSettings flag is set.
            if (Types.BasicSettings.LoadUserSettings)
                await this.LoadObjectSettingsAsync(this.connector, this.objectName);
        }
    }
}
