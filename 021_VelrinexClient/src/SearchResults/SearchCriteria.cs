/*
 * Plain mutable holder grouping two strings with a list of IObjectSearchRecord items.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using System.Collections.Generic;

namespace SearchResults
{
    internal class SearchCriteria
    {
        public string FilterText { get; set; }
        public string DatabaseObjectGUID { get; set; }
        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public List<IObjectSearchRecord> Results { get; set; }
    }
}
