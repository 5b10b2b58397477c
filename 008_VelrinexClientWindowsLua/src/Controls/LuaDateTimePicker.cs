/*
 * A WPF control exposes a selected date and time to Lua scripts. Writes to SelectedDateTime reach
 * OnSelectedDateChanged through the property callback, and Selected is raised only for a real
 * change. Lua handlers added through AddEvent receive the sender and the old and new values.
 * Background and Foreground are copied onto the inner DateTimePicker, and focus is passed to it
 * through the dispatcher.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Velrinex.Client.Common.Lua.Common;
using Velrinex.Client.Common.Lua.UserInterface;

namespace Velrinex.Client.Windows.Lua.Controls;

public partial class
	LuaDateTimePicker : UserInterfaceElement, IDateTimePicker,
		IUserInterfaceElement, ISelectAll
{
	public delegate void DateTimeChangedEventHandler(object sender,
		ValueChangedRoutedEventArgs<DateTime> e);

	#region public properties

	/// <summary>
	/// The DateTime.Now default is evaluated once, at registration, so every instance starts from
	/// that same moment rather than its own creation time.
	/// </summary>
	public static readonly DependencyProperty SelectedDateTimeProperty =
		DependencyProperty.Register("SelectedDateTime", typeof(DateTime),
			typeof(LuaDateTimePicker),
			new PropertyMetadata(DateTime.Now,
				delegate(DependencyObject d,
					DependencyPropertyChangedEventArgs e)
				{
					// The callback is shared by all instances, so the cast routes it to the
					// instance whose value changed.
					if (d is LuaDateTimePicker dateTimePicker)
						dateTimePicker.OnSelectedDateChanged(e);
				}));

	public DateTime SelectedDateTime
	{
		get => (DateTime)GetValue(SelectedDateTimeProperty);
		set => SetValue(SelectedDateTimeProperty, value);
	}

	object IUserInterfaceElement.Tag
	{
		get => Tag;
		set => Tag = value;
	}

	#endregion

	#region Events

	public event DateTimeChangedEventHandler Selected;

	#endregion

	#region methods

	public void SelectAll(bool select = true)
	{
		// Calls made before the inner picker exists are ignored.
		if (DateTimePicker == null)
			return;
		DateTimePicker.SetFirstDateInEditring(select);
	}

	protected virtual void OnSelected(ValueChangedRoutedEventArgs<DateTime> e)
	{
		Selected?.Invoke(this, e);
	}

	private void OnSelectedDateChanged(DependencyPropertyChangedEventArgs e)
	{
		// The equality check means handlers only see values that actually differ.
		if (e.OldValue == null || e.NewValue == null || Equals(e.OldValue, e.NewValue)) return;
		OnSelected(new ValueChangedRoutedEventArgs<DateTime>
		{
			OldValue = (DateTime)e.OldValue,
			NewValue = (DateTime)e.NewValue
		});
	}

	private void ProcessLostFocus(object s, RoutedEventArgs e)
	{
		SetValue(BackgroundProperty, Brushes.White);
	}

	#region events

	private void ProcessGotFocus(object s, RoutedEventArgs e)
	{
		SetValue(BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 240, 240, 240)));
	}

	public override void AddEvent(string eventName, string luaFunctionName)
	{
		// Only "Selected" is recognised; any other name is ignored. Each call adds another
		// handler, so registering the same function twice invokes it twice.
		switch (eventName)
		{
			case "Selected":
				Selected += (sender, args) =>
				{
					LuaEngine.InvokeMethod(this, luaFunctionName, sender, args.OldValue, args.NewValue);
				};
				break;
		}
	}

	#endregion

	public override void Focus ()
	{
		// Invoke blocks until the action runs at ContextIdle priority, after higher-priority
		// dispatcher work such as layout and rendering.
		this.Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
		{
			DateTimePicker.Focus();
		}));
	}
	#endregion

	#region OnPropertyChanged

	protected override void OnPropertyChanged(
		[CallerMemberName] string propertyName = null)
	{
		// Until the inner picker exists, changes only reach the base handler.
		if (DateTimePicker != null)
		{
			if (propertyName == nameof (Background))
			{
				DateTimePicker.SetValue(Control.BackgroundProperty,
					GetValue(BackgroundProperty));
			}
			else if (propertyName == nameof (Foreground))
			{
				DateTimePicker.SetValue(Control.ForegroundProperty,
					GetValue(ForegroundProperty));
			}
		}
		base.OnPropertyChanged(propertyName);
	}

	#endregion
}
