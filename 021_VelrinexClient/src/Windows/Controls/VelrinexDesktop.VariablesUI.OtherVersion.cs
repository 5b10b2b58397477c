/*
 * Builds the desktop's variable input area and handles the backward button. For each variable that
 * can be displayed, BuildUIForVariables awaits the variable's own control and places it under a
 * label in a two-row grid. It records the control in ChildElements, and in focusTarget when the
 * variable is focused, then adds the grid to lcVariables. BackwardClick proceeds only when
 * IsLocked is false, and then passes a stopwatch-backed reporter's loop to CallWithLockIfFree.
 */
using Velrinex.Client.Windows.Controls.Classes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Controls.Dashboard;
using Velrinex.Client.Controls.Dashboard.Converters;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.Desktop;


namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDesktop : UserControl, IWpfParent, IParent, IDisposable, ISpinningWheelContainer
    {

        /// <summary>
        /// Adds one labelled grid per variable in list order; each control is awaited in turn, so
        /// the panel fills one variable at a time.
        /// </summary>
        private async Task BuildUIForVariables(IList<DashboardVariableWithValueViewModel> variables)
        {
            this.LogDebug($"[text-1]{variables.Count}[text-2]", null, "[source-1]");

            foreach (DashboardVariableWithValueViewModel variable in variables)
            {
                // Variables with no bound Variable, or whose definition type is FilterText or
                // None, get no grid at all.
                if (variable.Variable == null
                    || variable.Definition.Type == ControlType.FilterText
                    || variable.Definition.Type == ControlType.None)
                {
                    continue;
                }

                Grid grid = new Grid()
                {
                    Margin = new Thickness(0, 0, 12, 0),
                    Tag = variable.Name
                };
                // Row 0 holds the label and row 1 holds the bordered control.
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition());

                TextBlock textblock = new TextBlock()
                {
                    Text = variable.Label,
                    Margin = new Thickness(3, 0, 10, 0),
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    FontWeight = FontWeights.SemiBold,
                    FontSize = VelrinexFontSizes.Normal,
                    Foreground = ControlColors.LabelForeground
                };
                Grid.SetRow(textblock, 0);

                FrameworkElement element = await variable.CreateControlAsync();
                // When several variables are focused, the last one processed wins, because each
                // match overwrites focusTarget.
                if (variable.Variable.IsFocused)
                {
                    focusTarget = element;
                }
                ChildElements.Add(element);

                // A WPF element can have only one logical parent, and setting it as Border.Child
                // while it still sits in an earlier Grid would throw, so it is detached from that
                // Grid first.
                if (element.Parent is Grid oldParent)
                {
                    oldParent.Children.Remove(element);
                }

                grid.Children.Add(textblock);

                Border border = new Border()
                {
                    Padding = new Thickness(2),
                    Background = ControlColors.VariableBackground
                };
                border.Child = element;
                grid.Children.Add(border);
                Grid.SetRow(border, 1);

                lcVariables.Children.Add(grid);

                // The layout is refreshed after each added grid, but only once the report grid has
                // loaded.
                if (Content is IReportUIGrid reportGrid && reportGrid.Grid != null && reportGrid.Grid.IsLoaded)
                {
                    RefreshLayout();
                }

                // This is set inside the loop, so it turns true only if at least one variable
                // produced a control; an empty or fully skipped list leaves it unchanged.
                DashboardParameters.VariablesBuilt = true;
            }
        }

        /// <summary>
        /// This is an async void event handler, so an exception escaping it would reach the
        /// dispatcher; the catch logs it instead.
        /// </summary>
        private async void BackwardClick(object sender, RoutedEventArgs e)
        {
            StopwatchReporter reporter = new StopwatchReporter();
            reporter.Owner = this;
            reporter.ElapsedTimer = new Stopwatch();

            try
            {
                // While locked, the click returns immediately and is dropped rather than queued.
                if (IsLocked)
                {
                    this.LogDebug("[text-3]", null, "[source-2]");
                    return;
                }

                await CallWithLockIfFree(reporter.RunLoopAsync, true);
            }
            catch (Exception exc)
            {
                this.LogException(exc, "[source-2]");
            }
        }
    }
}
