/*
 * Keeps desktop UI state for visibility bindings: the kind of the active element, whether that
 * element is a database object container, and a three-level chain of menu selection flags.
 * SetActiveUiElement classifies an element by its runtime type and updates the first two
 * properties. The menu flags form a hierarchy: clearing an outer flag clears the inner ones, and
 * an inner flag may only turn true while its outer flags are true. Every setter notifies only on
 * an actual change.
 */
using DevExpress.Xpf.Editors;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Windows.Controls.Helpers;
using Velrinex.Client.Windows.Controls.LuaContainer;
using Velrinex.Client.Windows.Controls.VelrinexCalendarV2;
using Velrinex.Client.Windows.Controls.PivotGrid;
using System.Windows;

namespace Velrinex.Client.Windows.Controls.Desktop.Helpers
{
    public class GeneralVisibilityHelper : PropertyChangedBase
    {
        
        private ActiveUiElementType activeUiType;
        /// <summary>
        /// Set by SetActiveUiElement; bindings read it together with IsDatabaseObjectContainer to
        /// pick which controls to show.
        /// </summary>
        public ActiveUiElementType ActiveUiType
        {
            get { return activeUiType; }
            set
            {
                if (this.activeUiType == value)
                    return;

                this.activeUiType = value;

                OnPropertyChanged();
            }
        }

        private bool isDatabaseObjectContainer;
        public bool IsDatabaseObjectContainer
        {
            get { return isDatabaseObjectContainer; }
            set
            {
                if (isDatabaseObjectContainer == value)
                    return;

                isDatabaseObjectContainer = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Outermost of the three menu flags; the two inner flags depend on it.
        /// </summary>
        private bool isMenuHaveSelectedItem;
        public bool IsMenuHaveSelectedItem
        {
            get { return isMenuHaveSelectedItem; }
            set
            {
                if (isMenuHaveSelectedItem == value)
                    return;

                isMenuHaveSelectedItem = value;

                // Clearing this cascades: IsMenuSelectedObjectItem is reset, and that resets
                // IsMenuSelectedObjectDetailView, so the inner notifications are raised before
                // this property's own.
                if (!value)
                    IsMenuSelectedObjectItem = false;

                OnPropertyChanged();
            }
        }


        private bool isMenuSelectedObjectItem;
        public bool IsMenuSelectedObjectItem
        {
            get { return isMenuSelectedObjectItem; }
            set
            {
                if (isMenuSelectedObjectItem == value)
                    return;

                // Setting true is ignored while nothing is selected, so setting this before
                // IsMenuHaveSelectedItem silently does nothing; set the outer flag first.
                if (value && !IsMenuHaveSelectedItem)
                    return;

                isMenuSelectedObjectItem = value;

                // Clearing the middle flag also drops the detail-view flag, keeping the rule that
                // an inner flag is never true while an outer one is false.
                if (!value)
                    IsMenuSelectedObjectDetailView = false;

                OnPropertyChanged();
            }
        }

        private bool isMenuSelectedObjectDetailView;
        public bool IsMenuSelectedObjectDetailView
        {
            get { return isMenuSelectedObjectDetailView; }
            set
            {
                if (isMenuSelectedObjectDetailView == value)
                    return;

                // Setting true is ignored unless both outer flags are already true, so the three
                // flags must be set from the outside in.
                if (value && (!IsMenuSelectedObjectItem || !IsMenuHaveSelectedItem))
                    return;

                isMenuSelectedObjectDetailView = value;
                OnPropertyChanged();
            }
        }





        /// <summary>
        /// Updates both the container flag and the element kind from a single element; passing null
        /// resets the state to no active element.
        /// </summary>
        public void SetActiveUiElement(UIElement element)
        {
            // This runs before the type checks and works for null too, since a null element is not
            // an instance of any interface and so gives false.
            IsDatabaseObjectContainer = element is IDatabaseObjectContainer;

            // The checks run in order and the first matching type wins, so an element that is an
            // instance of several listed types gets the earlier kind. Null maps to None, while a
            // non-null element of no listed type maps to Unknown, which keeps the two cases apart.
            if (element == null)
                ActiveUiType = ActiveUiElementType.None;
            else if (element is VelrinexGrid)
                ActiveUiType = ActiveUiElementType.Grid;
            else if (element is VelrinexDetailViewEx)
                ActiveUiType = ActiveUiElementType.DetailViewEx;
            else if (element is Velrinex.Client.Windows.Controls.VelrinexCalendarV2.CalendarV2)
                ActiveUiType = ActiveUiElementType.CalendarV2;
            else if (element is VelrinexEMail)
                ActiveUiType = ActiveUiElementType.Email;
            else if (element is VelrinexLLViewer)
                ActiveUiType = ActiveUiElementType.LlViewer;
            else if (element is VelrinexXPSViewer)
                ActiveUiType = ActiveUiElementType.XpsViewer;
            else if (element is DesktopMenu)
                ActiveUiType = ActiveUiElementType.DesktopMenu;

            else if (element is VelrinexDashboard)
                ActiveUiType = ActiveUiElementType.Dashboard;

            else if (element is Velrinex.Client.Windows.Controls.LuaContainer.LuaContainer)
                ActiveUiType = ActiveUiElementType.LuaContainer;
            else if (element is Velrinex.Client.Windows.Controls.PivotGrid.PivotGrid)
                ActiveUiType = ActiveUiElementType.PivotGrid;

            else
                ActiveUiType = ActiveUiElementType.Unknown;
        }
    }
}
