/*
 * Builds the concrete tile model for one JSON object by reading its integer "type" field and
 * deserializing the whole object as the matching TileModel subclass. KPI and List models get extra
 * initialization calls after deserialization, a Report tile produces null, and ObjectLinkList,
 * PivotGrid and unknown types throw InvalidOperationException.
 */
using Velrinex.Client.Controls.Dashboard.Enumerables;
using Velrinex.Client.Controls.Dashboard.Models.Tiles;
using Newtonsoft.Json.Linq;
using System;

namespace Velrinex.Client.Controls.Dashboard.Converters
{
    public class TileModelConverter : AbstractJsonConverter<TileModel>
    {
        protected override TileModel Create(Type objectType, JObject jObject)
        {
            // The field is read as an int and cast, so any number without a TileType member falls
            // through to the default branch and throws.
            TileType tileType = (TileType)(int)jObject.GetValue("type");
            switch (tileType)
            {
                case TileType.Dashboard:
                    return jObject.ToObject<DashboardTileModel>();
                case TileType.KPI:
                    KpiModel kpiModel = jObject.ToObject<KpiModel>();
                    kpiModel.InitializeData();
                    return kpiModel;
                case TileType.List:
                    // Order matters here: the data is initialized before the view configuration.
                    ListModel listModel = jObject.ToObject<ListModel>();
                    listModel.InitializeData();
                    listModel.InitializeViewConfiguration();
                    return listModel;
                case TileType.PieChart:
                    return jObject.ToObject<PieChartModel>();
                case TileType.BarChart:
                    return jObject.ToObject<BarChartModel>();
                case TileType.FunnelChart:
                    return jObject.ToObject<FunnelChartModel>();
                case TileType.ObjectLinkList:
                    throw new InvalidOperationException();
                // A Report tile produces null rather than an exception, so callers can receive a
                // null tile.
                case TileType.Report:
                    return null;
                case TileType.PivotGrid:
                    throw new InvalidOperationException();
                case TileType.ObjectInfo:
                    return jObject.ToObject<ObjectInfoModel>();
                case TileType.ActionButton:
                    return jObject.ToObject<ActionButtonModel>();
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
