/*
 * Exposes whether the detail view is currently editing, read from its EditMode.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Parsing;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.Controls.Classes;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;


namespace Velrinex.Client.Windows.Controls
{
	/// <summary>
	/// Interaktionslogik für VelrinexDetailViewEx.xaml
	/// </summary>
	public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
	{
		#region Vars

		/// <summary>
		/// Every EditMode value except None counts as editing, so a new edit mode makes this true
		/// without changes here. The value is computed on each read and raises no change
		/// notification.
		/// </summary>
		public bool IsInEditMode => EditMode != eDataSetEditMode.None;

		#endregion Vars

	}
}
