/*
 * Computes the great-circle distance in kilometres between two map points with the haversine
 * formula, converting degree differences and latitudes to radians first.
 */
using System;
using DevExpress.Xpf.Map;

namespace Velrinex.Client.Windows.Lua.Controls;

public class DistanceHelper
{
    #region implementation

    private static readonly double EarthRadiusKm = 6372.8;

    #endregion

    public static double Calculate(GeoPoint p, GeoPoint q)
    {
        var dLati = DistanceHelper.ToRadians(q.Latitude - p.Latitude);
        var dLong = DistanceHelper.ToRadians(q.Longitude - p.Longitude);
        var lat1 = DistanceHelper.ToRadians(p.Latitude);
        var lat2 = DistanceHelper.ToRadians(q.Latitude);

        var a = Math.Sin(dLati / 2) * Math.Sin(dLati / 2) +
                Math.Sin(dLong / 2) * Math.Sin(dLong / 2) *
                Math.Cos(lat1) * Math.Cos(lat2);

        // The result is in kilometres because the radius is; for example, two equator points one
        // degree of longitude apart give a ≈ 7.615e-5 and 6372.8 × 2 × 0.008727 ≈ 111.2 km.
        return EarthRadiusKm * 2 * Math.Asin(Math.Sqrt(a));
    }

    public static double ToRadians(double angle)
    {
        return Math.PI * angle / 180.0;
    }
}
