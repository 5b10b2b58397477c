/*
 * Lets a settings bar change which database object a queryable tile uses, remembering the object
 * selected when the tile was assigned. Reset and clear both write through SelectedDatabaseObject,
 * which stores into the tile model and raises a change notice for TileModel. TileModel must be set
 * before these members run, since they dereference it.
 */
using System.Windows.Controls;

using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
	public class DatabaseObjectSettingsViewModel : ModelBase
	{
		private IServerConnector connector;

		private RelayCommand resetDatabaseObjectCommand;

		private RelayCommand clearDatabaseObjectCommand;

		private DatabaseObjectModel databaseObjectBackup;

		private QueryableTileModel tileModel;

		public QueryableTileModel TileModel
		{
			get
			{
				return tileModel;
			}
			set
			{
				tileModel = value;
				// The backup is taken only here, so reset returns to the object present when this
				// tile was attached, not to any later choice.
				databaseObjectBackup = tileModel.SelectedDatabaseObject;
			}
		}

		public RelayCommand ResetDatabaseObjectCommand
		{
			get
			{
				return resetDatabaseObjectCommand ?? (resetDatabaseObjectCommand = new RelayCommand(ResetDatabaseObject, () => true));
			}
		}

		public RelayCommand ClearDatabaseObjectCommand
		{
			get
			{
				return clearDatabaseObjectCommand ?? (clearDatabaseObjectCommand = new RelayCommand(ClearDatabaseObject, () => true));
			}
		}

		public DatabaseObjectModel SelectedDatabaseObject
		{
			get
			{
				return TileModel.SelectedDatabaseObject;
			}
			set
			{
				TileModel.SelectedDatabaseObject = value;
				OnPropertyChanged(nameof(TileModel));
			}
		}

		public IServerConnector Connector
		{
			get
			{
				return connector;
			}
			set
			{
				connector = value;
				OnPropertyChanged(nameof(TileModel));
			}
		}

		private void DatabaseObjectsContainerSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e?.RemovedItems == null)
			{
				return;
			}
			// Only the first added item is used; an empty addition leaves the current object
			// unchanged.
			if (e.AddedItems.Count > 0)
			{
				TileModel.SelectedDatabaseObject = (DatabaseObjectModel)e.AddedItems[0];
			}
		}

		public void ResetDatabaseObject()
		{
			SelectedDatabaseObject = databaseObjectBackup;
		}

		public void ClearDatabaseObject()
		{
			SelectedDatabaseObject = null;
		}

		public DatabaseObjectSettingsViewModel()
		{
		}
	}
}
