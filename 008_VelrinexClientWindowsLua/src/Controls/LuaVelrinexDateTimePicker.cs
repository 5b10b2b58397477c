/*
 * Presents an inner date-time picker control as a Lua-scriptable UI element. Font, size, selected
 * value and picker mode are passed straight through to that inner control, and colour changes are
 * copied onto it. Its value-changed event is routed to a named Lua function, with the arguments
 * shaped by the current mode.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Velrinex.Client.Common.Lua;
using Velrinex.Client.Common.Lua.UserInterface;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2.Date.ViewModel;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Lua.Controls;

public partial class LuaVelrinexDateTimePicker : UserInterfaceElement, IDatePicker, IUserInterfaceElement, ISelectAll, IDateTimePicker, ITimePicker
{
    public LuaVelrinexDateTimePicker(ILuaEngine engine)
        : base(engine)
    {
        // InitializeComponent must run before anything touches DatePicker, since it creates that
        // control; the element then gets a unique name from the global counter.
        InitializeComponent();
        SetValue(FrameworkElement.NameProperty, $"control_{GlobalCounter.GetNext()}");
    }

    public double FontSize
    {
        get
        {
            return DatePicker.FontSize;
        }
        set
        {
            DatePicker.FontSize = value;
        }
    }

    public double WidthRequest
    {
        get
        {
            return DatePicker.Width;
        }
        set
        {
            DatePicker.Width = value;
        }
    }

    public double HeightRequest
    {
        get
        {
            return DatePicker.Height;
        }
        set
        {
            DatePicker.Height = value;
        }
    }

    /// <summary>
    /// Shares the same stored value as SelectedDateTime, so setting a date also replaces the time
    /// of day with the time part of the value given.
    /// </summary>
    public DateTime SelectedDate
    {
        get
        {
            return DatePicker.SelectedDateTime;
        }
        set
        {
            DatePicker.SelectedDateTime = value;
        }
    }

    public DateTime SelectedDateTime
    {
        get
        {
            return DatePicker.SelectedDateTime;
        }
        set
        {
            DatePicker.SelectedDateTime = value;
        }
    }

    public LuaTime SelectedTime
    {
        get
        {
            // Seconds are dropped; a selection of 14:35:50 reads back as Hour 14, Minute 35.
            LuaTime luaTime = new LuaTime();
            luaTime.Hour = DatePicker.SelectedDateTime.Hour;
            luaTime.Minute = DatePicker.SelectedDateTime.Minute;
            return luaTime;
        }
        set
        {
            // The previously selected date is discarded: setting 9:05 always gives today's date at
            // 09:05:00.
            DateTime now = DateTime.Now;
            DateTime todayAtTime = new DateTime(now.Year, now.Month, now.Day, value.Hour, value.Minute, 0);
            DatePicker.SelectedDateTime = todayAtTime;
        }
    }

    public eControlType ControlType
    {
        get
        {
            return DatePicker.ControlType;
        }
        set
        {
            DatePicker.ControlType = value;
        }
    }

    object IUserInterfaceElement.Tag
    {
        get
        {
            return base.Tag;
        }
        set
        {
            base.Tag = value;
        }
    }

    public override void AddEvent(string eventName, string luaFunctionName)
    {
        // The event name is lowercased before comparison, so any casing of the text-changed name
        // matches; other names are ignored. Each call adds another handler, so registering twice
        // invokes the Lua function twice per change.
        if (eventName.ToLower() == CachedStringResource.TextChangedCached)
        {
            DatePicker.ValueChanged += delegate (object sender, VelrinexDateTimePicker.ValueChangedEventArgs args)
            {
                // In Time mode Lua receives the sender plus old and new hour/minute pairs;
                // otherwise it receives this wrapper and the full old and new DateTime values.
                if (ControlType == eControlType.Time)
                {
                    base.Engine.Call(luaFunctionName, sender, new Time
                    {
                        Hour = args.OldValue.Hour,
                        Minute = args.OldValue.Minute
                    }, new Time
                    {
                        Hour = args.NewValue.Hour,
                        Minute = args.NewValue.Minute
                    });
                }
                else
                {
                    base.Engine.Call(luaFunctionName, this, args.OldValue, args.NewValue);
                }
            };
        }
    }

    public void SelectAll(bool select = true)
    {
        VelrinexDateTimePicker datePicker = DatePicker;
        if (datePicker != null)
        {
            datePicker.SelectAll(select);
        }
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        // Colour changes are converted from Lua colours and skipped while DatePicker is still
        // null; the base notification runs in every case.
        if (propertyName == nameof(ForegroundColor))
        {
            if (DatePicker != null)
            {
                DatePicker.Foreground = LuaColor.ToColor(base.ForegroundColor);
            }
        }
        else if (propertyName == nameof(BackgroundColor))
        {
            if (DatePicker != null)
            {
                DatePicker.Background = LuaColor.ToColor(base.BackgroundColor);
            }
        }
        base.OnPropertyChanged(propertyName);
    }
}
