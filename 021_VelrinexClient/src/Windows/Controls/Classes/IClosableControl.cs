/*
 * Single-method contract for controls that can be closed through Close.
 */
namespace Velrinex.Client.Windows.Controls.Classes
{
    public interface IClosableControl
    {
        void Close();
    }
}
