/*
 * Adds an entry to a name list each time desktop buttons are set, raising a collapse or
 * layout-change event first, stops refresh timers on tiles and forwards tile edit clicks.
 */
using System.Linq;
using System.Windows;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;
using Velrinex.Client.Common.Models;

namespace Velrinex.Client.Controls.Dashboard.ViewModels;

public partial class TileLayoutControlViewModel : ModelBase
{
	public bool CanGoBack()
	{
		// Zero or one entry gives false; two or more give true.
		return excludedNames.Count > 1;
	}

	public void SetDesktopButtons()
	{
		// With the list still empty, the collapse handler fires if attached; otherwise the
		// layout-change handler does.
		if (excludedNames.Count == 0 && CollapseBackButton != null)
		{
			CollapseBackButton(this, new RoutedEventArgs());
		}
		else
		{
			layoutChangeHandler?.Invoke(this, new RoutedEventArgs());
		}
		// The entry is added after the event fires, so handlers still see the earlier count.
		excludedNames.Add(Holder021.Invoke(Jasper.Invoke(this, Jasper.Secondary), Holder021.Slot17));
	}

	public void DisableAllTileTimers()
	{
		// OfType skips tiles whose model is not a RefreshableTileViewModel.
		foreach (RefreshableTileViewModel tile in tiles.Select(DelegateCache.Instance2.SelectTileBaseModel).OfType<RefreshableTileViewModel>())
		{
			tile.DisableTimer();
		}
	}

	public void TileEditClicked(TileModel model)
	{
		// A null model raises no TileEdit event.
		if (model != null)
		{
			TileEdit?.Invoke(model, new RoutedEventArgs());
		}
	}
}
