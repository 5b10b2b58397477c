// Stand-in for the WPF control suite (see DevExpress.Xpf.Core.v21.2.csproj): the layout serializer's
// hooks. The handlers are attached to the element (collection-item handlers) or routed through it
// (property events); the stand-in writes and reads no layout, so none of them is ever raised.
using System;
using System.Windows;

namespace DevExpress.Xpf.Core.Serialization
{
    public static class DXSerializer
    {
        public static readonly RoutedEvent DeserializePropertyEvent = EventManager.RegisterRoutedEvent("DeserializeProperty",
            RoutingStrategy.Direct, typeof(XtraPropertyInfoEventHandler), typeof(DXSerializer));

        public static readonly RoutedEvent AllowPropertyEvent = EventManager.RegisterRoutedEvent("AllowProperty",
            RoutingStrategy.Direct, typeof(AllowPropertyEventHandler), typeof(DXSerializer));

        private static readonly DependencyProperty ShouldSerializeCollectionItemHandlerProperty = DependencyProperty.RegisterAttached(
            "ShouldSerializeCollectionItemHandler", typeof(XtraShouldSerializeCollectionItemEventHandler), typeof(DXSerializer));

        private static readonly DependencyProperty CreateCollectionItemHandlerProperty = DependencyProperty.RegisterAttached(
            "CreateCollectionItemHandler", typeof(XtraCreateCollectionItemEventHandler), typeof(DXSerializer));

        public static void AddShouldSerializeCollectionItemHandler(DependencyObject d, XtraShouldSerializeCollectionItemEventHandler handler)
        {
            d?.SetValue(ShouldSerializeCollectionItemHandlerProperty,
                Delegate.Combine((Delegate)d.GetValue(ShouldSerializeCollectionItemHandlerProperty), handler));
        }

        public static void AddCreateCollectionItemHandler(DependencyObject d, XtraCreateCollectionItemEventHandler handler)
        {
            d?.SetValue(CreateCollectionItemHandlerProperty,
                Delegate.Combine((Delegate)d.GetValue(CreateCollectionItemHandlerProperty), handler));
        }
    }

    public delegate void XtraShouldSerializeCollectionItemEventHandler(object sender, XtraShouldSerailizeCollectionItemEventArgs e);

    public delegate void XtraCreateCollectionItemEventHandler(object sender, XtraCreateCollectionItemEventArgs e);

    public delegate void XtraPropertyInfoEventHandler(object sender, XtraPropertyInfoEventArgs e);

    public delegate void AllowPropertyEventHandler(object sender, AllowPropertyEventArgs e);

    /// <summary>One item of a collection about to be written.</summary>
    public class XtraShouldSerailizeCollectionItemEventArgs : EventArgs
    {
        public object Item { get; set; }
    }

    /// <summary>A collection item to be read: the handler may supply the instance to read into.</summary>
    public class XtraCreateCollectionItemEventArgs : EventArgs
    {
        public object Item { get; set; }
    }

    /// <summary>A property about to be read; Handled skips it.</summary>
    public class XtraPropertyInfoEventArgs : RoutedEventArgs
    {
        public DependencyProperty DependencyProperty { get; set; }
    }

    /// <summary>A property about to be written; Allow false leaves it out.</summary>
    public class AllowPropertyEventArgs : RoutedEventArgs
    {
        public DependencyProperty DependencyProperty { get; set; }

        public bool Allow { get; set; } = true;
    }
}
