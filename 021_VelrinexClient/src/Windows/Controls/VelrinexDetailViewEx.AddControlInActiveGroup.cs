/*
 * Places new elements into the detail view's layout and builds control names that are not yet
 * registered there. Adding finds a target group through the layout's first child and then has the
 * layout measured again. Both naming methods count up from 1 until the layout's FindName returns
 * null for the candidate name.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Common.Utils.Extensions;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Helpers;
using Velrinex.Database;
using Velrinex.Types;
using Newtonsoft.Json;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        #region methods

        public void AddControlInActiveLayoutGroup(UIElement element)
        {
            // An empty layout takes the element directly at its root; otherwise the element goes
            // into a group.
            if (layoutControl.Children.Count > 0)
            {
                FrameworkElement firstElement = (FrameworkElement)layoutControl.Children[0];
                LayoutGroup activeLayoutGroup = firstElement as LayoutGroup;
                // When the first child is a plain control rather than a group, its parent group is
                // used instead, if it has one.
                if (activeLayoutGroup == null && firstElement.Parent is LayoutGroup)
                {
                    activeLayoutGroup = firstElement.Parent as LayoutGroup;
                }

                // If neither the first child nor its parent is a LayoutGroup, the element is not
                // added, but Invalidate still runs.
                if (activeLayoutGroup != null)
                {
                    // A tabbed group takes the element into its selected tab; if that tab is not a
                    // LayoutGroup, nothing is added.
                    if (activeLayoutGroup.View == LayoutGroupView.Tabs && activeLayoutGroup.SelectedTabChild != null)
                    {
                        LayoutGroup selectedTab = activeLayoutGroup.SelectedTabChild as LayoutGroup;
                        selectedTab?.Children.Add(element);
                    }
                    else
                    {
                        activeLayoutGroup.Children.Add(element);
                    }
                }
            }
            else
            {
                layoutControl.Children.Add(element);
            }

            Invalidate();
        }

        /// <summary>
        /// The suffix starts at 1 even when no control uses the bare name. For field name "Price"
        /// with "Price1" already taken, the loop tries "Price2" and returns it if that name is
        /// free.
        /// </summary>
        public string GetNewFieldControlName(cField field)
        {
            string fieldControlName = null;
            int nr = 1;
            fieldControlName = field.Name.RemoveNotAllowedCharacters() + nr;
            bool exists = true;
            while (exists)
            {
                if (layoutControl.FindName(fieldControlName) == null)
                {
                    exists = false;
                }
                else
                {
                    nr++;
                    fieldControlName = field.Name.RemoveNotAllowedCharacters() + nr;
                }
            }

            return fieldControlName;
        }

        /// <summary>
        /// Same search as GetNewFieldControlName, but with a caller-given prefix that is used as
        /// is. For example, "Button" yields "Button1" when no control has that name.
        /// </summary>
        public string GetNewControlName(string prefix)
        {
            string fieldControlName = null;
            int nr = 1;
            fieldControlName = prefix + nr;
            bool exists = true;
            while (exists)
            {
                if (layoutControl.FindName(fieldControlName) == null)
                {
                    exists = false;
                }
                else
                {
                    nr++;
                    fieldControlName = prefix + nr;
                }
            }

            return fieldControlName;
        }

        /// <summary>
        /// The layout is measured again, so that an element just added shows.
        /// </summary>
        private void Invalidate()
        {
            layoutControl.InvalidateMeasure();
        }

        #endregion
    }
}
