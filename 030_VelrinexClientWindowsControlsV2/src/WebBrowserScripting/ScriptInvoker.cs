/*
 * Runs the page script function named after a MapCommand value in a WPF WebBrowser and reports
 * whether it ran. An unloaded browser returns false without scripting, and until the page's ready
 * check passes, JumpToPosition returns false while other commands still run.
 */
namespace WebBrowserScripting
{
	using System;
	using System.Windows.Controls;
	using global::Model;
	using Velrinex.Client.Common.Logging;

	internal class ScriptInvoker
	{
		private const string MapReadyFunction = "isMapReady";
		private const string InvokeScriptFailedMessage = "Failed to invoke map script.";

		internal static bool InvokeScript(MapCommand function, object parameters, object wb)
		{
			try
			{
				var browser = (WebBrowser)wb;
				if (!browser.IsLoaded)
				{
					return false;
				}
				string text = function.ToString();
				if (!(bool)browser.InvokeScript(MapReadyFunction))
				{
					if (function == MapCommand.JumpToPosition)
					{
						return false;
					}
					browser.InvokeScript(text, (object[])parameters);
					return true;
				}
				if (parameters == null)
				{
					browser.InvokeScript(text);
				}
				else
				{
					browser.InvokeScript(text, (object[])parameters);
				}
				return true;
			}
			catch (InvalidOperationException ex)
			{
				// An InvalidOperationException is logged as a warning and reported as false, while
				// any other exception is logged as an error and rethrown.
				Log.Warn(typeof(ScriptInvoker), ex, InvokeScriptFailedMessage);
				return false;
			}
			catch (Exception ex)
			{
				Log.Error(typeof(ScriptInvoker), ex, InvokeScriptFailedMessage);
				throw;
			}
		}
	}
}
