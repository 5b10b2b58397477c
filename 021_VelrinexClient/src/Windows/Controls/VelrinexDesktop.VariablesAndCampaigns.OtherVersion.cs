/*
 * Builds and refreshes the desktop's variable panel, fills the grid header popup menu, and adds
 * selected address records to a campaign through REST calls. Variable changes reach
 * RefreshVariables through a debouncing waiter that is fed from the header menu handler, and the
 * report button runs InitializeReportGridAsync, which rebuilds the panel grid that
 * BuildVariableControls creates or reuses inside lcVariables. AddCampaignRecords stores its
 * records in campaignRecordsToAdd, and AddRecordsToCampaign reads them back. Every handler reaches
 * the grid and the connection through MyTabViewModel.
 */
using ActiproSoftware.Windows;
using Velrinex.Client.Common;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Velrinex.Client.Windows.ControlsV2;
using Newtonsoft.Json;
using Velrinex.Client.Common.IO;
using Microsoft.Win32;
using System.Windows.Media.TextFormatting;
using System.Diagnostics.CodeAnalysis;
using Velrinex.Client.Common.ServerConnector;
using MListTable = Velrinex.Client.Windows.Controls.ContactScheduler.MListTable;
using MListTableColumn = Velrinex.Client.Windows.Controls.ContactScheduler.MListTableColumn;
using Velrinex.Client.Common.Parsing;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
	{
		#region Dashboard Variables
		/// <summary>
		/// Created on first access with an argument of 800, and Finished is subscribed only at that
		/// time, so later reads return the same waiter with a single handler attached.
		/// </summary>
		public SearchWaiter<VelrinexGrid> VariableValueChangedWaiter
		{
			get
			{
				if (_timer is not null) return _timer;
				_timer = new SearchWaiter<VelrinexGrid>(800);
				_timer.Finished += VariableValueChangedWaiterOnFinished;
				return _timer;
			}
		}

		/// <summary>
		/// Runs after the waiter's Finished event, so several SetValue calls close together end in
		/// one RefreshVariables call.
		/// </summary>
		private async void VariableValueChangedWaiterOnFinished(object? sender, SearchWaiter<VelrinexGrid>.RoutedEventArgsWithNewValue<VelrinexGrid> e)
		{
			await RefreshVariables(refreshGridContents: true);
		}
		/// <summary>
		/// Clearing works by reselecting the view model of the Function tab.
		/// </summary>
		public async Task ClearVariables()
		{
			await SelectTabViewmodelByVisualTab(TabDisplayMode.Function);
		}
		/// <summary>
		/// Any change to the variables collection, whatever its action, ends in ClearVariables.
		/// </summary>
		private async void VariablesValueChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			await ClearVariables();
		}

		/// <summary>
		/// Rebuilds the variable UI from the current DashboardVariables collection.
		/// </summary>
		public async Task RefreshVariables(bool refreshGridContents = false)
		{
			await BuildUIForVariables(DashboardVariables);
		}

		/// <summary>
		/// Looks for a Grid named DockPanelVariables among the children of lcVariables. If one is
		/// found, it is removed and added again, which moves it to the end of the children.
		/// Otherwise a new one is built.
		/// </summary>
		private void BuildVariableControls()
		{
			Grid? DockPanelVariables = lcVariables.Children.Cast<FrameworkElement>().FirstOrDefault(x => (x as Grid)?.Name == nameof(DockPanelVariables)) as Grid;
			if (DockPanelVariables is not null)
			{
				lcVariables.Children.Remove(DockPanelVariables);
				lcVariables.Children.Add(DockPanelVariables);
				return;
			}
			DockPanelVariables = new Grid();
			DockPanelVariables.Margin = new Thickness(0,0,15,0);
			DockPanelVariables.Name = nameof(DockPanelVariables);

			// The first row takes the remaining height, and the second row has a fixed height of
			// 34 pixels.
			DockPanelVariables.RowDefinitions.Add(new RowDefinition());
			DockPanelVariables.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(34, GridUnitType.Pixel) });

			VelrinexCommand command = new VelrinexCommand();
			command.Content = VelrinexSprache.Instance.LanguageGetter(21, VelrinexSprache.BusinessClass.FormStructureColumn);
			command.Margin = new Thickness(-14, 0, 0, 0);
			VelrinexCommand BUTTONListRefresh = command;
			// Clicking this button runs InitializeReportGridAsync through
			// ExecuteReportButton_Click.
			BUTTONListRefresh.Click += ExecuteReportButton_Click;

			DockPanelVariables.Children.Add(BUTTONListRefresh);
			Grid.SetColumn(BUTTONListRefresh, 1);
			lcVariables.Children.Add(DockPanelVariables);
		}
		#endregion

		#region ContextMenu Create
		/// <summary>
		/// Casts sender to VelrinexCommand, so a non-null sender of any other type throws
		/// InvalidCastException.
		/// </summary>
		public async Task DoMethodHandler(object? sender, PopupMenuDoMethodEventArgs e)
		{
			await DoMethod((VelrinexCommand)sender, e);
		}

		/// <summary>
		/// Works in two stages. A filter item acts only in the Before state and then returns. Grid
		/// items and commands go on to the After state, where the popup is filled with extra items,
		/// campaign commands and form menus.
		/// </summary>
		public async void HeaderContextMenu_DoMethod(object? sender, PopupMenuDoMethodEventArgs e)
		{
			List<string>? skipValues = default;
			if (sender is VelrinexMenuItemGrid MenuItemMixed) skipValues = MenuItemMixed.ContainedInHeaders;
			else if (sender is VelrinexCommand MenuItemCommand) skipValues = MenuItemCommand.ContainedInHeaders;
			else if (sender is VelrinexMenuItemFilter MenuItemFilter)
			{
				// On the Before state the filter item sets the column filter, closes the popup and
				// marks the event handled. For every state of a filter item the method returns
				// here.
				if (e.MethodState == PopUpMenuDoMethodState.Before)
				{
					await VelrinexGridExtract.SetColumnToNewFilter(MyTabViewModel.GridModel, MenuItemFilter.Text);
					e.PopUpMenu.IsOpen = false;
					e.Handled = true;
				}
				return;
			}

			ListView? myListView = MyTabViewModel.GridModel.GridHeaders.VisualElementForHeaderValues;
			Control? GridAllData = MyTabViewModel.GridModel.GridData;

			if (e.MethodState == PopUpMenuDoMethodState.After)
			{
				// Only a VelrinexCommandEntryArgument continues. Any other data ends the handler
				// with nothing added to the menu.
				if (e.Data is not VelrinexCommandEntryArgument SpecialCommand) return;

				// For delegated commands only the detail entry argument in the Config state runs
				// DoCommand. Any other delegated value returns without filling the menu.
				if (SpecialCommand.IsFromDelegate)
				{
					switch (SpecialCommand.Value.ToString())
					{
						case nameof(VelrinexGridViewDetailEntryArgument):
							{
								if (SpecialCommand.Argument is not VelrinexGridViewDetailEntryArgument VelrinexGridViewDetailEntryArgument) return;
								if (VelrinexGridViewDetailEntryArgument.State != VelrinexGridViewDetailEntryArgument.States.Config) return;
								await (sender as VelrinexCommand).DoCommand();
								break;
							}
						default: break;
					}
					return;
				}
				if (e.PopUpMenu.DataContext is IReportUIGrid IReportUIGrid)
				{
					List<string> skip = IReportUIGrid.NoRefreshColumns;
					List<VelrinexGridUpdateRow> updates = new List<VelrinexGridUpdateRow>();
					bool gridFullyReloaded = false;
					// Each row Grid in lcVariables is checked. If a child Grid has no string Tag,
					// or its Tag is listed in NoRefreshColumns, the whole row is skipped and its
					// background stays unchanged.
					foreach (object? myRow in lcVariables.Children)
					{
						if (myRow is not Grid Line) continue;
						// Takes the second child of the row, on the assumption that it is the
						// row's outline Border.
						Border? line = Line.Children[1] as Border ?? default;
						bool skipRow = false;
						foreach (object? myChild in Line.Children)
						{
							if (myChild is not Grid GridLine) continue;
							if (GridLine.Tag is not string GridTag || skip.Contains(GridTag))
							{
								skipRow = true;
								break;
							}
						}

						if (skipRow) continue;
						// After the waiter has been fed once, every later row is skipped before
						// its background is reset.
						if (gridFullyReloaded) continue;

						var isVariableValueChange =
							WindowHelper.GetVisualParents(GridAllData).OfType<UserControl>()
								.FirstOrDefault(x => x.Name == nameof(VelrinexGridVariableFilter)) is not null;

						// The waiter is fed only when the data grid sits inside a
						// VelrinexGridVariableFilter. Calls that arrive close together then lead
						// to a single RefreshVariables.
						if (isVariableValueChange)
						{
							gridFullyReloaded = true;
							VariableValueChangedWaiter.SetValue((VelrinexGrid)GridAllData);
						} 
						line.Background = Brushes.Transparent;
					}
				}

				// Uses the grid's own ContextElements when GridMenuIds has exactly one entry, or
				// two entries with the second named GridItemContextMenu. In any other case it uses
				// the not-filtered items followed by the filtered ones.
				IEnumerable<object>? contextMenuSender = GridAllData is VelrinexGrid VelrinexGrid && (VelrinexGrid.GridMenuIds?.Count == 1 ||
				(VelrinexGrid.GridMenuIds?.Count == 2 && VelrinexGrid.GridMenuIds is not null && VelrinexGrid.GridMenuIds[1].Name == VelrinexSprache.BusinessClass.GridItemContextMenu))
					? VelrinexGrid.ContextElements
					: AdditionalMenuItemsNotFiltered.Concat(AdditionalMenuItemsFiltered);

				// Distinct stops the same object from being added twice, and each element is
				// converted to a UIElement before it is added.
				if (contextMenuSender is not null)
					foreach (var element in contextMenuSender.Distinct())
					{
						e.PopUpMenu.UserRectangleElements.Add(element.ParseFromObject<UIElement>());
					}


				// Fetches all campaigns with a 5 second timeout. A null result only turns off the
				// campaign submenu branch below.
				var myCampaigns =
					await RestClientHelper.Get<List<MCampaign>>(MyTabViewModel.VisualConnection.Connection, MCampaign.ApiPath, MCampaign.ApiControllerGetAllAtom, timeout: TimeSpan.FromSeconds(5));

				// When HeaderSecoundContextMenu_SkipValues is set, this variable refers to that
				// same list instance, so the text added next goes into the field's list.
				List<string> skipValuesLinkMenu = HeaderSecoundContextMenu_SkipValues ?? new List<string>();
				skipValuesLinkMenu.Add(VelrinexSprache.Instance.LanguageGetter(273, (int)VelrinexSprache.Classes.HelpEnglish));

				List<MenuItemOfGridItems>? myContextMenuItemsCopy = MyTabViewModel.CurrentHeaderObject.FindValidContextMenu();
				// Works on a copy made with ToList, so the loop does not walk the list that
				// FindValidContextMenu returned.
				if (myContextMenuItemsCopy is not null) myContextMenuItemsCopy = myContextMenuItemsCopy.ToList();
				if (myContextMenuItemsCopy is not null)
					foreach (MenuItemOfGridItems? item in myContextMenuItemsCopy)
					{
						VelrinexSprache VelrinexSprache = VelrinexSprache.Instance;

						// Key 485 becomes a parent command with a submenu. It may hold one product
						// entry and then campaign entries. After the parent is added, the normal
						// item building below is skipped.
						if (item.Key == 485 && myCampaigns is not null)
						{
							VelrinexCommand commandParent = new VelrinexCommand();
							commandParent.Content = VelrinexSprache.Instance.LanguageGetter(item.Key, (int)item.Help);
							commandParent.Name = $"VelrinexGridCommand_{item.Key}";
							commandParent.ImageUri = new Uri("pack://application:,,,/Icons;component/16x16&24x24/organisation16px.31f665c4.png", UriKind.RelativeOrAbsolute);
							IEnumerable<MChild>? produktGroup = VelrinexSprache.GetRestriction(481);
							// The product entry is added only when restriction 481 has any entry
							// with a true Value and the current user's id is found among the
							// fetched group members.
							if (produktGroup is not null && produktGroup.Any(x => x.Value == true))
							{
								List<MGroupmemberView>? memberItems =
									await RestClientHelper.Get<List<MGroupmemberView>>(MyTabViewModel.VisualConnection.Connection, MGroupmemberView.ApiPath, MGroupmemberView.ApiControllerGetAllAtom);

								if (memberItems is not null && memberItems.Any(x => x.UserId == MyTabViewModel.VisualConnection.Connection.MyId))
								{
									VelrinexCommand command = new VelrinexCommand();
									command.Content = VelrinexSprache.Instance.LanguageGetter(477, (int)VelrinexSprache.Classes.ContactScheduler);
									command.Name = $"VelrinexGridCommand_{item.Key}_Produkt";
									command.SpecialCommandId = $"{command.Name}_Execute";
									command.MenuWidth = 237;
									command.HorizontalContentAlignment = HorizontalAlignment.Stretch;
									command.HorizontalAlignment = HorizontalAlignment.Stretch;
									command.SkipCommandHighlightning = true;
									command.AllowDrop = true;
									command.SetResourceReference(VelrinexCommand.BackgroundProperty, "MenuBackgroundBrushExtended");
									// Records dropped onto these entries are handled by
									// Command_Drop.
									command.Drop += Command_Drop;
									commandParent.UserRectangleElements.Add(command);
								}
							}

							// Keeps campaigns whose Guid matches the Content of a restriction 486
							// entry with a true Value, and takes at most the first 20 of them.
							// Each campaign entry shows "#" and its Id followed by the text from
							// CampaignParentsForContextMenu.
							foreach (MCampaign campaignItem in myCampaigns
								.Where(campaign => VelrinexSprache.GetRestriction(486).FirstOrDefault(x => x.Content == campaign.Guid)?.Value == true).Take(20))
							{
								VelrinexCommand command = new VelrinexCommand();
								command.Content = $"#{campaignItem.Id}{MCampaign.CampaignParentsForContextMenu(myCampaigns, campaignItem)}";
								command.Name = $"VelrinexGridCommand_{item.Key}_{campaignItem.Id}";
								command.SpecialCommandId = $"{command.Name}_Execute";
								command.MenuWidth = 220;
								command.HorizontalContentAlignment = HorizontalAlignment.Stretch;
								command.HorizontalAlignment = HorizontalAlignment.Stretch;
								command.SkipCommandHighlightning = true;
								command.AllowDrop = true;
								command.SetResourceReference(VelrinexCommand.BackgroundProperty, "MenuBackgroundBrushExtended");
								command.Drop += Command_Drop;
								commandParent.UserRectangleElements.Add(command);
							}
							e.PopUpMenu.UserRectangleElements.Add(commandParent);
							continue;
						}

						// An empty or null Argument gives a plain grid menu item. Otherwise key
						// 273 gives a command whose text is followed by the formatted help link of
						// the current grid, and every other key gives a filter item that carries
						// Argument and uses item.Value as its SpecialCommandId.
						Control? xamlControl = item.Argument switch
						{
							null or "" => new VelrinexMenuItemGrid()
							{
								Text = $"{VelrinexSprache.Instance.LanguageGetter(item.Key, (int)item.Help)}",
								ContainedInHeaders = new List<string>() { $"{(int)item.Key}" },
								SkipValues = skipValuesLinkMenu,
							},
							_ => (item.Key) switch
							{
								273 =>
								new VelrinexCommand()
								{
									Content = $"{VelrinexSprache.Instance.LanguageGetter(item.Key, (int)item.Help)}" +
										MyTabViewModel.GridModel.GridHelpLinks
										.FirstOrDefault(z => z.GridName == MyTabViewModel.GridModel.GridStructure.MetaGridBackup!.Name)
										?.FormatedHelpLink(MyTabViewModel.GridModel.GetRealCellValue(
											MyTabViewModel.GridModel.GridHeaders.GetHeaderIndexByColumnName(MyTabViewModel.GridModel.GridStructure.MetaGridBackup!.GridPrimaryElement, MyTabViewModel.GridModel.NrOfItems.HasValue && MyTabViewModel.GridModel.GridRows.Count != MyTabViewModel.GridModel.NrOfItems), MTable.FindMultiVarForValueShowEdit(MyTabViewModel.VisualConnection, MyTabViewModel.GridModel))),
									ContainedInHeaders = new List<string>() { $"{(int)item.Key}" },
									SkipValues = skipValuesLinkMenu,
								},
								_ =>
									new VelrinexMenuItemFilter()
									{
										Text = $"{VelrinexSprache.Instance.LanguageGetter(item.Key, (int)item.Help)}",
										Argument = item.Argument,
										ContainedInHeaders = new List<string>() { $"{(int)item.Key}" },
										SpecialCommandId = item.Value,
										SkipValues = skipValuesLinkMenu,
									},
							}
						};

						e.PopUpMenu.UserRectangleElements.Add(xamlControl);
					}

				GridModel model = MyTabViewModel.GridModel;
				Velrinex.Forms.PopupMenu? comboMenu = default;

				// Tries positions 1 to 4 in order until GetPopupMenuAsync returns a menu that is
				// not null. Every result up to that one, null results included, is added to the
				// popup. For example, if position 1 gives null and position 2 gives a menu, both
				// are added and positions 3 and 4 are never requested.
				if (model.GridStructure.MetaGrid?.FormID is not null)
					for (int i = 1; i <= 4; i++)
					{
						if (comboMenu is not null) continue;
						comboMenu = await GetPopupMenuAsync(i, ColumnGridHeaderVisual, ColumnGridControl, model.GridStructure.MetaGrid.FormID);
						e.PopUpMenu.UserRectangleElements.Add(comboMenu);
					}

				// Runs the header menu initialisation only after all items have been added.
				await HeaderContextMenu_init(MyTabViewModel.GridModel);
			}
		}

		/// <summary>
		/// Holds the records given to the last AddCampaignRecords call. AddRecordsToCampaign reads
		/// this field, so it has to be set first.
		/// </summary>
		private List<string> campaignRecordsToAdd = new List<string>();

		private async Task AddCampaignRecords(List<string> campaignRecords)
		{
			campaignRecordsToAdd = campaignRecords;
			// With no campaign chosen, the records are still stored but nothing is sent to the
			// server.
			if (MyTabViewModel.CampaignForSelection is null)
				return;

			await AddRecordsToCampaign(MyTabViewModel.CampaignForSelection.Key);
		}

		/// <summary>
		/// Asks for confirmation, then loads the campaign's planning data. It handles contacts that
		/// are already planned by deleting their plans or by leaving them out, then posts new
		/// Planned entries and may record a guide-way entry for each address.
		/// </summary>
		private async Task AddRecordsToCampaign(string campaignGuid)
		{
			List<string> adressRecords = campaignRecordsToAdd ?? new List<string>();

			VelrinexMessageBoxHelperResult FreigabeQuestion = await VelrinexMessageBoxHelperThreadSafe.ShowMessageBoxAsync(
				$"Wollen sie {adressRecords.Count} Kontakte zu Kampange hinzufügen?",
				"Kampagne hinzufügen",
				VelrinexMessageBoxHelperButton.YesNo,
				false,
				OwnerWindow);
			if (FreigabeQuestion is null || FreigabeQuestion.Equals(VelrinexMessageBoxHelperResult.No))
				return;

			using (new WaitGridWheelHelper(OwnerWindow))
			{
				List<MListDataElementView>? planningData =
				await RestClientHelper.Get<List<MListDataElementView>>(MyTabViewModel.VisualConnection.Connection, MListDataElementView.ApiPath, "GetDataForSelectedCampaign", timeout: TimeSpan.FromSeconds(0), getParameter: $"{campaignGuid}");
				// This returns early when the fetch failed.
				if (planningData is null) return;

				
				// Keeps only elements whose runtime type is exactly MListDataElementView, so
				// instances of derived types are dropped.
				List<MListDataElementView>? currentData = planningData.Where(x => x.GetType() == typeof(MListDataElementView)).Cast<MListDataElementView>().ToList();
				List<int> alreadyUsedAdressRecords = currentData.Where(x => x.MAdressRecordID is not null).Select(x => x.MAdressRecordID.Value).ToList();
				// Removes addresses that are already in the campaign, comparing as strings. For
				// example, records {"5","7"} with a current AdressID of 5 become {"7"}.
				adressRecords = adressRecords.Except(currentData.Select(x => x.ListDataElement.AdressID.ToString())).ToList();

				if (alreadyUsedAdressRecords.Count != 0)
				{
					VelrinexMessageBoxHelperResult OverrideAlreadyAdddedRecords = await VelrinexMessageBoxHelperThreadSafe.ShowMessageBoxAsync(
				$"Es gibt {alreadyUsedAdressRecords.Count} Kontakte welche schon hinzugefügt wurden?",
				"Duplikate entdeckt",
				VelrinexMessageBoxHelperButton.YesNo,
				false,
				OwnerWindow);
					// A null answer counts the same as Yes, both here and at the delete
					// confirmation below.
					if (OverrideAlreadyAdddedRecords is null || OverrideAlreadyAdddedRecords.Equals(VelrinexMessageBoxHelperResult.Yes))
					{
						VelrinexMessageBoxHelperResult ConfirmDelete = await VelrinexMessageBoxHelperThreadSafe.ShowMessageBoxAsync(
							"Es wird zum löschen aufgefordert!",
							"Vorhandene aktivitäten werden gelöscht.",
							VelrinexMessageBoxHelperButton.YesNo,
							false,
							OwnerWindow);

						if (ConfirmDelete is null || ConfirmDelete.Equals(VelrinexMessageBoxHelperResult.Yes))
						{
							// Works through the already used ids in batches of at most 500. Each
							// batch is fetched by id, the matching plannings are sent for
							// deletion, and the grid is reloaded without waiting for it. A null
							// fetch or a null send result ends the loop.
							while (alreadyUsedAdressRecords.Count != 0)
							{
								IEnumerable<MListDataElementView>? foundElements = await RestClientHelper.GetReadonly<IEnumerable<MListDataElementView>>(MyTabViewModel.VisualConnection.Connection,
										MListDataElementView.ApiPath,
										MListDataElementView.ApiControllerGetByIdAtom,
										parameters: HelperZipping.ZipObject(alreadyUsedAdressRecords.Take(500).ToArray().ToArrayComma()));

								if (foundElements is null)
									break;

								// Only ids the server returned are removed from the list. If a
								// batch returns none of the requested ids, the loop ends after it.
								int countBeforeBatch = alreadyUsedAdressRecords.Count;
								alreadyUsedAdressRecords = alreadyUsedAdressRecords.Except(foundElements.Select(x => x.ListDataElement.AdressID).ToList()).ToList();

								List<MListPlanning>? pl = currentData.Where(x => foundElements.Any(y => x.ListDataElement.AdressID == y.ListDataElement.AdressID)).Select(x => x.MListPlanning).ToList();
								if (pl is null)
								{
									alreadyUsedAdressRecords = new List<int>();
									break;
								}
								var result = await RestClientHelper.XPOSend<List<MListPlanning>, string>(MyTabViewModel.VisualConnection.Connection, MListPlanning.ApiPath, setparameter: $"{campaignGuid}", parameters: JsonConvert.SerializeObject(pl), errorMessage: "Souldn't Delete ContactScheduler Planing");

								if (result is null)
									break;

								// The reload task is discarded, so the next batch starts without
								// waiting for it to finish.
								var _ = MyTabViewModel.LoadData(false);
								if (alreadyUsedAdressRecords.Count == countBeforeBatch)
									break;
							}
						}
					}
					else if (OverrideAlreadyAdddedRecords.Equals(VelrinexMessageBoxHelperResult.No))
					{
						// On No, records whose id string matches any MAdressRecordID in the
						// planning data are removed, so only contacts not yet planned are sent.
						adressRecords = adressRecords.Except(adressRecords
							.Intersect(planningData.Where(x => x.MAdressRecordID is not null).Select(x => x.MAdressRecordID.GetValueOrDefault().ToString()).ToList())).ToList();
					}
				}

				// Each remaining record is parsed with int.Parse, so a record that is not numeric
				// throws FormatException before the request is sent. The new entries get fresh
				// Guids and the Planned status.
				if (adressRecords.Any(x => x is not null))
				{
					var result = await RestClientHelper.XPOSend<List<MListPlanning>, string>(MyTabViewModel.VisualConnection.Connection
						, MListPlanning.ApiPath, setparameter: $"{campaignGuid}", parameters: JsonConvert.SerializeObject(adressRecords.Select(x => new MListPlanning(
								Distributor: MDistributors.Products,
								FirstPlanungsDatumZuTesting: false,
								Guid: Guid.NewGuid().ToString(),
								Status: (int)Status.Planned,
								MAdressrecordId: int.Parse(x)
							)).ToList()));

					// Guide-way entries are written one per address, one after another, and only
					// when the post succeeded and the user answers Yes to the follow-up question.
					if (result is not null && !adressRecords.Any(x => x is null))
					{
						VelrinexMessageBoxHelperResult adrUseOnceOnly = await VelrinexMessageBoxHelperThreadSafe.ShowMessageBoxAsync(
				$"Die Menge ({adressRecords.Count}) an Kontakten hatte zuvor keine Kampagnen, sind sie sich sicher das Sie sie hinzufügen wollen?",
				"Keine vorherigen Kampagnen in Adresssätzen entdeckt",
				VelrinexMessageBoxHelperButton.YesNo,
				false,
				OwnerWindow);
						if (adrUseOnceOnly is not null && adrUseOnceOnly.Equals(VelrinexMessageBoxHelperResult.Yes))
						{
							foreach (string item in adressRecords)
								await RestClientHelper.PutGuideWay(MyTabViewModel.VisualConnection.Connection, MAdressrecordGuideway.ApiPath, parameters: new MAdressrecordGuideway(
									Id: 0,
									Execution: DateTime.Now,
									PromotionCost: 0,
									PromotionTypeFieldcode: 2,
									PromotionCostFieldcode: 3,
									ContactPersonFieldcode: 4,
									ContactPerson: 8,
									CampaignId: campaignGuid == "A40CD961-28C5-4006-A1AC-C0748046A1C6" ? 8 : -1,
									Continued: false,
									Modified: DateTime.Now,
									Modifier: MyTabViewModel.VisualConnection.Connection.LoginData.UserName,
									Creator: MyTabViewModel.VisualConnection.Connection.LoginData.UserName,
									Created: DateTime.Now,
									AdresKey: item,
									AdressType: (int)AdressTypes.MUN
								));
						}
					}
				}
				else
					_ = MyTabViewModel.LoadData(false);
			}
		}

		#endregion
		#region Filter
		private async void TextBoxSearch_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			await KeyHandling(e);
		}

		public async Task KeyHandling(KeyEventArgs e)
		{
			// Fires only for Ctrl+F with Control as the only modifier. Ctrl+Shift+F, for example,
			// does not open the search box.
			if (e.Key == Key.F && Keyboard.Modifiers == ModifierKeys.Control)
			{
				await MyTabViewModel.GridModel.SearchWindow.ShowSearchBox();
			}
		}
		#endregion

		#region ReportControl
		/// <summary>
		/// Makes sure the panel grid exists and clears it. It fills the panel with grid variables
		/// in a color picked from named colors, creates the dashboard variables, and finally moves
		/// the panel to the end of lcVariables if it was still shown there.
		/// </summary>
		private async Task InitializeReportGridAsync()
		{
			BuildVariableControls();

			Grid? DockPanelVariables = lcVariables.Children.Cast<FrameworkElement>().First(x => (x as Grid)?.Name == nameof(DockPanelVariables)) as Grid;
			if (DockPanelVariables is null) return;
			IReportUIGrid IReportUIGrid = MyTabViewModel.GridModel.CreateReportUiGrid();

			DockPanelVariables.Children.Clear();

			List<string> variablesFromGrid = MyTabViewModel.GridModel.ExtractIVelrinexGridVariables(IReportUIGrid, false);
			int variablesCount = 0;
			if (variablesFromGrid.Any())
			{
				var colorNames = new List<string>();

				// Goes through every static Color property of Colors by reflection. A color is
				// kept only when its GetHue result is between 170 and 180 and its GetSaturation
				// result is at least 50.
				foreach (Color color in typeof(Colors).GetProperties().Where(x => x.PropertyType == typeof(Color)).Select(x => (Color)x.GetValue(null)))
				{
					var sc = new ScColor(color.R, color.G, color.B);
					float hue = sc.GetHue();
					if (hue is < 170 or > 180 || sc.GetSaturation() < 50) continue;
					colorNames.Add(color.ToString());
				}
				colorNames.Sort();

				// Empty when selection colors are hidden or formColors is empty. Otherwise it is
				// the largest string under default string comparison. Color.ToString gives
				// "#AARRGGBB" with the '#' at index 0, so the trimming leaves these names as they
				// are. An empty colorNames list makes Max return null.
				string? FormColor = (HideSelectionFormColor || !formColors.Any()) ? "" : colorNames.Select(x => !string.IsNullOrEmpty(x) && x.IndexOf("#") > 0 ? x.Remove(x.IndexOf("#")) : x).ToList().Distinct().Max();
				if (!string.IsNullOrEmpty(FormColor))
				{
					Color parsedFormColor = (Color)ColorConverter.ConvertFromString(FormColor);
					ScColor scFormColor = new ScColor((ScColor)ScColor.FromName(ScColor.FromArgb(255, parsedFormColor.R, parsedFormColor.G, parsedFormColor.B)));
					// The desired height of the filled panel is stored as an int. Any value other
					// than zero is treated below as variables being present.
					variablesCount = (int)MyTabViewModel.GridModel.AddVariablesToGrid(variablesFromGrid, DockPanelVariables, scFormColor).DesiredSize.Height;
				}
			}

			List<DashboardVariableWithValueViewModel> daVariables = default;

			if (MyTabViewModel.GridModel?.GridStructure is not null)
				daVariables = await MyTabViewModel.GridModel.GridStructure.CreateVariablesAsync(ColumnLabels, formColors, MyApplicationSetting, FormActionViewmodel, ViewModelExtract.MyDashboardNamespace);

			// When no dashboard variables were created and the measured height is zero, the first
			// child of lcVariables is removed.
			if (daVariables?.Count == 0 && variablesCount == 0)
			{
				if (lcVariables.Children.Count > 0)
					lcVariables.Children.RemoveAt(0);
			}
			// DashboardVariables is always set, to an empty collection when no variables were created.
			DashboardVariables = daVariables?.ToObservableCollectionWithElementChanged() ?? new ObservableCollection<DashboardVariableWithValueViewModel>().ToObservableCollectionWithElementChanged();
			// Detaching and adding the panel again moves it to the end of lcVariables. This
			// happens only when the panel was still a child there, so a panel removed above stays
			// out.
			bool panelShown = DockPanelVariables.Parent == lcVariables;
			ExtensionMethods.RemoveFromParent(DockPanelVariables);
			if (panelShown) lcVariables.Children.Add(DockPanelVariables);
		}

		private async void ExecuteReportButton_Click(object sender, RoutedEventArgs e)
		{
			await InitializeReportGridAsync();
		}
		#endregion

		#region HardHelpers

		/// <summary>
		/// Greys the rows whose string Tag is in NoRefreshColumns and gives keyboard focus to the
		/// first of them. Every other row with a string Tag gets a transparent background. Rows
		/// without a string Tag are left as they are.
		/// </summary>
		private void PopulateReportGrid(IReportUIGrid reportUiGrid)
		{
			List<string> skipTags = reportUiGrid.NoRefreshColumns;
			bool rowAlreadySet = false;
			foreach (object myRow in lcVariables.Children)
			{
				if (myRow is not Grid Line) continue;
				if (Line.Tag is not string GridTag) continue;

				// Takes the second child of the row as its outline Border, as the header menu
				// handler does.
				Border outline = Line.Children[1] as Border;
				if (skipTags.Contains(GridTag))
				{
					outline.Background = Brushes.LightGray;
					if (rowAlreadySet) continue;
					outline.Child.Focus();
					rowAlreadySet = true;
				}
				else
				{
					outline.Background = Brushes.Transparent;
				}
			}
		}

		#endregion
	}
}
