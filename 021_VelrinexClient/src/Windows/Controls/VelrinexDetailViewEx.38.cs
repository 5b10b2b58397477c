using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.DataLayer.Json;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Database;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaktionslogik für VelrinexDetailViewEx.xaml
    /// </summary>
    public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer
    {
        #region Methods

        /// <summary>
        /// Builds one field control for a child record. Extensions get the first chance to supply
        /// it; otherwise the view creates its own. The field element is dereferenced
        /// unconditionally, so a null argument fails here.
        /// </summary>
        private async Task buildDataObjectAsync(cChildDatabaseObject cdo, IJsonElement? elementField = null)
        {
            EventCreateDetailControl eventArgs = new EventCreateDetailControl(Connector, ExtensionManager.Session, cdo);
            // The event must finish before Handled and Control are read below.
            await ExtensionManager.Connector.RaiseEventAsync(this, eventArgs, "CreateDetailControl");

            bool isEnabled = false;
            // Loops over every child, so if Enabled appears more than once, the last match wins.
            // If it is absent, the control stays disabled.
            foreach (IJsonElement child in elementField.Elements)
            {
                if (child.Name == ResolveKey("Enabled"))
                {
                    // Only the text "true", in any casing, enables the control.
                    isEnabled = string.Equals(child.ToString(), "true", StringComparison.OrdinalIgnoreCase);
                }
            }

            if (eventArgs.Handled)
            {
                eventArgs.CreatedControl.Name = elementField.Elements[ResolveKey("Name")].ToString();
                eventArgs.CreatedControl.MaxHeight = 2000d;
                eventArgs.CreatedControl.Visibility = Visibility.Visible;
                eventArgs.CreatedControl.IsEnabled = isEnabled;
                // Clears the owner on the event arguments once the control has been taken for this
                // view.
                eventArgs.Owner = null;
                Control created = eventArgs.CreatedControl;
                AddControl(created.Name, created);
            }
            else
            {
                Control content = CreateControl(elementField.Elements[ResolveKey("Name")].ToString(), cdo);
                content.IsEnabled = isEnabled;
                AddControl(content.Name, content);
            }
        }

        #endregion
    }
}
