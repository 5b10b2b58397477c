/*
 * Applies the filter box text to whatever the desktop currently shows. A dashboard grid gets each
 * of its variables set to that text and is then refreshed. A plain grid is searched. Any other
 * content is filtered if it is an IDesktop. The isBusy flag blocks overlapping runs.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using Microsoft.Win32;
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Models.VariableModels;
using Velrinex.Client.Controls.Dashboard.Models.Wrappers;
using Velrinex.Client.Controls.Dashboard.Utility;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Forms;
using Velrinex.Types;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDesktop : UserControl, Desktop.IWpfParent
	{
		private async Task RefillDashboards()
		{
			// This check sits before the try, so a rejected call leaves the running call's flag
			// alone.
			if (isBusy)
				return;

			try
			{
				isBusy = true;

				ClosePopups();

				try
				{
					// The grid may be the direct content or sit inside a detail view.
					VelrinexGrid dtd = this.Content as VelrinexGrid;

					if (dtd == null)
					{
						VelrinexDetailViewEx mdx = this.Content as VelrinexDetailViewEx;

						if (mdx != null)
							dtd = mdx.Content as VelrinexGrid;
					}

					IDesktop parentDesktop = this.Content as IDesktop;

					if (dtd != null && dtd.ContentBuilder.IsDashboard)
					{
						foreach (var item in dtd.ContentBuilder.DashboardVariables)
						{
							// Variables are matched by name: a new view model is created the first
							// time, and later runs only overwrite its value.
							if (!SingleDashboardVariables.Any(v => v.Name == item.Name))
							{
								var ns = new VariableViewModelParametersWrapper();

								var valueWrapper = new VariableWithValueParametersWrapper();
								valueWrapper.Type = (eFieldType)(EnumerableWrapper<eFieldType>)item.Type;
								valueWrapper.Value = txtFilter.Text;

								ns.BindingSourceViewModel = item.CreateViewModel(valueWrapper);

								SingleDashboardVariables.Add(ns.ViewModel);
							}
							else
							{
								// Single throws if two entries share the name.
								SingleDashboardVariables.Single(v => v.Name == item.Name).Value = txtFilter.Text;
							}
						}

						await RefreshAsync(false);
					}
					else if (dtd != null)
					{
						await dtd.SearchAsync(txtFilter.Text, null);
					}
					else
					{
						// Content that is not an IDesktop awaits a completed task, so nothing
						// happens.
						await (parentDesktop?.Filter(txtFilter.Text, null) ?? Task.CompletedTask);
					}
				}
				catch (System.Exception _Exception)
				{
					// Errors are logged and shown, not rethrown, so the finally still clears the
					// flag.
					this.LogException(_Exception, "RefillDashboards");
					VelrinexMessageBox.Show(lang.ErrorOccured + _Exception.Message, DialogButtons.Ok, null, MessageBoxImage.None, null, null, null, null, null, false);
				}
			}
			finally
			{
				isBusy = false;
			}
		}
	}
}
