/*
 * Routes navigation and editing keys for one field control either to the surrounding detail view
 * or to the field's own child editor. The handler branches first on the exact modifier
 * combination, then on the key and on which editor is present (selection box, text box, RTF box or
 * syntax editor). It moves focus through detailView or, when there is none, through the
 * focusNextAction and focusPreviousAction delegates. A key it leaves unhandled passes on to the
 * editor, so multi-line editors keep Enter and arrow keys until the field is empty or the caret
 * sits at its edge. Any exception is reported through ClientMethods.ShowException instead of
 * escaping the async void handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Forms;

using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.DefaultControls;

using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Parsing;

using Velrinex.Client.Common.IO;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexControlField : UserControl, IFormDesignerControl , IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
	{
		/// <summary>
		/// Runs on PreviewKeyDown, before the child editor's own handling of the key; setting
		/// Handled here stops that handling, and the method returns at the first await.
		/// </summary>
		private async void DetailViewLookup_SetDetailField_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				// Modifiers is compared for equality, so a combination such as Ctrl+Shift falls to
				// default and nothing is handled in this switch.
				switch (Keyboard.Modifiers)
				{
					case ModifierKeys.None:
						switch (e.Key)
						{
							case Key.Tab:
								// The selection box commits its current choice before focus
								// leaves; with an RTF box or syntax editor present, Tab is left
								// for that editor to handle.
								if (selectionBox != null)
									selectionBox.CommitSelection(true);
								if (rtfBox != null || syntaxEditor != null)
									break;

								if (detailView != null)
								{
									detailView.FocusNextControl();
									e.Handled = true;
								}
								else if (focusNextAction != null)
								{
									focusNextAction();
									e.Handled = true;
								}
								break;
							case Key.Enter:
								if (selectionBox != null)
								{
									if (!selectionBox.IsDropDownOpen && !selectionBox.IsSearching && detailView != null)
									{
										detailView.FocusNextControl();
										e.Handled = true;
									}
								}
								else if (textBox != null)
								{
									if (detailView != null)
									{
										// A wrapping text box keeps Enter for new lines unless it
										// is empty; a NoWrap box always moves focus on.
										if (textBox.TextWrapping == TextWrapping.NoWrap || textBox.Text.Length == 0)
										{
											detailView.FocusNextControl();
											e.Handled = true;
										}
									}
									else if (focusNextAction != null)
									{
										focusNextAction();
										e.Handled = true;
									}
								}
								else if (rtfBox != null)
								{
									if (detailView != null && rtfBox.PlainText.Length == 0)
									{
										detailView.FocusNextControl();
										e.Handled = true;
									}
								}
								else if (syntaxEditor != null)
								{
									if (detailView != null && syntaxEditor.Text.Length == 0)
									{
										detailView.FocusNextControl();
										e.Handled = true;
									}
								}
								else if (detailView != null)
								{
									detailView.FocusNextControl();
									e.Handled = true;
								}
								break;
							case Key.Escape:
								// The syntax editor gets Escape directly; its result is not
								// checked, so Handled stays false here.
								if (syntaxEditor != null)
									syntaxEditor.HandleKeyDown(e);
								break;
							case Key.Up:
								if (selectionBox != null)
								{
									if (!selectionBox.IsDropDownOpen && detailView != null)
									{
										detailView.FocusPreviousControl();
										e.Handled = true;
									}
								}
								else if (detailView != null)
								{
									// In a wrapping text box Up leaves the field only from caret
									// index 0, e.g. with the caret at 5 the key stays inside the
									// box.
									if (textBox != null && (textBox.TextWrapping == TextWrapping.NoWrap || textBox.CaretIndex == 0))
									{
										detailView.FocusPreviousControl();
										e.Handled = true;
									}
									else if (syntaxEditor != null)
									{
										HandleKeyHandlingResult(syntaxEditor.HandleKeyDown(e), e);
									}
									else if (rtfBox == null && (textBox == null || textBox.TextWrapping == TextWrapping.NoWrap))
									{
										detailView.FocusPreviousControl();
										e.Handled = true;
									}
								}
								break;
							case Key.Down:
								if (selectionBox != null)
								{
									if (!selectionBox.IsDropDownOpen && detailView != null)
									{
										detailView.FocusNextControl();
										e.Handled = true;
									}
								}
								else if (syntaxEditor != null)
								{
									HandleKeyHandlingResult(syntaxEditor.HandleKeyDown(e), e);
								}
								else if (detailView != null)
								{
									if (textBox != null)
									{
										// Down leaves a wrapping text box only when the caret is
										// at Text.Length, i.e. after the last character.
										if (textBox.TextWrapping == TextWrapping.NoWrap || textBox.CaretIndex == textBox.Text.Length)
										{
											detailView.FocusNextControl();
											e.Handled = true;
										}
									}
									else if (rtfBox == null || (rtfBox.IsSingleLine && rtfBox.IsCaretAtEnd))
									{
										detailView.FocusNextControl();
										e.Handled = true;
									}
								}
								break;
							case Key.F3:
								// F3 reloads the lookup definition and opens it for this field's
								// name; Handled is set even when there is no detail view.
								if (lookupDefinition == null)
									break;

								lookupDefinition.Refresh();
								VelrinexDetailViewEx view = detailView;
								if (view != null)
									view.LookupHandler.ShowLookup(lookupDefinition, dataField.Name, null, string.Empty, false);
								e.Handled = true;
								break;
							default:
								break;
						}
						break;
					case ModifierKeys.Alt:
						if (e.SystemKey >= Key.NumPad0 && e.SystemKey <= Key.NumPad9)
						{
							// For NumPad7 the enum name is "NumPad7", so its last character "7" is
							// appended to labelText.
							string content = e.SystemKey.ToString();

							this.labelText = this.labelText + content.Substring( content.Length-1 , 1);
						}
						break;
					case ModifierKeys.Control:
						if (e.Key == Key.Enter)
						{
							// Ctrl+Enter is the way out of a wrapping text box, where plain Enter
							// inserts a line.
							if (textBox != null && textBox.TextWrapping != TextWrapping.NoWrap && detailView != null)
							{
								detailView.FocusNextControl();
								e.Handled = true;
							}
						}
						else if (e.Key == Key.V)
						{
							if (textBox != null && textBox.TextWrapping != TextWrapping.NoWrap)
							{
								if (Clipboard.ContainsText())
								{
									textBox.SelectedText = Clipboard.GetText();
									// After SelectedText is replaced the inserted text is
									// selected; moving the start past it and zeroing the length
									// leaves the caret after the pasted text.
									textBox.SelectionStart = textBox.SelectionStart + textBox.SelectedText.Length;
									textBox.SelectionLength = 0;
								}
								// Handled is set even when the clipboard holds no text, so the
								// box's own paste does not run.
								e.Handled = true;
							}
						}
						break;
					case ModifierKeys.Shift:
						if (e.Key == Key.Tab)
						{
							if (selectionBox != null)
								selectionBox.CommitSelection(true);
							if (rtfBox != null || syntaxEditor != null)
								break;

							if (detailView != null)
							{
								detailView.FocusPreviousControl();
								e.Handled = true;
							}
							else if (focusPreviousAction != null)
							{
								focusPreviousAction();
								e.Handled = true;
							}
						}
						else if (e.Key == Key.Enter)
						{
							// Shift+Enter is left to an open drop-down so it can act on its list.
							if (selectionBox != null && selectionBox.IsDropDownOpen)
								break;

							if (detailView != null)
							{
								detailView.FocusPreviousControl();
								e.Handled = true;
							}
							else if (focusPreviousAction != null)
							{
								focusPreviousAction();
								e.Handled = true;
							}
						}
						break;
					default:
						break;
				}

				if (e.Handled)
					return;

				// Only keys left unhandled above reach this check. Ctrl+T opens the text insertion
				// module only for Text, Memo, RTF and CodeEditor fields.
				if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.T
					&& (dataField.ControlType == eControlType.Text
						|| dataField.ControlType == eControlType.Memo
						|| dataField.ControlType == eControlType.RTF
						|| dataField.ControlType == eControlType.CodeEditor))
				{
					await StartInsertTextModule();
					e.Handled = true;
				}
			}
			catch (Exception ex)
			{
				Velrinex.Client.Windows.Basics.ClientMethods.ShowException(this, ex, null, true, global::Common.Logging.LogLevel.Error, "Key handling failed");
			}

		}
	} // End of VelrinexControlField class
}
