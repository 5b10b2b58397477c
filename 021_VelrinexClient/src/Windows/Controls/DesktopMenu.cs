using System.Threading.Tasks;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Forms;

namespace Velrinex.Client.Windows.Controls;

/// <summary>
/// Interaktionslogik für DesktopMenu.xaml
/// </summary>
public partial class DesktopMenu : UserControl, IDesktop
{
    private static readonly string[] DefaultDatabaseObjectNames =
    {
        "DatabaseObject1",
        "DatabaseObject2",
        "DatabaseObject3",
        "DatabaseObject4",
        "DatabaseObject5",
        "DatabaseObject6",
        "DatabaseObject7"
    };

    private async Task FilterDatabaseObjects(string filtertext)
    {
        var records = await Connector.GetFilteredRecordGUIDS(filtertext);

        // An empty search object list of the user means no object types are configured, so each standard type
        // gets its own pass over the same records before the general pass.
        if (Connector.GetActiveUserData().SearchDatabaseObjects.Count == 0)
        {
            foreach (var objectName in DefaultDatabaseObjectNames)
                await FilterDataTable(Connector.GetDatabaseObjectGUID(objectName), records, filtertext, true);
        }

        // Runs in every case, after any per-type passes.
        await FilterDataTable(string.Empty, records, filtertext, false);
    }
}
