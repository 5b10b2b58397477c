using System.Threading.Tasks;
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Database;

namespace Velrinex.Client.Common.ServerConnector
{
    /// <summary>
    /// Calls of the dashboard tiles (part 021) on the tile table DSISYS_Tiles, handed on to the
    /// connector's record methods.
    /// </summary>
    public static class TileServerConnectorExtensions
    {
        /// <summary>
        /// Inserts a new row into DSISYS_Tiles: the tile's name in TILENAME, the serialized tile
        /// in TILEDATA and the group it is stored under (the callers pass "GROUPDEFAULT") in
        /// TILEGROUP. Returns the new row's guid.
        /// </summary>
        public static Task<string> InsertTileAsync(this IServerConnector connector, string tileName, string tileGroup, string tileData)
        {
            var fields = new cFields();
            fields.Add("TILENAME", new cField("TILENAME", tileName));
            fields.Add("TILEGROUP", new cField("TILEGROUP", tileGroup));
            fields.Add("TILEDATA", new cField("TILEDATA", tileData));
            return connector.InsertRecord("DSISYS_Tiles", fields);
        }
    }
}
