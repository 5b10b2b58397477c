/*
 * Builds the layout groups of the detail view and moves focus within them. Groups made by
 * CreateGroup in tab view load their controls when first shown, via Lg_Loaded and LoadControls.
 * Double-clicking a tab header makes the selected tab the root group through SetRootGroup.
 * SetRootGroup stores that group in the shared layoutGroup field and starts focusTimer, whose tick
 * brings the group's first grid, property grid or field into view; Lg_SelectedTabChildChanged and
 * HandleGroupChangedAsync read or replace the same field.
 */
using System;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, Velrinex.Client.Common.ServerConnector.IDatabaseObjectContainer, IDesktopUserControlWithSettings,
        ILuaExtensionContainer
    {
        private LayoutGroup CreateGroup(string name, string header, LayoutGroupView view)
        {
            // The untranslated header is kept in Tag, since Header only holds the localized text.
            var originalHeader = header;
            header = Program.Localized(header);

            LayoutGroup lg = new LayoutGroup();

            lg.Name = name;
            lg.Header = header;
            lg.Tag = originalHeader;
            lg.View = view;
            lg.Orientation = System.Windows.Controls.Orientation.Vertical;
            lg.AllowVerticalScroll = ScrollBars.Auto;

			// If registering fails, for example because the name is already registered in this
			// scope, the error is logged and the old entry is replaced by the new group.
			try {
                this.RegisterName(lg.Name, lg);
            } catch (Exception ex) {
                this.LogError(ex, "Fehler bei RegisterName");
                this.UnregisterName(lg.Name);
                this.RegisterName(lg.Name, lg);
            }

            // Only tab groups get the lazy-load and double-click handlers.
            if (view == LayoutGroupView.Tabs) {
                lg.Loaded += Lg_Loaded;
                lg.MouseDoubleClick += OnGroupMouseDown;
            }
            return lg;
        }

        private void OnGroupMouseDown(object sender, MouseButtonEventArgs e) {
            var click = sender as LayoutGroup;
            if (click == null || click.View != LayoutGroupView.Tabs) return;

            // The double-click only counts when it hits a TextBlock with no logical parent, which
            // rules out TextBlocks placed in the group as content. It also needs the selected tab
            // to be a LayoutGroup.
            var hit = click.InputHitTest(e.GetPosition(click));
            if (hit is TextBlock tb
                && tb.Parent == null
                && click.SelectedTabChild is LayoutGroup selected
                )
            {
                SetRootGroup(selected);
            }
        }

        private async void Lg_Loaded(object sender, RoutedEventArgs e) {
            var click = this;
            if (click is VelrinexDetailViewEx) {
                // The 20 ms wait runs before the children are loaded.
                await Task.Delay(20);
                await click.LoadControls((LayoutGroup)sender);
            }
        }

        /// <summary>
        /// The controls of a group that has just loaded (a tab shown for the first time) show the
        /// record: field controls are refreshed, child lists load their records.
        /// </summary>
        private async Task LoadControls(LayoutGroup group) {
            // Only direct children are visited; controls inside nested groups are not reached
            // here. Grid loads are awaited one after another, so each grid finishes before the
            // next child is handled.
            foreach (UIElement child in group.Children) {
                if (child is VelrinexControlField field) {
                    RefreshField(field);
                } else if (child is VelrinexGrid grid) {
                    await LoadGridDataAsync(grid, false);
                }
            }
        }

        private void RefreshField(VelrinexControlField field) {
            // Fields that are not yet loaded are skipped and are not queued for later.
            if (field.IsLoaded) {
                field.Refresh();
            }
        }

        /// <summary>
        /// Walks up the logical parents while they are LayoutGroups and counts those in tab view.
        /// Example: a grid inside a tab group that sits inside another tab group counts 2, so the
        /// result is false.
        /// </summary>
        private bool IsNestedWithinOneGroup(FrameworkElement fe) {
            var cnt = 0;
            var par = fe.Parent;
            while (par is LayoutGroup lg) {
                if (lg.View == LayoutGroupView.Tabs) {
                    cnt++;
                }
                par = lg.Parent;
            }
            return cnt <= 1;
        }

        private async void Lg_SelectedTabChildChanged(object sender, DevExpress.Xpf.Core.ValueChangedEventArgs<FrameworkElement> e) {
            // Reads the current root group in layoutGroup, not the sender, so it acts on whichever
            // group SetRootGroup or HandleGroupChangedAsync stored last.
            var other = this.layoutGroup;
            if (other != null && other.View == LayoutGroupView.Tabs) {
                foreach (var item in other.Children) {
                    if (item is VelrinexControlField mcf && mcf.View is VelrinexControlView mcv) {
                        if (mcv.GridControl is VelrinexGrid mg
                            && IsNestedWithinOneGroup(mg)
                            ) {
                            mg.BringDataIntoView();
                        }
                        if (mcv.PropGrid is VelrinexPropertyGrid mp) {
                            mp.BringIntoView();
                        }
                    }
                }
            }
        }

        private void TimerFocus_Tick(object sender, EventArgs e) {
            // Stopping first makes each Start produce a single tick.
            this.focusTimer?.Stop();
            try {
                if (this.layoutGroup.Children.Count > 0) {
                    var first = this.layoutGroup.Children[0];
                    if (first is VelrinexGrid firstGrid) {
                        firstGrid.BringDataIntoView();
                    } else if (first is VelrinexPropertyGrid firstProp) {
                        firstProp.BringIntoView();
                    } else if (first is VelrinexControlField firstField) {
                        firstField.BringIntoView();
                    } else if (first is LayoutGroup lg) {
                        for (var i = 0; i < lg.Children.Count; i++) {
                            if (lg.Children[i] is VelrinexGrid mg) {
                                mg.BringDataIntoView();
                                break;
                            }
                            if (lg.Children[i] is VelrinexPropertyGrid mp) {
                                mp.BringIntoView();
                                break;
                            }
                            if (lg.Children[i] is VelrinexControlField mcf) {
                                mcf.BringIntoView();
                                break;
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                this.LogError(ex, "Fehler beim TimerFocus_Tick");
            }
        }

        private async Task HandleGroupChangedAsync(LayoutGroup newValue) {
            // The one-millisecond delay yields before layoutGroup is replaced.
            await Task.Delay(1);
            this.layoutGroup = newValue;
        }

        private void SetRootGroup(LayoutGroup grp) {
            // Groups with no children are ignored and leave the current root unchanged.
            if (grp.Children.Count > 0) {
                this.layoutGroup = grp;
                #region Timer Focus
                if (focusTimer == null) {
                    focusTimer = new DispatcherTimer();
                    focusTimer.Tick += TimerFocus_Tick;
                    // This TimeSpan constructor takes ticks, so 300 ticks is 30 microseconds, and
                    // the tick comes almost at once on the dispatcher. The timer is created once
                    // and then reused.
                    focusTimer.Interval = new TimeSpan(300);
                }
                focusTimer.Start();
                #endregion
            }
        }

    }
}
