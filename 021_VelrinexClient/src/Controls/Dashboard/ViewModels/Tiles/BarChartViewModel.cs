namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles;

/// <summary>
/// Extends ChartViewModel with axis brushes and a colour-each flag; every property setter stores
/// its value and then raises a notification through EntityMapper.
/// </summary>
public class BarChartViewModel : ChartViewModel
{
    /// <summary>
    /// The tile the factory builds for this model, hosted by the parent in the given layout.
    /// </summary>
    public BarChartViewModel(Velrinex.Client.Controls.Dashboard.Models.Tiles.ChartModel model, Interfaces.IParent parent, TileLayoutControlViewModel layoutControl) : this()
    {
        // Because of the this() chain, the default brushes and flag are already set when
        // Initialize receives the model, parent and layout.
        Initialize(model, parent, layoutControl);
    }

    /// <summary>
    /// These are backing fields. Only the property setters below raise notifications, so writing
    /// these fields directly skips them.
    /// </summary>
    private System.Drawing.Brush axisXBrush;
    private System.Drawing.Brush axisXForeground;
    private System.Drawing.Brush axisYBrush;
    private System.Drawing.Brush axisYForeground;
    private bool colorEach;

    public System.Drawing.Brush AxisXBrush
    {
        get => axisXBrush;
        set
        {
            axisXBrush = value;
            // The setter has no equality check, so assigning the same brush still notifies. The
            // field is written first, so handlers reading the property see the new value.
            EntityMapper.Invoke(this, SingletonHolder635.GetString(27680, SingletonHolder635.SharedInstance1), EntityMapper.Handler);
        }
    }

    public System.Drawing.Brush AxisXForeground
    {
        get => axisXForeground;
        set
        {
            axisXForeground = value;
            EntityMapper.Invoke(this, SingletonHolder635.GetString(27704, SingletonHolder635.SharedInstance1), EntityMapper.Handler);
        }
    }

    public System.Drawing.Brush AxisYBrush
    {
        get => axisYBrush;
        set
        {
            axisYBrush = value;
            EntityMapper.Invoke(this, SingletonHolder635.GetString(27738, SingletonHolder635.SharedInstance1), EntityMapper.Handler);
        }
    }

    public System.Drawing.Brush AxisYForeground
    {
        get => axisYForeground;
        set
        {
            axisYForeground = value;
            EntityMapper.Invoke(this, SingletonHolder635.GetString(27762, SingletonHolder635.SharedInstance1), EntityMapper.Handler);
        }
    }

    public bool ColorEach
    {
        get => colorEach;
        set
        {
            colorEach = value;
            EntityMapper.Invoke(this, SingletonHolder635.GetString(27796, SingletonHolder635.SharedInstance1), EntityMapper.Handler);
        }
    }

    public BarChartViewModel()
    {
        // Runs before any defaults are applied.
        SingletonHolder26.Initialize(SingletonHolder26.Instance01);
        // Defaults go through setter helpers rather than the fields: false for the bool, and Zinc
        // brushes for the four brush setters.
        BoolPropertySetter3.Invoke(this, false, BoolPropertySetter3.Setter);
        // The first two setters receive the Primary brush and the next two the Secondary brush.
        BrushPropertySetter.Invoke(this, Zinc.GetBrush(Zinc.Primary), BrushPropertySetter.Setter1);
        BrushPropertySetter.Invoke(this, Zinc.GetBrush(Zinc.Primary), BrushPropertySetter.Setter2);
        BrushPropertySetter.Invoke(this, Zinc.GetBrush(Zinc.Secondary), BrushPropertySetter.Setter3);
        BrushPropertySetter.Invoke(this, Zinc.GetBrush(Zinc.Secondary), BrushPropertySetter.Setter4);
    }
}
