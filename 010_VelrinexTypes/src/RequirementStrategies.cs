/*
 * Defines requirement strategies as objects that carry an identifier string, a code and
 * per-language names. The four predefined strategies are exposed as static instances and, for
 * enumeration, through an Items list.
 */
using System;
using System.Collections.Generic;

namespace Velrinex.Types
{
    public class RequirementStrategy
    {
        private string _Guid;
        private string _Code;
        /// <summary>
        /// Names maps a language key to a display name; the predefined instances set only "de" and
        /// "en".
        /// </summary>
        private Dictionary<string, string> _Names;

        public string Guid { get => _Guid; set => _Guid = value; }
        public string Code { get => _Code; set => _Code = value; }
        public Dictionary<string, string> Names { get => _Names; set => _Names = value; }
    }

    public class RequirementStrategies
    {
        /// <summary>
        /// These fields are static and non-readonly, and their properties are settable. The
        /// instances are shared, so changes to Guid, Code or Names reach every caller and every
        /// list that Items returns.
        /// </summary>
        public static RequirementStrategy MainSupplier = new RequirementStrategy() { Guid = "05de2133-c405-4c16-b250-d10af6319b2d", Code = "RequirementStrategies**MainSupplier", Names = new Dictionary<string, string>() { { "de", "Hauptlieferanten" }, { "en", "Main partner" } } };
        public static RequirementStrategy Cheapest = new RequirementStrategy() { Guid = "914e8454-d8cf-4468-bf57-0007e37cce2d", Code = "RequirementStrategies**Cheapest", Names = new Dictionary<string, string>() { { "de", "Am günstigsten" }, { "en", "Cheapest" } } };
        public static RequirementStrategy ShortestDelivery = new RequirementStrategy() { Guid = "7a5e42cd-3ff8-4be8-9275-8adaf4734700", Code = "RequirementStrategies**ShortestDelivery", Names = new Dictionary<string, string>() { { "de", "Schnellste Auslieferung" }, { "en", "Fastest delivery" } } };
        public static RequirementStrategy LastOrder = new RequirementStrategy() { Guid = "c2b8e2e0-7403-4ace-bd76-4ec74108a27b", Code = "RequirementStrategies.LastOrder", Names = new Dictionary<string, string>() { { "de", "Erstellung der letzten Bestellung" }, { "en", "Creation of the last order" } } };

        public static IEnumerable<RequirementStrategy> Items
        {
            get
            {
                // A new list is built on every read, in the fixed order MainSupplier, Cheapest,
                // ShortestDelivery, LastOrder. Changing the list leaves the class untouched, but
                // its elements are the shared instances.
                return new List<RequirementStrategy>()
                {
                    MainSupplier,
                    Cheapest,
                    ShortestDelivery,
                    LastOrder
                };
            }
        }
    }
}
