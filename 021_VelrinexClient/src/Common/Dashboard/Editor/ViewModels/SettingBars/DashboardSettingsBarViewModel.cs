/*
 * Holds the bindable state of a dashboard editor's settings bar: which buttons show, which editor
 * fills the menu, and which tile layout it listens to for tile edits. Four button flags combine a
 * stored value with a user right that is checked on every read. Save visibility also depends on
 * the type of MenuContent, so the MenuContent setter raises a change for SaveButtonVisible too.
 * Assigning ActualTileLayoutViewModel moves the TileEdit subscription from the old layout to the
 * new one. The three Refresh methods pass their call to the parent only when that parent is a
 * VelrinexDesktop.
 */
using System;
using System.Windows;

using DevExpress.Utils;

using Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Controls.Dashboard.Interfaces;
using Velrinex.Client.Controls.Dashboard.SettingsBar;
using Velrinex.Client.Controls.Dashboard.SettingsBar.ReportSettings;
using Velrinex.Client.Controls.Dashboard.ViewModels;
using Velrinex.Client.Windows.Controls;

namespace Velrinex.Client.Common.Dashboard.Editor.ViewModels.SettingBars
{
      public partial class DashboardSettingsBarViewModel : ModelBase
      {
        /// <summary>
        /// Sets the starting visibility state, which Reset repeats value for value, so a change
        /// here has to be made there as well.
        /// </summary>
        public DashboardSettingsBarViewModel()
        {
            this.SaveDesignAsDefaultVisible=false;
            this.NewVariableButtonVisible=true;
            this.NewTileButtonVisible=true; 
            this.NewDashboardButtonVisible=true;
            this.CreateReportVisible=true;
            this.SaveButtonVisible=true;
            this.DynamicMenuContentVisible=true;
            this.BackToMainMenuButtonVisible=false;
            this.DefaultMenuVisible=true; 
        }
        /// <summary>
        /// Subscribers are kept in this backing delegate through the explicit add and remove
        /// accessors.
        /// </summary>
        private System.Windows.RoutedEventHandler openSettingsHandler;
        public event System.Windows.RoutedEventHandler OpenSettings
        {
            add
            {
                this.openSettingsHandler+=value;
            }
            remove
            {
                this.openSettingsHandler-=value;
            }
        }
        /// <summary>
        /// The three Refresh methods cast this value to VelrinexDesktop, so any other IParent, or
        /// null, makes them do nothing.
        /// </summary>
        private IParent parentObject;
        public IParent ParentObject
        {
            get
            {
                return this.parentObject;
            }
            set
            {
                this.parentObject=value;
                this.OnPropertyChanged(nameof(this.ParentObject));
            }
        }
        private bool saveDesignAsDefaultVisible;
        public bool SaveDesignAsDefaultVisible
        {
            get
            {
                return this.saveDesignAsDefaultVisible;
            }
            set
            {
                this.saveDesignAsDefaultVisible=value;
                this.OnPropertyChanged(nameof(this.SaveDesignAsDefaultVisible));
            }
        }
        /// <summary>
        /// The setter stores only the wish to show the button. The getter also requires the
        /// Dashboard.NewVariable right, so setting true still reads false for a user without that
        /// right.
        /// </summary>
        private bool newVariableButtonVisible;
        public bool NewVariableButtonVisible
        {
            get
            {
                return this.newVariableButtonVisible
                    && UserRights.HasRight("Dashboard.NewVariable");
            }
            set
            {
                this.newVariableButtonVisible=value;
                this.OnPropertyChanged(nameof(this.NewVariableButtonVisible));
            }
        }
        /// <summary>
        /// Same pattern as NewVariableButtonVisible, gated by the Dashboard.NewTile right.
        /// </summary>
        private bool _NewTileButtonVisible;
        public bool NewTileButtonVisible
        {
            get
            {
                return this._NewTileButtonVisible
                    && UserRights.HasRight("Dashboard.NewTile");
            }
            set
            {
                this._NewTileButtonVisible=value;
                this.OnPropertyChanged(nameof(this.NewTileButtonVisible));
            }
        }
        /// <summary>
        /// Same pattern, gated by the Dashboard.NewDashboard right, which SaveButtonVisible also
        /// uses for an empty menu.
        /// </summary>
        private bool newDashboardButtonVisible;
        public bool NewDashboardButtonVisible
        {
            get
            {
                return this.newDashboardButtonVisible
                    && UserRights.HasRight("Dashboard.NewDashboard");
            }
            set
            {
                this.newDashboardButtonVisible=value;
                this.OnPropertyChanged(nameof(this.NewDashboardButtonVisible));
            }
        }
        /// <summary>
        /// Same pattern, gated by the Dashboard.CreateReport right, which SaveButtonVisible also
        /// checks for both report editor types.
        /// </summary>
        private bool _CreateReportVisible;
        public bool CreateReportVisible
        {
            get
            {
                return this._CreateReportVisible
                    && UserRights.HasRight("Dashboard.CreateReport");
            }
            set
            {
                this._CreateReportVisible=value;
                this.OnPropertyChanged(nameof(this.CreateReportVisible));
            }
        }
        /// <summary>
        /// A stored false always hides the button. Otherwise the result depends on MenuContent's
        /// type and a matching right.
        /// </summary>
        private bool saveButtonVisible;
        public bool SaveButtonVisible
        {
            get
            {
                if( this.saveButtonVisible == false )
                {
                    return false;
                }

                // An empty menu counts as the new-dashboard case. Example: after Reset, with
                // MenuContent null and the NewDashboard right held, this returns true.
                if( this.MenuContent == null
                   && UserRights.HasRight("Dashboard.NewDashboard"))
                {
                    return true;
                }

                if( this.MenuContent is NewDashboardSettingsBar 
                   && UserRights.HasRight("Dashboard.NewDashboard"))
                {
                    return true;
                }

                if( this.MenuContent is ReportSettingsViewModel
                   && UserRights.HasRight("Dashboard.CreateReport"))
                {
                    return true;
                }

                if( this.MenuContent is NewTileSettingsBarViewModel
                   && UserRights.HasRight("Dashboard.NewTile"))
                {
                    return true;
                }

                if( this.MenuContent is ReportSettingsControl
                   && UserRights.HasRight("Dashboard.CreateReport"))
                {
                    return true;
                }

                // Unlike the cases above, this returns the right's result directly. Example: a
                // NewVariableSettingsBar for a user without Dashboard.NewVariable gives false
                // without checking the types below.
                if( this.MenuContent is NewVariableSettingsBar)
                {
                    return UserRights.HasRight("Dashboard.NewVariable");
                }

                // Any MenuContent type not listed above, or a listed type without its right, hides
                // the button.
                return false;
            }
            set
            {
                this.saveButtonVisible=value;
                this.OnPropertyChanged(nameof(this.SaveButtonVisible));
            }
        }
        private TileLayoutControlViewModel actualTileLayoutViewModel;
        public TileLayoutControlViewModel ActualTileLayoutViewModel
        {
            get
            {
                return this.actualTileLayoutViewModel;
            }
            set
            {
                // The old value is kept before it is overwritten, so its TileEdit handler can
                // still be removed. Assigning the same instance again removes and re-adds the
                // handler, which leaves exactly one.
                TileLayoutControlViewModel oldValue = this.actualTileLayoutViewModel;
                this.actualTileLayoutViewModel=value;
                this.OnPropertyChanged(nameof(this.ActualTileLayoutViewModel));
                this.AttachTileEditHandlers(oldValue, value);
            }
        }
        /// <summary>
        /// Typed as object because it may hold either controls or view models. SaveButtonVisible
        /// tells them apart with type checks.
        /// </summary>
        private object menuContent;
        public object MenuContent
        {
            get
            {
                return this.menuContent;
            }
            set
            {
                this.menuContent=value;
                this.OnPropertyChanged(nameof(this.MenuContent));
                // SaveButtonVisible is computed from MenuContent, so bindings have to be told to
                // read it again here.
                this.OnPropertyChanged(nameof(this.SaveButtonVisible));
            }
        }
        private IServerConnector connector;
        public IServerConnector Connector
        {
            get
            {
                return this.connector;
            }
            set
            {
                this.connector=value;
                this.OnPropertyChanged(nameof(this.Connector));
            }
        }
        /// <summary>
        /// This flag and the two after it are plain stored values with no rights check.
        /// </summary>
        private bool dynamicMenuContentVisible ;
        public bool DynamicMenuContentVisible
        {
            get
            {
                return this.dynamicMenuContentVisible;
            }
            set
            {
                this.dynamicMenuContentVisible=value;
                this.OnPropertyChanged(nameof(this.DynamicMenuContentVisible));
            }
        }
        private bool backToMainMenuButtonVisible;
        public bool BackToMainMenuButtonVisible
        {
            get
            {
                return this.backToMainMenuButtonVisible;
            }
            set
            {
                this.backToMainMenuButtonVisible=value;
                this.OnPropertyChanged(nameof(this.BackToMainMenuButtonVisible));
            }
        }
        private bool defaultMenuVisible ;
        public bool DefaultMenuVisible
        {
            get
            {
                return this.defaultMenuVisible;
            }
            set
            {
                this.defaultMenuVisible=value;
                this.OnPropertyChanged(nameof(this.DefaultMenuVisible));
            }    
        }
        /// <summary>
        /// The two refresh commands are assignable from outside. Their setters raise change
        /// notifications, so a view bound before a command is assigned still receives it.
        /// </summary>
        private RelayCommand refreshReportsSettingNamesCommand;
        public RelayCommand RefreshReportsSettingNamesCommand
        {
            get
            {
                return this.refreshReportsSettingNamesCommand;
            }
            set
            {
                this.refreshReportsSettingNamesCommand=value;
                this.OnPropertyChanged(nameof(this.RefreshReportsSettingNamesCommand));
            }
        }
        private RelayCommand refreshVariablesSettingNamesCommand;
        public RelayCommand RefreshVariablesSettingNamesCommand
        {
            get
            {
                return this.refreshVariablesSettingNamesCommand;
            }
            set
            {
                this.refreshVariablesSettingNamesCommand=value;
                this.OnPropertyChanged(nameof(this.RefreshVariablesSettingNamesCommand));
            }
        }

