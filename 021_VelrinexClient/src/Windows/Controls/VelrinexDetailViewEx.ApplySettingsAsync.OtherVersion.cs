/*
 * Loads the record a detail view shows and binds its controls to it, then returns the GUID of the
 * record that ends up active. With a non-empty GUID it opens the connector table filtered to that
 * record. With an empty one it adds a new row, loads children for the parent row and reads the new
 * record's GUID back. Unless the view is already dirty, the given setting is applied first and a
 * form is built for it, and existing controls are rebound and given values only when that build
 * succeeds. If opening or adding throws, the field-name list is pruned and the step is retried
 * once.
 */
#nullable enable

namespace Velrinex.Client.Windows.Controls
{
  #region

  using System;
  using System.Threading.Tasks;
  using Velrinex.Database;

  #endregion

  public partial class VelrinexDetailViewEx : IDesktopUserControlWithSettings
  {
    /// <summary>
    /// Returns ActiveGUID as it stands after the load; on the add path it has been replaced by the
    /// value read from the new row.
    /// </summary>
    public async Task<string> ApplySettingsAsync(string currentSetting, string activeGuid, bool updateActiveControls)
    {
      var connectorTable = this.ConnectorDataTable;
      // Set before the try so the finally clears it on every exit, including when a retry throws.
      BusyIndicator.SetBusy(true);
      try
      {
        // The layout is built on the first call only; later calls reuse it.
        if (this.layoutControl == null)
        {
          this.InitializeLayoutControl();
          await this.InitializeLayoutAsync();
        }
        this.CurrentExtensionModels = null;
        this.isLoadingDesign = false;
        this.ActiveGUID = activeGuid;
        var hasActiveControl = false;
        // isEnabled holds the dirty flag to restore after the refresh; a view that is already
        // dirty skips reapplying the setting and keeps the flag true.
        var isEnabled = this.isDirty;
        if (!this.isDirty)
        {
          this.caption = currentSetting;
          this.ApplySetting(currentSetting);
          // An empty caption skips form building, so hasActiveControl stays false. A failed
          // InitForm clears the caption so later code sees no form.
          if (this.caption != string.Empty)
          {
            if (await this.InitForm(this.caption))
            {
              hasActiveControl = true;
            }
            else
            {
              this.caption = string.Empty;
            }
          }
          // Captures isDirty as ApplySetting and InitForm left it, then clears it so the load runs
          // as not dirty.
          isEnabled = this.isDirty;
          this.isDirty = false;
        }

        bool skipUpdate;
        if (this.ActiveGUID.Length != 0)
        {
          skipUpdate = false;
          // With no field objects yet, the name list is rebuilt from the object's schema, keeping
          // unique-index fields plus one looked-up name, and GetFieldNames returns the list that
          // replaces it. skipUpdate records this fresh setup so controls are rebound later even
          // without a form.
          if (this.ConnectorDataTable.Fields == null)
          {
            this.ConnectorDataTable.FieldNames = new cFieldNames();
            var fields = await this.Connector.GetObjectFields(this.ConnectorDataTable.ObjectName, false);
            foreach (var pair in fields)
            {
              if (pair.Value.UniqueIndexField || pair.Key == NameLookup.GetString(61782))
              {
                this.ConnectorDataTable.FieldNames.Add(pair.Key);
              }
            }
            this.ConnectorDataTable.FieldNames = await this.GetFieldNames(this.ConnectorDataTable.FieldNames);
            skipUpdate = true;
          }

          // One equality comparison restricts the open to rows whose looked-up key field equals
          // ActiveGUID.
          var activeRecordFilter = new cFilter();
          activeRecordFilter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17076), Velrinex.Types.eFieldComparison.Equal, this.ActiveGUID));
          this.ConnectorDataTable.Mode = 1;
          try
          {
            await this.ResetValuesAsync();
            this.ConnectorDataTable.IsActive = true;
            await connectorTable.Open(activeRecordFilter);
          }
          catch (Exception e)
          {
            this.LogError(e, NameLookup.GetString(221686));
            // Walking backwards lets RemoveAt drop entries without skipping the next index. A name
            // is dropped if its first character matches one looked-up string or it contains a
            // second one. A name holding the separator is also dropped if its part before the
            // separator is not itself in the list, or if its part after it is not a field of the
            // linked object.
            for (var loopIndex = this.ConnectorDataTable.FieldNames.Count - 1; loopIndex >= 0; loopIndex--)
            {
              if (this.ConnectorDataTable.FieldNames[loopIndex].Substring(0, 1) == NameLookup.GetString(15254))
              {
                this.ConnectorDataTable.FieldNames.RemoveAt(loopIndex);
              }
              else if (this.ConnectorDataTable.FieldNames[loopIndex].IndexOf(NameLookup.GetString(221678), StringComparison.Ordinal) >= 0)
              {
                this.ConnectorDataTable.FieldNames.RemoveAt(loopIndex);
              }
              else if (this.ConnectorDataTable.FieldNames[loopIndex].IndexOf(NameLookup.GetString(5342), StringComparison.Ordinal) >= 0)
              {
                // For a name of prefix, separator and suffix, the prefix is the local field; with
                // the separator at index 5 the prefix is the first five characters.
                var guidValue = this.ConnectorDataTable.FieldNames[loopIndex].Substring(0, this.ConnectorDataTable.FieldNames[loopIndex].IndexOf(NameLookup.GetString(5342), StringComparison.Ordinal));
                if (!this.ConnectorDataTable.FieldNames.Contains(guidValue))
                {
                  this.ConnectorDataTable.FieldNames.RemoveAt(loopIndex);
                  continue;
                }

                cField referenceField;
                if (this.ConnectorDataTable.Fields == null)
                {
                  referenceField = (await this.Connector.GetObjectFields(this.ConnectorDataTable.ObjectName))[guidValue];
                }
                else
                {
                  referenceField = this.ConnectorDataTable.Fields[guidValue];
                }

                // A missing field or an empty link object keeps the entry, since there is nothing
                // to check the suffix against.
                if (referenceField == null || referenceField.LinkDatabaseObject == string.Empty)
                {
                  continue;
                }

                var referenceFields = await this.Connector.GetObjectFields(referenceField.LinkDatabaseObject);
                var separator = this.ConnectorDataTable.FieldNames[loopIndex].IndexOf(NameLookup.GetString(5342), StringComparison.Ordinal);
                // The suffix is everything after the one character at the separator index; with
                // the separator at 5 in a 12-character name it is characters 6 to 11.
                var referenceName = this.ConnectorDataTable.FieldNames[loopIndex].Substring(separator + 1, this.ConnectorDataTable.FieldNames[loopIndex].Length - separator - 1);
                if (!referenceFields.ContainsKey(referenceName))
                {
                  this.ConnectorDataTable.FieldNames.RemoveAt(loopIndex);
                }
              }
            }
            // Values are reset and the pruned list goes through GetFieldNames before the single
            // retry; an exception here is not caught and leaves through the finally.
            await this.ResetValuesAsync();
            this.ConnectorDataTable.FieldNames = await this.GetFieldNames(this.ConnectorDataTable.FieldNames);
            this.ConnectorDataTable.IsActive = true;
            await this.ConnectorDataTable.Open(activeRecordFilter);
          }

