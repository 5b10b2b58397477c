/*
 * Map pushpin that also carries a label and description; the constructor sets the location and
 * both texts, which stay writable through their properties afterwards.
 */
namespace Velrinex.Client.Windows.ControlsV2.Map;

using DevExpress.Xpf.Map;

public partial class MapPin : MapPushpin
{
	private string _pinLabel;
	private string _pinDescription;

	public MapPin(GeoPoint point, string label, string description)
	{
		Location = point;
		_pinLabel = label;
		_pinDescription = description;
	}

	public string PinLabel
	{
		get => _pinLabel;
		set => _pinLabel = value;
	}

	public string PinDescription
	{
		get => _pinDescription;
		set => _pinDescription = value;
	}
}
