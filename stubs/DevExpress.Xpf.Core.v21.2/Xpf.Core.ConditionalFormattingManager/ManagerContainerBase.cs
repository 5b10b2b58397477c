// Stand-in for the WPF control suite's container of the conditional formatting manager (see
// DevExpress.Xpf.Core.v21.2.csproj): a content control that shows what CreateContent gives once it
// is loaded.
using System.Windows.Controls;

namespace DevExpress.Xpf.Core.ConditionalFormattingManager
{
    public abstract class ManagerContainerBase : ContentControl
    {
        protected ManagerContainerBase()
        {
            Loaded += (sender, e) =>
            {
                if (Content == null)
                {
                    Content = CreateContent();
                }
            };
        }

        protected abstract object CreateContent();
    }
}
