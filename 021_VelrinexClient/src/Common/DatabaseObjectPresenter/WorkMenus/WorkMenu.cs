/*
 * Base for a menu whose work items live in an observable list, with subclasses implementing Reset.
 * Refresh asks every item to re-check whether it can execute, and GetNameFor strips the button
 * prefix from a name.
 */
using System.Threading.Tasks;
using Velrinex.Client.Common.Json;
using Velrinex.Client.Common.Logging;

namespace Velrinex.Client.Common.DatabaseObjectPresenter.WorkMenus
{
	public abstract class WorkMenu
	{
		public const string ButtonNamePrefix = "ToolButton";

		private ObservableList<WorkMenuItem> items;

		public ObservableList<WorkMenuItem> Items { get => this.items; protected set => this.items = value; }

		#region .ctor
		public WorkMenu()
		{
			this.Items = new ObservableList<WorkMenuItem>();
		}
		#endregion .ctor

		public bool Refresh()
		{
			bool runAgain = false;
			foreach (WorkMenuItem item in this.Items)
			{
				// The non-short-circuit | makes sure every item is refreshed, even after one
				// returns true.
				runAgain = runAgain | item.RefreshCouldExecute();
			}
			return runAgain;
		}

		abstract public Task Reset(bool hard = false);

		public static string GetNameFor(string buttonName)
		{

			// (button-) prefix may exist or not. So remove it.
			var name = buttonName;
			// For example, "ToolButtonSave" or "toolbuttonSave" gives "Save", while "Save" is
			// returned unchanged.
			if (buttonName.StartsWith(ButtonNamePrefix, System.StringComparison.InvariantCultureIgnoreCase))
			{
				var start = ButtonNamePrefix.Length;
				name = name.Substring(start, buttonName.Length - start);
			}

			return name;
		}
	}
}
