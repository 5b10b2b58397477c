/*
 * Prepares a generated detail view by first checking each field's control for focusability and for
 * the current user's authority, then loading child data. Each field control and its logical
 * children then get a data-context style keyed by the field's column name. After that the
 * read-only flag, optional attached objects and watermarks are set. Security failures clear the
 * data table and propagate, while other errors are only logged.
 */
#nullable enable

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using static Velrinex.Client.Common.ServerConnector.Events;
using Velrinex.Client.Common.Utils.Interfaces;
using Velrinex.Client.Windows.Controls.Desktop.Helpers;

namespace Velrinex.Client.Windows.Controls
{
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        /// <summary>
        ///     Setup programmatically generated DetailView
        /// </summary>
        private async Task SetupMyDetailControl(Control? showNotThisControl = null, bool bWithChildDatabaseObjects = false, bool showAttachedObjects = false)
        {
            try
            {
                // Both checks run for every field before any data is loaded.
                this.detailViewFields.ToList().ForEach(field =>
                {
                    DetailViewHelpers.CheckControlFieldsForFocusableControls(field);
                    DetailViewHelpers.CheckUserFieldAuthority(field,
                        User.LoggedInManager.CurrentUser.AllowedObjects);
                });

                // ConfigureAwait(true) resumes on the captured context, so the control styling and
                // property changes below run on the thread that started the method.
                await ConnectorDataTable.PopulateChildDataAsync(true, bWithChildDatabaseObjects).ConfigureAwait(true);

                // The excluded control is matched by reference here and among the logical
                // children below, so only that one control is skipped.
                foreach (var controlField in this.detailViewFields.Where(fld => fld.Control != showNotThisControl))
                {
                    // Controls marked IUniqueControl keep their own styles, and the same rule is
                    // applied to each child below.
                    if (!(controlField.Control is IUniqueControl))
                    {
                        controlField.Control?.SetOverridenStyles(DependencyPropertyHelpers.ControlDataContextProperty,
                            controlField.ColumnName);
                    }

                    foreach (var control in LogicalTreeHelper.GetChildren(controlField.Control).
                        OfType<UIElement>().Where(ch => !ReferenceEquals(ch, showNotThisControl)))
                    {
                        if (control is IUniqueControl)
                            continue;

                        control.SetOverridenStyles(DependencyPropertyHelpers.ControlDataContextProperty,
                            controlField.ColumnName);
                    }
                }

                // This is set only after styling finishes, so an earlier non-security failure
                // leaves the flag unchanged.
                this.DetailViewHasOnlyReadOnlyRights =
                    DependencyPropertyHelpers.ReadOnlyControlAuthorityLevel.HasAuthority(
                        User.LoggedInManager.CurrentUser.AllowedObjects);

                if (showAttachedObjects)
                    await this.SetupAttachedObject(bWithChildDatabaseObjects);

                this.SetupWatermarks(this.datacontrols);
            }
            catch (VelrinexSecurityException mse)
            {
                ClientLogExtensions.LogException(mse);
                // The table is dropped before rethrowing, so a caller that catches the security
                // failure finds no loaded data, and throw keeps the original stack trace.
                this.ConnectorDataTable = null;

                throw;
            }
            catch (Exception exce)
            {
                // Any other failure is logged and swallowed, so the returned task completes
                // normally and the remaining steps in the try block are skipped.
                this.LogException(exce);
            }
        }
    }
}
