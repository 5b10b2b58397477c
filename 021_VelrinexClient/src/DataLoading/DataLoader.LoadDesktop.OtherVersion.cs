/*
 * Loads a desktop for the main window by preparing a context with an object name and one equality
 * filter, awaiting the desktop, then passing it and the context's grid query to a further awaited
 * call.
 */
using System;
using System.Threading.Tasks;
using Velrinex.Client.Windows.Controls;

namespace DataLoading
{
    internal partial class DataLoader
    {
        public async Task LoadDesktopAsync()
        {
            DesktopLoadContext context = new DesktopLoadContext();
            context.ObjectName = SingletonHolder763.anLZAN2gR(SingletonHolder635.anLZAN2gR(229690, SingletonHolder635.SharedInstance1), SingletonHolder013.anLZAN2gR(this.mainWindow, SingletonHolder013.Slot008), SingletonHolder763.Slot299);
            context.Filter = new Velrinex.Database.cFilter();
            // The filter's single comparison matches a field exactly against a value read from the
            // main window.
            StateHolder62.anLZAN2gR(context.Filter, StateHolder62.Holder62Slot01).Add(new Velrinex.Database.cFilterComparison(SingletonHolder635.anLZAN2gR(226748, SingletonHolder635.SharedInstance1), Velrinex.Types.eFieldComparison.Equal, PluginHosts.anLZAN2gR(this.mainWindow, null, PluginHosts.Pending)));
            VelrinexDesktop desktop = await InstanceHolder524.anLZAN2gR(this.mainWindow, SingletonHolder36.anLZAN2gR(SingletonHolder36.Instance09), null, InstanceHolder524.Instance01);
            context.Desktop = desktop;
            // The query goes in as a delegate and is not started here, so the awaited call decides
            // when it runs.
            await LogFormat.anLZAN2gR(context.Desktop, new Func<Task>(context.RunGridQueryAsync), true, LogFormat.Instance);
        }
    }
}
