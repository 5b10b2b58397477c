using Velrinex.Client.Windows.Controls;
using Velrinex.Client.Windows.ControlsV2.Common;
using Velrinex.Client.Windows.IO;
using Velrinex.Client.Windows.ServerInterface;
using Velrinex.Types;
using System.Collections.Generic;

namespace Velrinex.Client
{
    public class WindowButtonsUpdateParams
    {
        /// <summary>
        /// Nullable so a refresh can leave sign-in state untouched: null means unchanged, true or
        /// false gives the new state.
        /// </summary>
        public bool? LogonOrLogoff { get; set; }
        /// <summary>
        /// Null leaves admin-dependent buttons as they are.
        /// </summary>
        public bool? IsAdmin { get; set; }
        public bool ActiveElementChanged { get; set; }
        /// <summary>
        /// Null leaves the user-settings and change-client buttons as they are.
        /// </summary>
        public bool? EnableChangeClientButton { get; set; }
        /// <summary>
        /// Null leaves the server settings button as it is.
        /// </summary>
        public bool? EnableServerSettingsButton { get; set; }
        /// <summary>
        /// The settings button is updated only for a valid user.
        /// </summary>
        public bool IsValidUser { get; set; }
        public bool Refresh { get; set; }
        public bool ActualizeDxTileContainer { get; set; }
        public bool HasClosingButtons { get; set; }
        public bool HasMailFaxButtonAfterClosingButton { get; set; }
    }
    public class ActionMenuitem
    {
        public string Caption { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Receives the main desktop when the entry is chosen, so the entry holds no desktop
        /// reference of its own.
        /// </summary>
        public System.Action<VelrinexDesktop> Action { get; set; }
    }
    public class ShowGlobalActionMenuEvent
    {
        public IEnumerable<ActionMenuitem> MenuItems { get; set; }
    }
}
