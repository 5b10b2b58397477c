using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using Velrinex.Client.Common.PluginAttribute;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Windows.Controls.DefaultControls;
using Velrinex.Forms;
using Velrinex.Types;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexControlField.xaml
    /// </summary>
    public partial class VelrinexControlField : UserControl, IFormDesignerControl, IFormDesignerControlWithFont, IDisposable, ITransversableElement, IFocusableElement
    {
    }
}