          // Controls are rebound only when a form was built. The loop runs backwards because
          // controls whose field is missing from the table are removed and detached in place.
          if (hasActiveControl)
          {
            this.RefreshControls();
            if (this.ActiveControls != null)
            {
              for (var fieldIndex = this.ActiveControls.Count - 1; fieldIndex >= 0; fieldIndex--)
              {
                var currentField = this.ActiveControls[fieldIndex];
                var currentDbField = this.ConnectorDataTable.Fields[currentField.Fieldname];
                if (currentDbField == null)
                {
                  this.ActiveControls.Remove(currentField);
                  this.DetachControlField(currentField);
                }
                else
                {
                  await currentField.SetField(currentDbField);
                  currentField.Value = currentDbField.Value;
                }
              }
            }
          }
          else if (skipUpdate && this.ActiveControls != null)
          {
            foreach (var currentField in this.ActiveControls)
            {
              await currentField.SetField(this.ConnectorDataTable.Fields[currentField.Fieldname]);
            }
          }

          await this.RefreshViewAsync(null, updateActiveControls, true);
          // Restores the dirty flag captured earlier; only when it ends false is the default
          // design loaded, and only on this open path.
          this.isDirty = isEnabled;
          if (!this.isDirty)
          {
            await this.LoadDefaultDesignAsync();
          }
        }
        else
        {
          // With no GUID, a new record is created instead of opening one.
          skipUpdate = false;
          if (this.ConnectorDataTable.Fields == null)
          {
            this.ConnectorDataTable.FieldNames = new cFieldNames();
            var fields = await this.Connector.GetObjectFields(this.ConnectorDataTable.ObjectName, false);
            foreach (var pair in fields)
            {
              if (pair.Value.UniqueIndexField || pair.Key == NameLookup.GetString(61782))
              {
                this.ConnectorDataTable.FieldNames.Add(pair.Key);
              }
            }
            this.ConnectorDataTable.FieldNames = await this.GetFieldNames(this.ConnectorDataTable.FieldNames);
            skipUpdate = true;
          }

          this.ConnectorDataTable.IsActive = true;
          this.ConnectorDataTable.Mode = -1;
          try
          {
            await this.ResetValuesAsync();
            // A freshly set-up field list gets a new row added; otherwise the table is only reset.
            if (skipUpdate)
            {
              await connectorTable.AddNew();
            }
            else
            {
              connectorTable.Reset();
            }
          }
          catch (Exception e)
          {
            this.LogError(e, NameLookup.GetString(221686));
            // Same backward pruning as the open path, except that a name holding the separator is
            // dropped only when its prefix is missing; the linked object's fields are not checked.
            for (var index = this.ConnectorDataTable.FieldNames.Count - 1; index >= 0; index--)
            {
              if (this.ConnectorDataTable.FieldNames[index].Substring(0, 1) == NameLookup.GetString(15254))
              {
                this.ConnectorDataTable.FieldNames.RemoveAt(index);
              }
              else if (this.ConnectorDataTable.FieldNames[index].IndexOf(NameLookup.GetString(221678), StringComparison.Ordinal) >= 0)
              {
                this.ConnectorDataTable.FieldNames.RemoveAt(index);
              }
              else
              {
                var separator = this.ConnectorDataTable.FieldNames[index].IndexOf(NameLookup.GetString(5342), StringComparison.Ordinal);
                if (separator >= 0)
                {
                  var name = this.ConnectorDataTable.FieldNames[index].Substring(0, separator);
                  if (!this.ConnectorDataTable.FieldNames.Contains(name))
                  {
                    this.ConnectorDataTable.FieldNames.RemoveAt(index);
                  }
                }
              }
            }
            await this.ResetValuesAsync();
            this.ConnectorDataTable.IsActive = true;
            await this.ConnectorDataTable.AddNew();
          }

          // Rows are cleared before the children of ParentRow are loaded, and the mode is set to 0
          // only afterwards. Clearing Attachments keeps nothing from the previous record.
          this.ConnectorDataTable.Rows.Clear();
          await this.ConnectorDataTable.LoadChildrenAsync(this.ParentRow, this.ParentField, true);
          this.ConnectorDataTable.Mode = 0;
          this.Attachments.Clear();

          if (hasActiveControl)
          {
            this.RefreshControls();
            if (this.ActiveControls != null)
            {
              for (var fieldIndex = this.ActiveControls.Count - 1; fieldIndex >= 0; fieldIndex--)
              {
                var currentField = this.ActiveControls[fieldIndex];
                var currentDbField = this.ConnectorDataTable.Fields[currentField.Fieldname];
                if (currentDbField != null)
                {
                  await currentField.SetField(currentDbField);
                  currentField.Value = currentDbField.Value;
                }
                else
                {
                  this.ActiveControls.Remove(currentField);
                  this.DetachControlField(currentField);
                }
              }
            }
          }
          else if (skipUpdate && this.ActiveControls != null)
          {
            foreach (var currentField in this.ActiveControls)
            {
              await currentField.SetField(this.ConnectorDataTable.Fields[currentField.Fieldname]);
            }
          }

          // Reads the new record's GUID from the same looked-up key field the open path filters
          // on, so the returned value identifies it.
          this.ActiveGUID = Convert.ToString(this.ConnectorDataTable.Fields[NameLookup.GetString(17076)].Value);
        }

        // These += subscriptions are added each time this runs with a current field set.
        if (this.currentField != null)
        {
          this.currentField.Loaded += this.MyTextBox_Loaded;
          var host = this.currentField.InputField;
          if (host != null)
          {
            host.Loaded += this.VelrinexDetailView_LoadedAll;
          }
        }

        // Edit mode follows the table's read-only flag once all loading is done.
        await this.SetEditModeAsync(!this.ConnectorDataTable.IsReadOnly);
        // Stores the connector's last-change value for the object, taken after the load.
        this.pendingState = await this.Connector.GetLastChangeDatabaseObjectAsync(this.ConnectorDataTable.ObjectName);
      }
      finally
      {
        BusyIndicator.SetBusy(false);
      }
      return this.ActiveGUID;
    }
  }
}
