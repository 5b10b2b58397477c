namespace Velrinex.Client.Windows.ControlsV2.Map;

using DevExpress.Xpf.Map;
using global::Model;
using global::WebBrowserScripting;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

/// <summary>
/// Interaction logic for MapControlV2.xaml
/// </summary>
public partial class MapControlV2 : UserControl
{
	private MapPin _currentLocationPin;
	private bool isWebBrowserLoaded = false;

	public MapControlV2()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Location of my current location pin.
	/// </summary>
	public MapPin CurrentLocationPin
	{
		get => _currentLocationPin;
		set => _currentLocationPin = value;
	}

	/// <summary>
	/// Reads the page from the Map folder under the app base directory and loads it as a string, so
	/// a missing file throws from File.ReadAllText.
	/// </summary>
	private void LoadSourceHtml(string sourceHtmlFile)
	{
		// the HTML source page is always in our "Map" folder
		var mapFolder = Path.Combine(AppContext.BaseDirectory, "Map");
		var path = Path.Combine($"{mapFolder}{Path.DirectorySeparatorChar}{sourceHtmlFile}");
		var html = File.ReadAllText(path);
		mapBrowser.NavigateToString(html);
	}

	/// <summary>
	/// Must be called to load from the web browser control. This may take some time hence the user control should call this as part of it's page load.
	/// </summary>
	public void LoadPage()
	{
		if (mapBrowser != null)
		{
			// Loading runs through the application dispatcher, so the browser is touched on the UI
			// thread.
			Application.Current.Dispatcher.Invoke(new Action(LoadMapCore));
		}
	}

	/// <summary>
	/// On first load, centres on the current location pin and shows it with its label;
	/// CurrentLocationPin must be set before the page finishes loading, or this throws.
	/// </summary>
	private void Wb_LoadCompleted(object sender, NavigationEventArgs e)
	{
		if (!isWebBrowserLoaded)
		{
			var incomingGeography = CurrentLocationPin.Location as GeoPoint;
			this.JumpToPosition(incomingGeography.Latitude, incomingGeography.Longitude);
			// JumpToPosition sets the flag, so this runs only when the jump was refused, for
			// example while the map is not ready.
			if (!isWebBrowserLoaded)
			{
				ScriptInvoker.InvokeScript(MapCommand.SetCurrentLatLngAddressAndLabel, new object[] { incomingGeography.Latitude, incomingGeography.Longitude, CurrentLocationPin.PinLabel, CurrentLocationPin.PinDescription }, mapBrowser);
			}
		}
		// The browser is enabled after every completed load, whether or not the jump succeeded.
		mapBrowser.IsEnabled = true;
	}

	/// <summary>
	/// The result of the jump is stored as the loaded flag, so a failed jump makes the next load
	/// completion retry.
	/// </summary>
	public void JumpToPosition(double latitude, double longitude)
	{
		this.isWebBrowserLoaded = ScriptInvoker.InvokeScript(MapCommand.JumpToPosition, new object[] { latitude, longitude }, this.mapBrowser);
		if (!this.isWebBrowserLoaded)
		{
			// Needs CurrentLocationPin with a GeoPoint location; otherwise this dereferences null.
			var incomingGeography = CurrentLocationPin.Location as GeoPoint;
			// if the map could not jump yet then fall back to the current location pin
			ScriptInvoker.InvokeScript(MapCommand.SetCurrentLatLngAddressAndLabel, new object[] { incomingGeography.Latitude, incomingGeography.Longitude, CurrentLocationPin.PinLabel, CurrentLocationPin.PinDescription }, mapBrowser);
		}
	}

	public void ClearAllPins()
	{
		ScriptInvoker.InvokeScript(MapCommand.DeleteMarkers, null, this.mapBrowser);
	}

	public MapPin AddPin(GeoPoint geoPoint, string label, string description)
	{
		ScriptInvoker.InvokeScript(MapCommand.AddMarker, new object[] { geoPoint.Latitude, geoPoint.Longitude, label, description }, this.mapBrowser);
		return new MapPin(geoPoint, label, description);
	}

	public MapPin AddPin(GeoPoint geoPoint, string label, string description, bool isCurrentLocation)
	{
		MapPin pin;
		ScriptInvoker.InvokeScript(MapCommand.AddMarker, new object[] { geoPoint.Latitude, geoPoint.Longitude, label, description }, this.mapBrowser);
		if (isCurrentLocation)
		{
			ScriptInvoker.InvokeScript(MapCommand.ShowCurrentLocation, new object[] { geoPoint.Latitude, geoPoint.Longitude, label, description }, this.mapBrowser);
		}
		pin = new MapPin(geoPoint, label, description);
		return pin;
	}

	public MapPin AddCurrentLocationPin(GeoPoint geoPoint, string label, string description)
	{
		// We add a current location pin as follows
		ScriptInvoker.InvokeScript(MapCommand.ShowCurrentLocation, new object[] { geoPoint.Latitude, geoPoint.Longitude, label, description }, this.mapBrowser);
		this.CurrentLocationPin = new MapPin(geoPoint, label, description);
		return this.CurrentLocationPin;
	}

	private void HtmlBrowser_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		// Swallows every key pressed in the browser.
		e.Handled = true;
	}

	private void UserControl_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
	{
		Focus();
	}

	private void LoadMapCore()
	{
		this.LoadSourceHtml("MapCore.html");
	}
}
