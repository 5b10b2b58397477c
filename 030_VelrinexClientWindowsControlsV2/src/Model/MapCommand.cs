namespace Model
{
    /// <summary>
    /// The script functions of the map page that the map controls call.
    /// </summary>
    public enum MapCommand
    {
        IsInitDone,
        JumpToPosition,
        SetCurrentLatLngAddressAndLabel,
        AddMarker,
        DeleteMarkers,
        ShowCurrentLocation
    }
}
