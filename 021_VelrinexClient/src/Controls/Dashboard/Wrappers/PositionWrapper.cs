using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    /// <summary>
    /// Wraps the place of a tile's content inside the tile.
    /// </summary>
    public class PositionWrapper : EnumerableWrapper<TilePosition>
    {
        public PositionWrapper()
        {
            this.Type = TilePosition.Center;
        }

        public static PositionWrapper Center => TilePosition.Center;

        public override string ToString()
        {
            return this.Type.ToString();
        }

        public static implicit operator PositionWrapper(TilePosition type)
        {
            return new PositionWrapper()
            {
                Type = type
            };
        }
    }
}
