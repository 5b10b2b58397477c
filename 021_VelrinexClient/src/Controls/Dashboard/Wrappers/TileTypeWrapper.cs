/*
 * Wraps a tile type value so it can be offered as a choice and shown with a readable label. The
 * implicit conversion turns each enum value into a new wrapper, and the static list of choices is
 * built that way. ToString then maps the wrapped value to a fixed label. A wrapper made with the
 * parameterless constructor starts as a bar chart.
 */
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
    public class TileTypeWrapper : Common.Wrappers.EnumerableWrapper<Enumerables.TileType>
    {
        #region Constructors

        public TileTypeWrapper()
        {
            Type = Enumerables.TileType.BarChart;
        }
        #endregion

        #region Methods

        public static IEnumerable<TileTypeWrapper> GetAvailableTileBackgrounds()
        {
            // Each enum entry becomes a separate wrapper through the implicit operator below.
            // ObjectInfo is left out, so calling ToString on any item of this list returns a label
            // instead of throwing.
            return new List<TileTypeWrapper>()
            {
                Enumerables.TileType.ActionButton,
                Enumerables.TileType.BarChart,
                Enumerables.TileType.Dashboard,
                Enumerables.TileType.FunnelChart,
                Enumerables.TileType.KPI,
                Enumerables.TileType.List,
                Enumerables.TileType.ObjectLinkList,
                Enumerables.TileType.PieChart,
                Enumerables.TileType.PivotGrid,
                Enumerables.TileType.Report,
            };
        }
            
        public override string ToString()
        {
            var mood = Type;

            // ObjectInfo, and any value without its own case, throws ArgumentException, so a
            // wrapper holding such a value cannot be shown through ToString.
            switch (mood)
            {
                case Enumerables.TileType.Dashboard:
                    return "Dashboard";
                case Enumerables.TileType.KPI:
                    return "KPI";
                case Enumerables.TileType.List:
                    return "Liste";
                case Enumerables.TileType.PieChart:
                    return "Diagrammkreis";
                case Enumerables.TileType.BarChart:
                    return "Balkendiagramm";
                case Enumerables.TileType.FunnelChart:
                    return "Trichterdiagramm";
                case Enumerables.TileType.ObjectLinkList:
                    return "Verlinkungsliste";
                case Enumerables.TileType.Report:
                    return "Bericht";
                case Enumerables.TileType.PivotGrid:
                    return "Pivot-Datenansicht";
                case Enumerables.TileType.ObjectInfo:
                    throw new ArgumentException();
                case Enumerables.TileType.ActionButton:
                    return "Aktionsbutton";
                default:
                    throw new ArgumentException();
            }
        }
        #endregion

        #region Operators

        /// <summary>
        /// Lets plain enum values stand where a wrapper is expected, as in the list above; each
        /// conversion creates a new object.
        /// </summary>
        public static implicit operator TileTypeWrapper(Enumerables.TileType type)
        {
            return new TileTypeWrapper
            {
                Type = type
            };
        }
        #endregion
    }
}
