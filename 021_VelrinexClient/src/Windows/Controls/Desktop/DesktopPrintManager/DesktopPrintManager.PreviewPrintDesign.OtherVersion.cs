/*
 * Adds preview, print and design actions to the partial print manager, each opening the
 * print-design menu for its print type. Preview and print first ask the parent's report parameter
 * form, if one exists, to set its parameters.
 */
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Forms;
using System;
using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls.Desktop.DesktopPrintManager;

public partial class DesktopPrintManager
{
    private async Task PreviewAsync()
    {
        if (this._parent.ReportParameterForm != null)
        {
            // A false result stops the preview and no menu opens.
            bool p = await this._parent.ReportParameterForm.SetParametersAsync(false);
            if (p)
            {
                await ShowPrintDesignMenuAsync(PrintType.Preview, true, null);
            }
        }
        else
        {
            await ShowPrintDesignMenuAsync(PrintType.Preview, true, null);
        }
    }

    private async Task PrintAsync()
    {
        if (this._parent.ReportParameterForm != null)
        {
            // This is the same parameter gate as preview.
            bool p = await this._parent.ReportParameterForm.SetParametersAsync(false);
            if (p)
            {
                await ShowPrintDesignMenuAsync(PrintType.Print, true, null);
            }
        }
        else
        {
            await ShowPrintDesignMenuAsync(PrintType.Print, true, null);
        }
    }

    /// <summary>
    /// Design opens the menu without asking for report parameters.
    /// </summary>
    private async Task DesignAsync()
        => await ShowPrintDesignMenuAsync(PrintType.Design, true, null);
}
