using DevExpress.Mvvm;
using Velrinex.Client.Common.IO;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Database;
using Velrinex.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls;

public partial class DesktopMenu : UserControl, IDesktop
{
    /// <summary>
    /// This is async void, so callers cannot await it, and the catch below is the only place a
    /// build error is handled.
    /// </summary>
    public async void loadDesktop()
    {
        try
        {
            //Dynamically generate all elements 
            if (DataContext is DesktopFormViewModel)
                await buildDesktop();
        }
        catch (Exception ex)
        {
            this.LogInfo($"loadDesktop(): Exception occured. {ex}.");
        }
    }

    private async Task buildDesktop()
    {
        Stopwatch stopWatch = new Stopwatch();
        stopWatch.Start();
        this.LogDebug("buildDesktop(): Building desktop.", null, "buildDesktop()");

        List<DesktopGroupItem> groupItems = new List<DesktopGroupItem>();

        if (DataContext is not null)
        {
            foreach (DesktopGroup desktopGroup in Groups)
                foreach (var child in desktopGroup.Children)
                    groupItems.Add(child as DesktopGroupItem);
        }
        else
        {
            foreach (var child in groupPanel.Children)
                groupItems.Add(child as DesktopGroupItem);
        }

        // A child that is not a DesktopGroupItem becomes null after the "as" cast and makes this
        // line throw; loadDesktop catches and logs it.
        string[] groups = groupItems.Select(x => x.Caption).ToArray();
        await Connector.initializeGroups(groups);

        // Tiles are refreshed one at a time, each awaited before the next starts, so refreshes
        // never overlap and one slow tile delays every later one.
        foreach (DesktopGroupItem groupItem in groupItems)
            await groupItem.refresh();

        // The elapsed time covers the server call and all tile refreshes.
        this.LogTrace($"buildDesktop(): Successfully initialized group panel. Execution time {stopWatch.ElapsedMilliseconds} ms", null, "buildDesktop()");
    }
}
