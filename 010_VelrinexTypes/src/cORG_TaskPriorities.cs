/*
 * Defines three task priorities as GUID constants. On first access to Items, it fills a shared
 * list with a cORG_TaskPriority for each, ordered High, Normal, Low.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    public abstract class cORG_TaskPriorities
    {
        public const string High = "58ad19d6-d108-4641-b2f3-b8ac1a3334d1";
        public const string Normal = "191adb78-b711-4dd5-8c40-505769d2aa60";
        public const string Low = "7a0ea4b2-aab3-48f0-b90d-a0c2b3cad0bc";
        /// <summary>
        /// These literals repeat the constant values above; keep both in step so that a lookup by
        /// constant finds its entry.
        /// </summary>
        static cORG_TaskPriorities()
        {
            Items.Add(new cORG_TaskPriority("58ad19d6-d108-4641-b2f3-b8ac1a3334d1", "High"));
            Items.Add(new cORG_TaskPriority("191adb78-b711-4dd5-8c40-505769d2aa60", "Normal"));
            Items.Add(new cORG_TaskPriority("7a0ea4b2-aab3-48f0-b90d-a0c2b3cad0bc", "Low"));
        }
        private static List<cORG_TaskPriority> _Items = new List<cORG_TaskPriority>();
        public static List<cORG_TaskPriority> Items {
            get { return _Items; }
        }
    }
}
