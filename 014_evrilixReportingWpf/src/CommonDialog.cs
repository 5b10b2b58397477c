using System.Collections.Generic;
using System.Linq;

namespace evrilix.Reporting.Wpf;

/// <summary>
/// The open and save file dialogs of the viewers. The filter list becomes the dialog's filter, and
/// FileName holds the chosen file once Show... returned true.
/// </summary>
class CommonDialog
{
	public string InitialDirectory { get; set; }
	public string DefaultExtension { get; set; }
	public string FileName { get; set; }
	public List<FilterEntry> Filter { get; } = new();

	public bool ShowOpen()
	{
		return Show(new Microsoft.Win32.OpenFileDialog());
	}

	public bool ShowSave()
	{
		return Show(new Microsoft.Win32.SaveFileDialog());
	}

	bool Show(Microsoft.Win32.FileDialog dialog)
	{
		dialog.InitialDirectory = InitialDirectory;
		dialog.DefaultExt = DefaultExtension;
		dialog.FileName = FileName ?? string.Empty;
		dialog.Filter = string.Join("|", Filter.Select(entry => entry.Display + "|" + entry.Extention));
		if (dialog.ShowDialog() != true)
			return false;

		FileName = dialog.FileName;
		return true;
	}
}
