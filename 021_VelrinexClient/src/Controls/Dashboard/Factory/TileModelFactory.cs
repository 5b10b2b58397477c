/*
 * Builds a new tile model for a given TileType and passes the optional previous tile, which
 * defaults to null, to the chosen model's constructor. Any value the switch does not list ends in
 * an ArgumentException, so each new TileType member needs a case here.
 */
using System;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;

namespace Velrinex.Client.Controls.Dashboard.Factory;

/// <summary>
/// Factory to create a model depending on its type
/// </summary>
public abstract class TileModelFactory
{
    #region Factory Methods

    /// <summary>
    /// Creates a new tile model based on a tile type.
    /// </summary>
    /// <param name="tileType">Tile Type</param>
    /// <returns>Tile Model</returns>
    public static TileModel CreateTileModel(TileType tileType, TileModel oldTile = null)
    {
        switch (tileType)
        {
            case TileType.ActionButton:
                return new ActionButtonModel(oldTile);
            case TileType.BarChart:
                return new BarChartModel(oldTile);
            case TileType.ContactPerson:
                return new ContactPersonModel(oldTile);
            case TileType.Dashboard:
                return new DashboardTileModel(oldTile);
            case TileType.FunnelChart:
                return new FunnelChartModel(oldTile);
            case TileType.KPI:
                return new KpiModel(oldTile);
            case TileType.List:
                return new ListModel(oldTile);
            // ObjectInfo and ObjectLinkList fall through to the same case, so both types get an
            // ObjectInfoModel.
            case TileType.ObjectInfo:
            case TileType.ObjectLinkList:
                return new ObjectInfoModel(oldTile);
            case TileType.PieChart:
                return new PieChartModel(oldTile);
        }

        // This is reached for any unlisted member and for integers cast to TileType that name no
        // member.
        throw new ArgumentException("Unknown TileType cannot be created.");
    }

    #endregion Factory Methods
}
