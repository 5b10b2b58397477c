#region Usings
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;

using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
#endregion

namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	///  class to provide a single record detail view
	/// </summary>
	public partial class VelrinexDetailViewEx :
		UserControl,
		IDatabaseObjectContainer,
		IDesktopUserControlWithSettings,
		ILuaExtensionContainer
	{
		#region methods
		/// <summary>
		/// method to add the default script functions when they are not configured yet
		/// </summary>
		private async Task AddDefaultLuaFunctionsAsync()
		{
			// Only tables whose name begins with this four-character prefix get default functions;
			// Substring throws if the table name is shorter than four characters.
			if (this.ConnectorDataTable.ObjectName.Substring(0, 4) == "<prefix>")
			{
				// Defaults are added only while nothing is configured, so user settings are never
				// extended.
				if (!await this.AreLuaFunctionsConfiguredAsync())
				{
					string[] defaultFunctions = new string[]
					{
						"<function 1>",
						"<function 2>",
						"<function 3>",
						"<function 4>",
						"<function 5>",
						"<function 6>"
					};

					foreach (string function in defaultFunctions)
					{
						// The check keeps each default function from being added twice.
						if (!this.ConnectorDataTable.LuaFunctions.Contains(function))
						{
							this.ConnectorDataTable.LuaFunctions.Add(function);
						}
					}
				}
			}
		}

		/// <summary>
		/// method to show the desktop menu for the current record
		/// </summary>
		private async Task ShowDesktopMenuAsync()
		{
			// the menu is only available while the record is not being edited
			if (this.ConnectorDataTable.EditMode != Types.eDataSetEditMode.None)
			{
				// Editing blocks the menu; the user gets a message instead.
				VelrinexMessageBox.Show(Properties.Resources.DesktopMenuNotAvailable, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
				return;
			}

			ObjectSelectionData data = new ObjectSelectionData();
			data.SelectedObject = this.CurrentObject;
			data.ParentView = this.ContainingView;
			data.Session = this.Desktop.Session;
			// The selection data must be set before the menu is fetched and shown, so menu actions
			// act on this record.
			this.Desktop.SetObjectSelectionData(data);

			if (this.desktopMenu is null)
			{
				this.desktopMenu = await this.Desktop.GetDesktopMenuAsync();
				if (this.desktopMenu.HasItems)
				{
					// The handler is attached only on the first fetch; later fetches reuse no
					// subscription.
					this.desktopMenu.Menu.DesktopMenuDoObject += new DesktopMenuDoObjectEventHandler(this.Desktop_DesktopMenuDoObject);
				}
			}
			else
			{
				this.desktopMenu = await this.Desktop.GetDesktopMenuAsync();
			}

			this.desktopMenu.Menu.ShowMenu(this);
		}
		#endregion
	}
}
