using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
using Velrinex.Client.Common.DataLayer;
using Velrinex.Client.Common.DesktopExtensions.BusinessLogicLayer;
using Velrinex.Client.Common.DesktopExtensions;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Common.ServerConnector;
using Velrinex.Client.Common.Utils;
using Velrinex.Client.Windows.ControlsV2;
using Velrinex.Client.Windows.Helpers;

namespace Velrinex.Client.Windows.Controls
{
	public partial class VelrinexDetailViewEx : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, IDisposable, IDesktopUserControlWithSettings,
        ILuaExtensionContainer, ILuaExtensionContainerCore
    {
        /// <summary>
        /// Raised with the designer's current selection after it changes.
        /// </summary>
        public delegate void DetailViewSelectionChanged(object sender, CSelectedControls selectedElements);

        /// <summary>
        /// Values are the translation modes of the Win32 MapVirtualKey function, so they must keep
        /// these exact numbers.
        /// </summary>
        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0,
            MAPVK_VSC_TO_VK = 1,
            MAPVK_VK_TO_CHAR = 2,
            MAPVK_VSC_TO_VK_EX = 3,
        }

        private delegate void ActionHandler();

        /// <summary>
        /// Lazily yields the panel's direct children that are VelrinexButton or
        /// SpinningWheelButton, in panel order; anything else is skipped and nested children are
        /// never searched.
        /// </summary>
        private IEnumerable<UserControl> FindVelrinexButtons()
        {
            foreach (var o in StackPanelButtons.Children)
            {
                UserControl b = o as VelrinexButton;
                if (b != null)
                    yield return b;
                else
                {
                    // Tried only after the VelrinexButton cast fails, so a child is yielded at
                    // most once.
                    b = o as SpinningWheelButton;
                    if (b != null)
                        yield return b;
                }
            }
        }
    }
}
