/*
 * Focusable element with a TabStop flag, linked to its neighbours through NextControl and
 * PreviousControl to form a chain.
 */
using System.Windows;
using System.Windows.Controls;

namespace Velrinex.Client.Windows.Controls.DefaultControls
{
    public interface IFocusableElement
    {
        bool TabStop { get; set; }

        IFocusableElement NextControl { get; set; }
        IFocusableElement PreviousControl { get; set; }

        void Focus();
    }
}
