using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Microsoft.Win32;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.ServerConnector.Helpers;
using static Velrinex.Client.Common.Utils.Utils;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2.BreadCrumb.ViewModel;
using Velrinex.Client.Windows.DataLayer;
using Velrinex.Client.Windows.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings
    {
        private void ApplyItemSettings(UIElement cur)
        {
            string name = string.Empty;
            DependencyObject parent = null;

            IControl c = cur as IControl;
            if (c != null)
            {
                name = c.Control.Name;
                parent = c.Control.Parent;
            }
            else if (cur is UserControl uc)
            {
                name = uc.Name;
                parent = uc.Parent;
            }
            else if (cur is IDetailViewDetailControl)
            {
                var detailControl = cur as Control;

                if (detailControl != null)
                {
                    name = detailControl.Name;
                }

                var fe = cur as Control;

                if (fe != null)
                {
                    parent = fe.Parent;
                }
            }
            else if (cur is Button button)
            {
                name = button.Name;
                parent = button.Parent;
            }

            if (cur is LayoutGroup group)
            {
                for (int rowIndex = group.Children.Count - 1; rowIndex >= 0; rowIndex--)
                {
                    UIElement existingElement = group.Children[rowIndex];

                    if (existingElement is FrameworkElement element)
                    {
                        ApplyItemSettings(element);
                    }
                }
            }

            if (parent is LayoutControl lc)
            {
                if (name != string.Empty)
                {
                    UnregisterName(name);
                }

                lc.Children.Remove(cur);
                return;
            }

            if (parent is LayoutGroup lg)
            {
                if (name != string.Empty && layoutControl.FindName(name) != null)
                {
                    UnregisterName(name);
                }

                lg.Children.Remove(cur);
                return;
            }

            if (name != string.Empty)
            {
                UnregisterName(name);
            }
        }

        private async Task RunAsync()
        {
            await Task.Run(() =>
            {
                BackendHelper.BackendQuery("select * from Management.Plugins where Plugin like '%Client_ExtensionLuaExtension%'", 50).Tables[0]?.AsEnumerable().ForEachParallel(row =>
                 {
                     var assembly = Assembly.Load(((byte[])row["DLL"]).DecompressToArray());

                     var tmp = assembly.GetTypes().Where(t => t.BaseType == typeof(DetailViewLuaExtension)).ToList();

                     if (tmp.Count == 0)
                     {
                         return;
                     }

                     var obj = Activator.CreateInstance(tmp[0], this);

                     LuaExtensions.Add((DetailViewLuaExtension)obj);
                 });
            }
            );
        }

        private void ShowInfo()
        {
            File.PrintFile("Textdatei", GetTextEntryAsText(false, false));
        }

        #region Navigation

        private async void VelrinexDetailView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            await HandleKeyAsync(true, e, null);
        }

        private async Task HandleKeyAsync(bool next, KeyEventArgs e, VelrinexControlField field)
        {
            String mode;

            if (next == true)
            {
                mode = "Next";
            }
            else
            {
                mode = "Prev";
            }

            if (field == null)
            {
                if (e.Key == Key.Add || e.Key == Key.OemPlus)
                {
                    if (ViewIsInEdit == false)
                    {
                        ToggleEditMode();
                    }

                    await PreviousOrNextDataset(mode);
                    e.Handled = true;
                }

                if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    if (ViewIsInEdit == true)
                    {
                        ToggleEditMode();
                    }

                    await PreviousOrNextDataset(mode);
                    e.Handled = true;
                }
            }
        }

        #endregion

        #region Breadcrumb
        #endregion
    }
}
