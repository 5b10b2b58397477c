/*
 * Forces a full collection on every third call, then resets the count; the static counter is
 * unsynchronized.
 */
using System;

namespace Velrinex.Client.Windows.Controls.Helpers;

public abstract class GCHelper
{
    static int garbageCollectTimes;

    public static void RequestGCCollect()
    {
        garbageCollectTimes++;
        if (garbageCollectTimes < 3) return;

        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        garbageCollectTimes = 0;
    }
}