        private RelayCommand additionalCommand;
        private RelayCommand deleteVariableCommand;
        private RelayCommand deleteTileCommand;
        private RelayCommand deleteDashboardCommand;
        private RelayCommand backToMainMenuCommand;
        private RelayCommand openVariableSettingsCommand;
        private RelayCommand createReport;
        private RelayCommand openDashboardSettingsCommand;
        private RelayCommand openDashboardEditor;
        private RelayCommand createVariableCommand;
        private RelayCommand createTileCommand;
        private RelayCommand createDashboardCommand;
        private RelayCommand backToMainMenu;
        private RelayCommand addTileToLayout;
        private RelayCommand changeLayout;
        private RelayCommand addVariableToLayout;
        private RelayCommand closeCommand;

        /// <summary>
        /// Back to the starting state of the constructor, with no editor open in the menu: used
        /// when the settings panel is closed or editing starts afresh.
        /// </summary>
        public void Reset()
        {
            // Clearing MenuContent first means the later SaveButtonVisible=true is judged by the
            // empty-menu rule, which depends on the NewDashboard right.
            this.MenuContent=null;
            this.SaveDesignAsDefaultVisible=false;
            this.NewVariableButtonVisible=true;
            this.NewTileButtonVisible=true;
            this.NewDashboardButtonVisible=true;
            this.CreateReportVisible=true;
            this.SaveButtonVisible=true;
            this.DynamicMenuContentVisible=true;
            this.BackToMainMenuButtonVisible=false;
            this.DefaultMenuVisible=true;
        }

