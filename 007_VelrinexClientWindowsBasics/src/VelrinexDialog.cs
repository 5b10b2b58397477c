/*
 * Shows a modal message box built on the DevExpress DXDialog. The static Show methods build the
 * content on the UI dispatcher, create the dialog with its button captions, call Init, show it
 * modally and turn the stored result into the return value. OnApplyTemplate copies the caption
 * properties onto the template buttons, and OnButtonClick records which button was pressed. A
 * shared key handler makes Escape close the dialog and makes Left and Right move focus between
 * controls.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Velrinex.Client.Windows.Wpf.Localization;
using DevExpress.Xpf.Core;
using Velrinex.Client.Common.Localization;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Windows.Basics;

public partial class VelrinexDialog : DXDialog {

	/// <summary>
	/// Comma-separated entries, each a MessageBoxFlag name and a caption joined by '@'. The dialog
	/// in Init and the details button in Show both pass it to AddLocalization.
	/// </summary>
	private static readonly string LocalizationMap =
		$"{MessageBoxFlag.OK}@OK," +
		$"{MessageBoxFlag.CANCEL}@Abbrechen," +
		$"{MessageBoxFlag.YES}@Ja," +
		$"{MessageBoxFlag.NO}@Nein";

	public string ButtonOk { get; set; }
	public string ButtonCancel { get; set; }
	public string ButtonYes { get; set; }
	public string ButtonNo { get; set; }
	/// <summary>
	/// Stays None unless OnButtonClick ran, and Show reports None as Cancel.
	/// </summary>
	public MessageBoxResult MessageBoxResult { get; set; }

	public VelrinexDialog(DialogButtons button) : base(null, button) {
	}

	#region Methods

	protected override void OnButtonClick(bool? result, MessageBoxResult messageBoxResult) {
		base.OnButtonClick(result, messageBoxResult);
		// Stored so that Show can read the pressed button after ShowDialog returns.
		MessageBoxResult = messageBoxResult;
	}

	/// <summary>
	/// The template buttons are set up by base.OnApplyTemplate, so captions are applied after it. A
	/// null or empty caption leaves the template's own content in place.
	/// </summary>
	public override void OnApplyTemplate() {

		base.OnApplyTemplate();

		if (!string.IsNullOrEmpty(ButtonOk)) {
			OkButton.Content = ButtonOk;
		}

		if (!string.IsNullOrEmpty(ButtonCancel)) {
			CancelButton.Content = ButtonCancel;
		}

		if (!string.IsNullOrEmpty(ButtonYes)) {
			YesButton.Content = ButtonYes;
		}

		if (!string.IsNullOrEmpty(ButtonNo)) {
			NoButton.Content = ButtonNo;
		}

	}

	/// <summary>
	/// Show calls this before ShowDialog, so the key handler and localization are in place while
	/// the dialog is visible.
	/// </summary>
	public void Init() {

		PreviewKeyDown += OnPreviewKeyDown;

		this.AddLocalization(LocalizationMap);

	}

	public static MessageBoxResult Show(string message, DialogButtons button, string buttonOk = null, string buttonCancel = null,
		string buttonYes = null, string buttonNo = null, string additionalText = null, System.Drawing.Icon icon = null, string title = "Velrinex") {
		
		return Show(message, button, buttonOk, buttonCancel, buttonYes, buttonNo, additionalText, false, icon, title);
	}

	public static MessageBoxResult Show(string message, DialogButtons button, string buttonOk, string buttonCancel,
		string buttonYes, string buttonNo, string additionalText, bool topmost, System.Drawing.Icon icon, string title) {

		VelrinexDialog dialog = null;

		// Invoke runs the delegate synchronously on the UI thread, so ShowDialog has returned and
		// dialog is assigned before the checks below.
		Application.Current.Dispatcher.Invoke(() => {

			icon = null;

			var grid = new Grid {
				HorizontalAlignment = HorizontalAlignment.Stretch,
				VerticalAlignment = VerticalAlignment.Stretch
			};
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var detailsButton = new Button {
				Content = Strings.Details,
				HorizontalAlignment = HorizontalAlignment.Right,
				Visibility = Visibility.Collapsed
			};
			detailsButton.AddLocalization(LocalizationMap);
			grid.Children.Add(detailsButton);
			Grid.SetRow(detailsButton, 1);

			// The details button stays collapsed unless there is non-empty extra text to reveal.
			if (additionalText != null && additionalText != string.Empty) {
				detailsButton.Visibility = Visibility.Visible;
			}

			var messageText = new TextBox {
				Text = message,
				TextWrapping = TextWrapping.Wrap,
				MaxWidth = 550d,
				FontSize = 14d,
				Background = Brushes.Transparent,
				IsReadOnly = true,
				BorderThickness = new Thickness(0d),
				Cursor = Cursors.Arrow
			};

			if (icon != null) {

				var contentGrid = new Grid {
					HorizontalAlignment = HorizontalAlignment.Stretch,
					VerticalAlignment = VerticalAlignment.Stretch
				};
				// Column 0 sizes to the image and column 1 takes the remaining width for the
				// message.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition());

				var image = new Image {
					Source = icon.ToImageSource(),
					VerticalAlignment = VerticalAlignment.Top,
					Margin = new Thickness(0d, 8d, 0d, 0d)
				};

				contentGrid.Children.Add(messageText);
				contentGrid.Children.Add(image);
				Grid.SetColumn(image, 0);
				Grid.SetColumn(messageText, 1);

				grid.Children.Add(contentGrid);
				Grid.SetRow(contentGrid, 0);

			} else {

				grid.Children.Add(messageText);
				Grid.SetRow(messageText, 0);

			}

			detailsButton.Click += (sender, args) => {
				// Appends the extra text after a blank line. Collapsing the button afterwards
				// means it can only be appended once.
				messageText.Text = string.Concat(messageText.Text, "\n\n", additionalText);
				detailsButton.Visibility = Visibility.Collapsed;
			};

			if (title == null) {
				title = "Velrinex";
			}

			// Each caption that is left null falls back to its Strings value, so OnApplyTemplate
			// sees a caption for every button.
			dialog = new VelrinexDialog(button) {
				Content = grid,
				ButtonCancel = buttonCancel ?? Strings.Cancel,
				ButtonOk = buttonOk ?? Strings.Ok,
				ButtonYes = buttonYes ?? Strings.Yes,
				ButtonNo = buttonNo ?? Strings.No,
				Title = title,
				Topmost = topmost
			};

			dialog.Init();
			dialog.ShowDialog();

		});

		if (dialog == null)
			return MessageBoxResult.Cancel;

		// Closing without a button, for example with Escape, leaves None, and this is reported as
		// Cancel.
		if (dialog.MessageBoxResult == MessageBoxResult.None)
			return MessageBoxResult.Cancel;

		return dialog.MessageBoxResult;

	}

	#endregion

	#region Events

	/// <summary>
	/// The handler is static and shared, so the sender check recovers which dialog received the
	/// key.
	/// </summary>
	private static void OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs eventArgs) {

		if (sender is not VelrinexDialog dialog)
			return;

		var key = eventArgs.Key;

		if (key == System.Windows.Input.Key.Escape) {
			dialog.Close();
			eventArgs.Handled = true;
			return;
		}

		if (key == System.Windows.Input.Key.Left) {

			// Try to move focus to the previous control.
			var request = new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Previous);

			if (Keyboard.FocusedElement is not UIElement keyboardFocus)
				return;

			// The key is marked handled only when focus actually moved. Otherwise normal key
			// processing continues.
			if (keyboardFocus.MoveFocus(request)) {
				eventArgs.Handled = true;
			}

			return;

		}

		if (key == System.Windows.Input.Key.Right) {

			var request = new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next);

			// Mirrors the Left case, moving focus to the next control instead.
			if (Keyboard.FocusedElement is UIElement keyboardFocus && keyboardFocus.MoveFocus(request)) {
				eventArgs.Handled = true;
			}

		}

	}

	#endregion


}
