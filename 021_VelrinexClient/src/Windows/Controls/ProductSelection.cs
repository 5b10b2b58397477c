using System.Collections.Generic;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// The products chosen for label printing, shared between the list they are chosen in and the
    /// print panel (VelrinexPrintProductLabel.Start), which takes them over and clears the selection.
    /// </summary>
    public static class ProductSelection
    {
        public static List<string> SelectedGuids { get; } = new List<string>();

        public static void Clear()
        {
            SelectedGuids.Clear();
        }
    }
}
