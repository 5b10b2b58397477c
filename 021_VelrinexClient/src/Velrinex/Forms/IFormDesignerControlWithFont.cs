/*
 * Get and set pairs for font name, size, bold, italic, brushes and visibility. Each method is
 * keyed by a group string, so one control can style several parts separately.
 */
using System.Windows.Media;

namespace Velrinex.Forms
{
	public interface IFormDesignerControlWithFont
	{
		void SetFontName(string group, string fontName);
		string GetFontName(string group);

		void SetFontSize(string group, double fontSize);
		double GetFontSize(string group);

		void SetFontBold(string group, bool bold);
		bool GetFontBold(string group);

		void SetFontItalic(string group, bool italic);
		bool GetFontItalic(string group);

		/// <summary>
		/// Brush comes from System.Windows.Media, so foreground and background values are WPF
		/// brushes.
		/// </summary>
		void SetFontForeground(string group, Brush foreground);
		Brush GetFontForeground(string group);

		void SetFontBackground(string group, Brush background);
		Brush GetFontBackground(string group);

		void SetVisible(string group, bool value);
		bool GetVisible(string group);
	}
}
