namespace Velrinex.Client.Windows.Controls
{
    using Microsoft.Win32;

    using Velrinex.Client.Common.Parsing;
    using System;
    using System.Net.Mail;
    using System.Windows;
    using System.Windows.Controls;

    using Velrinex.Client.Common.Logging;
    using Velrinex.Client.Common.Utils;
    using Velrinex.Client.Windows.Basics.Helpers;
    using Velrinex.Client.Windows.Controls.DefaultControls;
    using Velrinex.Client.Windows.Controls.Helpers;
    using Velrinex.Database;
    using Velrinex.Forms;
    using Velrinex.Client.Windows.DataLayer;

    using Velrinex.Client.Common.PluginAttribute;



    /// <summary>
    /// Interaction logic for VelrinexControlField.xaml
    /// </summary>
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
    {
    }
}
