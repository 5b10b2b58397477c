namespace Velrinex.Client.Windows.Controls
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using Client.Common.DesktopExtensions.BusinessLogicLayer.Interfaces;
    using Client.Common.ServerConnector;
    using Client.Windows.Controls.Classes;
    using Client.Windows.Controls.DefaultControls;

    public partial class VelrinexGrid : UserControl, IDatabaseObjectContainer, IDatabaseObjectContainerBase, Forms.IDesktop, IDisposable, IDesktopUserControlWithSettings, ILuaExtensionContainer, ILuaExtensionContainerCore, ITransversableElement, IFocusableElement, IReportUIGrid
    {
    }
}
