// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): maps the suite's XAML
// namespaces that the product's XAML uses to the CLR namespaces of this project.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.Settings")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm.UI")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm.UI.Interactivity")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/windowsui/navigation", "DevExpress.Xpf.WindowsUI.Navigation")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/scheduler", "DevExpress.Xpf.Scheduler")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/richedit", "DevExpress.Xpf.RichEdit")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/office", "DevExpress.Xpf.Office.UI")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/propertygrid", "DevExpress.Xpf.PropertyGrid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/pivotgrid", "DevExpress.Xpf.PivotGrid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/pdf", "DevExpress.Xpf.PdfViewer")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/map", "DevExpress.Xpf.Map")]
