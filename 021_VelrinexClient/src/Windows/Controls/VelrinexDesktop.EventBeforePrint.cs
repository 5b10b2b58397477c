/*
 * Holds the arguments of a request to print a design from the desktop: the object name, the print
 * design GUID, the unique field values, an ordering and three flags. EventBeforePrint is a plain
 * holder. Its constructor copies each argument into a property and sets Handled to false, and each
 * property reads and writes its own field with no checks. This part of EventDoActionMenuMethod
 * adds only a public parameterless constructor.
 */
#nullable disable
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.Utils.Types;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;
using Velrinex.Database;
using System;
using System.Collections.Generic;
using System.Windows.Controls;


namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
	{
		/// <summary>
		/// Contains the EventArgs values for a Before, After or Error event for a menu item of the Velrinex Desktop.
		/// </summary>
		public partial class EventDoActionMenuMethod
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="EventDoActionMenuMethod"/> class.
			/// </summary>
			public EventDoActionMenuMethod()
			{
			}
		}

		/// <summary>
		/// Contains the Print event which is raised before printing a design.
		/// </summary>
		public class EventBeforePrint
		{
			private VelrinexDesktop desktop;

			/// <summary>
			/// Starts false in the constructor, and nothing in this class sets it later, so a true
			/// value can only come from code holding the instance.
			/// </summary>
			private bool handled;

			private string objectName;

			private string printDesignGuid;

			/// <summary>
			/// Keeps the list reference as passed, so later changes to that list by the caller or a
			/// handler are seen through ListUniqueFieldValues.
			/// </summary>
			private List<UniqueFieldValues> uniqueFieldValues;

			private cOrderBy orderBy;

			private bool isFirst;

			private bool showLabel;

			private bool showPrinterDialog;

			public VelrinexDesktop Desktop
			{
				get
				{
					return desktop;
				}
				set
				{
					desktop = value;
				}
			}

			public bool Handled
			{
				get
				{
					return handled;
				}
				set
				{
					handled = value;
				}
			}

			public string ObjectName
			{
				get
				{
					return objectName;
				}
				set
				{
					objectName = value;
				}
			}

			public string PrintDesignGUID
			{
				get
				{
					return printDesignGuid;
				}
				set
				{
					printDesignGuid = value;
				}
			}

			public List<UniqueFieldValues> ListUniqueFieldValues
			{
				get
				{
					return uniqueFieldValues;
				}
				set
				{
					uniqueFieldValues = value;
				}
			}

			public cOrderBy OrderBy
			{
				get
				{
					return orderBy;
				}
				set
				{
					orderBy = value;
				}
			}

			public bool BFirst
			{
				get
				{
					return isFirst;
				}
				set
				{
					isFirst = value;
				}
			}

			public bool BLabel
			{
				get
				{
					return showLabel;
				}
				set
				{
					showLabel = value;
				}
			}

			public bool ShowPrinterDialog
			{
				get
				{
					return showPrinterDialog;
				}
				set
				{
					showPrinterDialog = value;
				}
			}

			/// <summary>
			/// Constructor
			/// </summary>
			public EventBeforePrint(VelrinexDesktop desktop, string objectName, string printDesignGuid, List<UniqueFieldValues> listUniqueFieldValues, cOrderBy orderBy, bool bfirst, bool blabel, bool showPrinterDialog)
			{
				// Handled is the only value not taken from a parameter, so every new instance
				// begins unhandled.
				Handled = false;
				Desktop = desktop;
				ObjectName = objectName;
				PrintDesignGUID = printDesignGuid;
				ListUniqueFieldValues = listUniqueFieldValues;
				OrderBy = orderBy;
				BFirst = bfirst;
				BLabel = blabel;
				// No argument is checked, so null strings or a null list are stored as given.
				ShowPrinterDialog = showPrinterDialog;
			}
		}
	}
}
