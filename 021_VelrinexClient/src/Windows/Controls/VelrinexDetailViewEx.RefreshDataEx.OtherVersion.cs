/*
 * Switches the detail view into or out of layout design mode, with the flag choosing the
 * direction. If the cached sender is a VelrinexGrid, the grid is refreshed, selection listeners
 * are notified and nothing else runs. Otherwise the layout control's customization is toggled. On
 * leaving, a changed layout is saved and pending edits are committed or discarded. The details are
 * then refreshed and a short dispatcher timer is started.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Linq.Expressions;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Database;
using Velrinex.Types;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;

using Velrinex.Client.Common.Logging;
using TaskNet=System.Threading.Tasks;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainerBase, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, IDisposable
    {
        [UsedByPlugins]
        private async TaskNet.Task RefreshDataEx(bool value)
        {
            if (value)
            {
                // On leaving (false) cachedSender is left as it was, so the grid check below uses
                // whatever an earlier call stored.
                this.cachedSender = this.defaultSender;
            }

            VelrinexGrid gridControl = cachedSender as VelrinexGrid;
            if (gridControl != null)
            {
                await gridControl.RefreshAsync(false);

                // SelectedControl is swapped to the grid only while listeners run, so they see the
                // grid as selected; the previous value is then restored.
                object previousControl = this.SelectedControl;
                this.SelectedControl = this.cachedSender;
                this.selectionHandler?.Invoke(this, EventArgs.Empty);
                this.SelectedControl = previousControl;
                return;
            }

            if (value)
            {
                BeginDesignMode();
            }

            string layout = string.Empty;
            if (!value)
            {
                // The layout string is read before IsCustomization is cleared on the next line.
                layout = GetLayoutString(true, false);
            }

            this.layoutControl.IsCustomization = value;

            if (!value)
            {
                DesignRibbon.Close();

                // Saving happens only when the captured layout differs from caption; caption is
                // cleared at the end of each exit.
                if (layout != this.caption)
                {
                    Velrinex.Types.eDataSetEditMode editMode = this.EditMode;
                    // Edits in progress (Edit or AddNew) are saved, while any other mode resets
                    // the detail object.
                    if (editMode == Velrinex.Types.eDataSetEditMode.Edit || editMode == Velrinex.Types.eDataSetEditMode.AddNew)
                    {
                        await SaveChangesAsync(true);
                    }
                    else
                    {
                        DetailObject.Reset(null);
                    }

                    await SaveDesignAsync(DesignSetting);
                }

                ColDesignMode.Width = new GridLength(0);
            }

            UpdateDesignLayout(layout);
            UpdateRibbon();
            RefreshLayout();

            this.selectionHandler?.Invoke(this, EventArgs.Empty);

            if (!value)
            {
                await ReloadDetailsAsync();
                EndDesignMode();
                this.caption = string.Empty;
            }

            await RefreshDetailsAsync();

            if (value)
            {
                // Each timer is created once and reused, so repeated toggles don't attach extra
                // Tick handlers.
                if (this.firstTimer == null)
                {
                    this.firstTimer = new DispatcherTimer();
                    this.firstTimer.Tick += FirstTimer_Tick;
                    // TimeSpan(300L) is 300 ticks, which is 30 microseconds.
                    this.firstTimer.Interval = new TimeSpan(300L);
                }

                this.firstTimer.Start();
            }
            else
            {
                if (this.closeTimer == null)
                {
                    this.closeTimer = new DispatcherTimer();
                    this.closeTimer.Tick += CloseTimer_Tick;
                    this.closeTimer.Interval = new TimeSpan(300L);
                }

                this.closeTimer.Start();
            }
        }
    }
}
