/*
 * Carries the same NextControl and PreviousControl links as IFocusableElement but has neither
 * TabStop nor Focus.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    public interface ITransversableElement
    {
        IFocusableElement NextControl { get; set; }
        IFocusableElement PreviousControl { get; set; }
    }
}
