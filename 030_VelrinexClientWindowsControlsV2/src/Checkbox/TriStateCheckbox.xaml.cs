/*
 * User control that exposes a nullable-bool Value and a string Label as dependency properties,
 * raises ValueChanged whenever Value changes, and makes itself the data context of its root grid
 * so the markup can bind to both.
 */
using System.Windows;
using System.Windows.Controls;


namespace Velrinex.Client.Windows.ControlsV2.Checkbox
{
	/// <summary>
	/// Interaction logic for TriStateCheckbox.xaml
	/// </summary>
	public partial class TriStateCheckbox : UserControl
	{
		public string Label
		{
			get { return (string) GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		public bool? Value
		{
			get { return (bool?) GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		protected virtual void OnValueChanged()
		{
			// The args carry no old or new value, so handlers read Value, which may be null for
			// the third state.
			ValueChanged?.Invoke(this, new RoutedEventArgs());
		}


		/// <summary>
		/// The callback fires for every effective change, including changes made by bindings, but
		/// not when the same value is set again.
		/// </summary>
		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register(nameof(Value), typeof(bool?), typeof(TriStateCheckbox), new PropertyMetadata((s, e) => ((TriStateCheckbox)s).OnValueChanged()));


		public event RoutedEventHandler ValueChanged;


		public static readonly DependencyProperty LabelProperty =
			DependencyProperty.Register(nameof(Label), typeof(string), typeof(TriStateCheckbox));


		/// <summary>
		/// Only GridRoot gets this data context, so bindings that consumers set on the control
		/// itself still resolve against the inherited context.
		/// </summary>
		public TriStateCheckbox() { InitializeComponent(); GridRoot.DataContext = this; }
	}
}
