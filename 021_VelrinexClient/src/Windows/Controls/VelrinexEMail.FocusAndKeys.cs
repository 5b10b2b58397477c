/*
 * Handles focus and key input for the e-mail control and detects HTML text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics.Mail;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Windows.DataLayer;
using System.Text.RegularExpressions;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexEMail : UserControl, IDisposable
	{
		public bool IsHTML(string text)
		{
			// Any "<...>" pair, even one spanning lines, counts as HTML. For example, "a <b> c" is
			// HTML, while "a < b" is not.
			MatchCollection matches = Regex.Matches(text, @"<(.|\n)*?>");
			return matches.Cast<Match>().Any();			
		}

		private async void OnButtonClick(object sender, RoutedEventArgs e)
		{
			await CloseAsync();
		}

		async private void OnKeyDownAsync(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// KeyDown is routed into the preview key handling, so both events run the same logic.
			OnPreviewKeyDown(e);
		}

		private void FocusBody()
		{
			// This only scrolls the body to its start; keyboard focus does not move.
			bodyBox.ScrollToStart();
		}

		public void Focus()
		{
			// A forwarded mail focuses the recipient box. If toBox is null, nothing gets focus,
			// because the method returns without falling back to the subject.
			if (IsForwarded)
			{
				toBox?.Focus();
				return;
			}

			TextBoxSubject.Focus();
		}
	}
}
