/*
 * Adapts a map pin to the Lua-facing map pin interface, exposing read-only position, label and
 * description alongside a settable pin reference and a free-form tag.
 */
using System.Windows;
using DevExpress.Xpf.Map;

namespace Velrinex.Client.Windows.Lua.Controls;

public class PinWrapper : Velrinex.Client.Common.Lua.UserInterface.IMapPin
{
    #region implementation

    private ControlsV2.Map.MapPin _pin;
    private readonly string _description;
    private readonly string _label;
    private readonly Velrinex.Client.Common.Lua.Common.LuaPosition _position;
    private object _tag;

    #endregion

    #region properties

    /// <summary>
    /// Holds the map control's pin object that this wrapper stands for; it can be replaced at any
    /// time.
    /// </summary>
    public ControlsV2.Map.MapPin Pin
    {
        get => _pin; 
        set => _pin = value;
    }

    public Velrinex.Client.Common.Lua.Common.LuaPosition Position => _position;

    public string Label => _label;

    public string Description => _description;

    /// <summary>
    /// Carries any caller-chosen object with the pin; nothing here reads or interprets it.
    /// </summary>
    public object Tag { get => _tag;
        set => _tag = value;
    }

    #endregion

    public void AddEvent(string eventName, string luaFunctionName)
    {
    }
}