        // Moved here from the other piece .EditorActions: the ActualTileLayoutViewModel setter calls AttachTileEditHandlers.
        /// <summary>
        /// Unsubscribe from the old layout before subscribing the new one so a replaced view model
        /// no longer routes double-clicks here and the new one never gets a second OnTileEdit
        /// handler.
        /// </summary>
        void AttachTileEditHandlers(TileLayoutControlViewModel? oldViewModel, TileLayoutControlViewModel? newViewModel)
        {
            // Removing works with a newly created delegate because delegates compare equal when
            // they have the same target and method.
            if (oldViewModel is not null)
                oldViewModel.TileEdit -= new RoutedEventHandler(OnTileEdit);
            if (newViewModel is not null)
                newViewModel.TileEdit += new RoutedEventHandler(OnTileEdit);
        }

        /// <summary>
        /// Bound to TileEdit; the catch keeps a null OriginalSource from escaping the async
        /// void handler.
        /// </summary>
        async void OnTileEdit(object sender, RoutedEventArgs e)
        {
            try
            {
                // Writes the full type name of the event's original source to the debug output.
                // With no await in the method body, it runs synchronously.
                System.Diagnostics.Debug.WriteLine(e.OriginalSource.GetType().FullName);
            }
            catch (Exception ex)
            {
                // The message box is shown with a null first argument, together with the exception
                // and the handler's name.
                VelrinexMessageBox.Show(null, ex.Message, ex, nameof(OnTileEdit));
            }
        }

        // Moved here from the other piece .Commands: the settings bar page (DashboardSettingsBar) calls them. The desktop raises
        // BackgroundPictureChanged in RefreshBackgroundPictures, BackgroundChangeIntervalChanged in RaisePendingAction and
        // TabWidthChanged in RaiseDismissed.
        public void RefreshBackgroundPicture()
        {
            // The as-cast yields null for a null parent or for a parent of another type, so the
            // method returns without effect.
            VelrinexDesktop desktop = ParentObject as VelrinexDesktop;
            if (desktop == null)
                return;
            desktop.RefreshBackgroundPictures();
        }

        public void RefreshChangeInterval()
        {
            // Same guard as RefreshBackgroundPicture, so the call is a no-op outside a
            // VelrinexDesktop.
            VelrinexDesktop desktop = ParentObject as VelrinexDesktop;
            if (desktop == null)
                return;
            desktop.RaisePendingAction();
        }

        public void RefreshTabWidth()
        {
            // Same guard as the two methods above, so outside a VelrinexDesktop nothing is raised.
            VelrinexDesktop desktop = ParentObject as VelrinexDesktop;
            if (desktop == null)
                return;
            desktop.RaiseDismissed();
        }
    }
}
