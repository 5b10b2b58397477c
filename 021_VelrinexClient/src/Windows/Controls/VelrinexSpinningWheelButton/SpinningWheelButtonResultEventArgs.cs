/*
 * Event data holding one untyped Result through a plain field-backed property.
 */
namespace Velrinex.Client.Windows.Controls.VelrinexSpinningWheelButton
{
    public class SpinningWheelButtonResultEventArgs
    {
        private object _result;
        public object Result { get { return this._result; } set { this._result = value; } }
    }

    
}
