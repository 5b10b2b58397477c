/*
 * Sends the current connection's user name as a single parameter to a server object process and
 * shows the returned text, or a no-result notice, in a message box before awaiting the grid
 * desktop's application task. Any exception is logged and its message shown instead.
 */
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls;
using Velrinex.Database;
using System.Threading.Tasks;
using System.Windows;
namespace Velrinex.Client;
public partial class
DefaultPlugins:PluginObject
{
	async public override Task MenuW1Click(VelrinexDesktop desktop)
	{
		try
		{
			cProcessParameters parameters=new cProcessParameters();
			string value=desktop.CurrentConnection.UserName;
			cProcessParameter parameter=new cProcessParameter();
			parameter.Name="PLACEHOLDER_PARAMETER";
			parameter.Value=value;
			parameters.Add(parameter);
			string result=await this.Connector.DoObjectProcess("PLACEHOLDER_PROCESS","MenuW1Click",parameters);
			// Only an exactly empty string counts as no result.
			if(result==string.Empty)
			{
				VelrinexMessageBox.Show(Properties.Resources.NoResult,MessageBoxButton.OK,MessageBoxImage.Information,null,true);
			}
			else
			{
				VelrinexMessageBox.Show(Properties.Resources.ResultMessage+result,MessageBoxButton.OK,MessageBoxImage.Information,null,true);
			}
			VelrinexGrid gridDesktop=desktop.GetGridDesktop();
			Task? desktopTask=gridDesktop?.ApplicationTask;
			// With no grid or no task, a completed task makes the await a no-op.
			if(desktopTask==null)
			{
				desktopTask=Task.CompletedTask;
			}
			await desktopTask;
		}
		catch(System.Exception exception)
		{
			PublicLogging.Log(this,exception,"MenuW1Click");
			VelrinexMessageBox.Show(Properties.Resources.ResultMessage+exception.Message,MessageBoxButton.OK,MessageBoxImage.Information,null,true);
		}
	}
}
