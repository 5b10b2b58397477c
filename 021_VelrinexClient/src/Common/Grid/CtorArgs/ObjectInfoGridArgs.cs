/*
 * Carries the values a grid is built from as one struct: a database object, a list design setting,
 * a filter with an optional name and record limit, preset variable values, variables already in
 * use, and search text. Connector and LayoutSettings are not stored; each read looks them up
 * again, from the static current server connector and from the list design's parsed value.
 */
using Velrinex.Client.Common.DataLayer.ServerClasses;
using Velrinex.Client.Common.Models;
using Velrinex.Client.Common.Parsing.ConcreteParsers.LayoutSettings;
using Velrinex.Client.Controls.Dashboard.Models;
using Velrinex.Client.Controls.Dashboard.ViewModels.DashboardVariables;
using Velrinex.Database;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Common.Grid.CtorArgs
{
    /// <summary>
    /// Being a struct, it is copied on assignment and when passed by value; reference-typed members
    /// such as Filter and the dictionary stay shared between the copies.
    /// </summary>
    public struct ObjectInfoGridArgs
    {
        public IServerConnector Connector
        {
            get
            {
                // Read on every access, so a struct created earlier still returns whichever
                // connector is current at the time of reading.
                return ServerConnector.ServerConnector.CurrentConnector;
            }
        }

        public LayoutSettingsXml LayoutSettings
        {
            get
            {
                // Returns null when ListDesign is null or when the parsed value has no list
                // design.
                return ListDesign?.ValueParsed.ListDesign?.LayoutSettings;
            }
        }

        private DatabaseObjectModel _databaseObject;

        public DatabaseObjectModel DatabaseObject
        {
            get
            {
                return _databaseObject;
            }
            set
            {
                _databaseObject = value;
            }
        }

        private SettingObjectModel _objectListTileSettings;

        public SettingObjectModel ListDesign
        {
            get
            {
                return _objectListTileSettings;
            }
            set
            {
                _objectListTileSettings = value;
            }
        }

        private cFilter _filter;

        public cFilter Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
            }
        }

		/// <summary>
		/// Null leaves the record count unset.
		/// </summary>
		public int? MaxRecords
		{
			get;
			set;
		}

		private string _filterName;

        public string FilterName
        {
            get
            {
                // An explicitly set name wins. Otherwise the caption of the list design's object
                // (the object these arguments list) is used, or null without a list design.
                return _filterName ?? (ListDesign == null ? null : DatabaseObject?.Caption);
            }
            set
            {
                _filterName = value;
            }
        }

        private Dictionary<string, Object> _predefinedVariableValues;

        /// <summary>
        /// Keys are variable names as strings; a copied struct refers to the same dictionary
        /// instance, so changes made through one copy show in the other.
        /// </summary>
        public Dictionary<string, Object> PredefinedVariableValues
        {
            get
            {
                return _predefinedVariableValues;
            }
            set
            {
                _predefinedVariableValues = value;
            }
        }
        
        public IEnumerable<DashboardVariableWithValueViewModel> VariablesAlreadyInUse
        {
            get;
            set;
        }

        private string _searchTextFilter;

        public string SearchTextFilter
        {
            get
            {
                return _searchTextFilter;
            }
            set
            {
                _searchTextFilter = value;
            }
        }
    }
}
