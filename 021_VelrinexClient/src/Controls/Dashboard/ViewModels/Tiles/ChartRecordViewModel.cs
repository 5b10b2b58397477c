/*
 * Holds one chart data point, a text argument paired with a numeric value, both settable without
 * any checks.
 */
namespace Velrinex.Client.Controls.Dashboard.ViewModels.Tiles
{
    public class ChartRecordViewModel
    {
        private string _argMember;
        private double _valMember;

        public string ArgumentMember { get => _argMember; set => _argMember = value; }
        public double ValueMember { get => _valMember; set => _valMember = value; }

        /// <summary>
        /// Starts with a null argument and a zero value until the properties are set.
        /// </summary>
        public ChartRecordViewModel()
        {
        }
    }
}
