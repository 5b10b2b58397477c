using System;
using System.Threading.Tasks;
using System.Windows;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Helpers;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls;

public partial class VelrinexDetailViewEx
{
    #region METHODS

    /// <summary>
    /// Saves the current layout as a design with the given name for the signed-in user; returns
    /// true only when a record was created or overwritten, and false on decline or error.
    /// </summary>
    private async Task<bool> SaveDesign(string name)
    {
        var saved = false;

        try
        {
            // Cleared before the lookup, so it stays null even when the user declines or the save
            // fails.
            CurrentExtensionModels = null;

            var previousName = SelectedDesignName;
            // The name is switched before saving so the serialized layout carries it; the decline
            // branch puts the previous name back.
            SelectedDesignName = name;

            var designTable = new ServerConnectorDataTable(Connector, "Kleinverteiler", (cFieldNames)null);

            // Matches designs by current user name, the fixed type value and the exact name; the
            // same type value is used when creating a new record.
            var filter = new cFilter();
            filter.Comparisons.Add(new cFilterComparison(NameLookup.GetString(17108, NameLookup.ResourceSet),
                eFieldComparison.Equal, Connector.GetUserName(Context.UserId)));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND,
                NameLookup.GetString(17088, NameLookup.ResourceSet), eFieldComparison.Equal,
                NameLookup.GetString(91126, NameLookup.ResourceSet)));
            filter.Comparisons.Add(new cFilterComparison(eFieldConjunction.AND, "Name", eFieldComparison.Equal, name));

            await designTable.SelectRows(filter, null);

            // No match means the name is new, so a record is created without asking.
            if (designTable.Rows.Count == 0)
            {
                await DesignSettings.CreateDesignSetting(Connector, Context.UserId, true, name,
                    NameLookup.GetString(91126, NameLookup.ResourceSet), SerializeLayout(true, false));

                saved = true;
            }
            else if (VelrinexMessageBox.Show(
                         string.Format(Properties.Resources.DesignOverwriteQuestion, name),
                         MessageBoxButton.YesNo,
                         MessageBoxImage.Question, null, true) != MessageBoxResult.Yes)
            {
                // Declining leaves the stored design untouched and restores the name shown before
                // the call.
                SelectedDesignName = previousName;
            }
            else
            {
                // Overwrites only the layout field of the matched row; other fields keep their
                // stored values.
                await designTable.Edit();

                await designTable.SetFieldValue(NameLookup.GetString(9348, NameLookup.ResourceSet),
                    SerializeLayout(true, false));

                await designTable.Update();

                saved = true;
            }
        }
        catch (Exception e)
        {
            // Exceptions are not rethrown; the user sees the message and the method returns false.
            ErrorLogger.Log(this, e, NameLookup.GetString(192820, NameLookup.ResourceSet));

            VelrinexMessageBox.Show(
                string.Format(Properties.Resources.DesignSaveFailed, e.Message),
                MessageBoxButton.OK,
                MessageBoxImage.Information, null, true);
        }

        return saved;
    }

    #endregion
}
