/*
 * A changed string value guid triggers a parameterised wildcard search; initialization clears the
 * value, searches with no parameter, then clears selection and filter mode.
 */
using Velrinex.Database;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// Interaction logic for VelrinexSelectionbox.xaml
    /// </summary>
    public partial class VelrinexSelectionbox : UserControl, IDisposable
    {
        private async void ChangeValueGuid(DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue is string)
            {
                // Skipping a guid equal to ValueGuid avoids repeating a search; non-string values,
                // including null, trigger nothing.
                if (args.NewValue.ToString() != this.ValueGuid)
                {
                    await this.WildcardFilterSearchWithParameters(args.NewValue.ToString(), true);
                }
            }
        }


        private async Task Initialize()
        {
            this.Value = null;
            await this.WildcardFilterSearchWithParameters(null, false);
            this.SelectedItem = null;
            this.SetFilterMode(false);
        }

    }
}
