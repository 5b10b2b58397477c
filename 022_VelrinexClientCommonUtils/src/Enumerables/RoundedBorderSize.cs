/*
 * Names three border rounding levels; None is 0, so default(RoundedBorderSize) is None.
 */
namespace Velrinex.Client.Common.Utils.Enumerables
{
    public enum RoundedBorderSize
    {
        None = 0,
        Normal = 3,
        High = 5
    }
}
