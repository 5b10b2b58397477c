/*
 * Two delegates sharing one signature, for showing and for creating detail records.
 */
namespace Velrinex.Client.Windows.Controls
{
    public delegate void ShowDetailRecordEventHandler(object sender, GridDetailObjectEventArgs e);
    public delegate void NewDetailRecordEventHandler(object sender, GridDetailObjectEventArgs e);
}
