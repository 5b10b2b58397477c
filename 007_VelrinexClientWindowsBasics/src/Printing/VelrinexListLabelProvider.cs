using System.Threading.Tasks;

namespace Velrinex.Client.Windows.Basics.Printing
{
    /// <summary>
    /// Hands out the report engine made last (VelrinexListLabel.Instance).
    /// </summary>
    public static class VelrinexListLabelProvider
    {
        public static Task<VelrinexListLabel> GetVelrinexListLabel()
        {
            return Task.FromResult(VelrinexListLabel.Instance);
        }
    }
}
