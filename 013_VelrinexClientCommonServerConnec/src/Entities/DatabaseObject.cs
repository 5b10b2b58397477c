/*
 * Wraps a value in a property that keeps a query string and the local time its value was last
 * assigned, and groups five such properties for one database object. Modified stays at
 * DateTime.MinValue until Value is first set, so a caller can tell a never-loaded property from
 * one loaded with null. The constructor creates the two dictionary properties, which setters can
 * replace; the three single-setting properties are created inline and cannot be replaced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velrinex.Client.Common.DataLayer.ServerClasses;

namespace Velrinex.Client.Common.ServerConnector.Entities
{
    public class DatabaseObjectProperty<T>
    {
        private string _query;
        private DateTime _modified;
        public string Query
        {
            get { return _query; }
            set
            {
                // Setting the query leaves Modified unchanged; only assigning Value stamps the
                // time.
                _query = value;
            }
        }

        private T _value;

        public T Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // Stamps the local time on every assignment, including null or the same value
                // again, so Modified shows when the value was last written, not when it changed.
                Modified = DateTime.Now;
            }
        }

        public DateTime Modified
        {
            get { return _modified; }
            private set
            {
                _modified = value;
            }
        }

        public DatabaseObjectProperty()
        {
            // MinValue marks never set; any real assignment produces a later time.
            Modified = DateTime.MinValue;
        }
    }

    public class DatabaseObject
    {
        private DatabaseObjectProperty<Dictionary<string, IObjectDesignSetting>> _designSetting;

        public DatabaseObjectProperty<Dictionary<string, IObjectDesignSetting>> DesignSetting
        {
            get { return _designSetting; }
            set { _designSetting = value; }
        }

        private DatabaseObjectProperty<Dictionary<string, IEnumerable>> _objectModelSettings;

        public DatabaseObjectProperty<Dictionary<string, IEnumerable>> ObjectModelSettings
        {
            get { return _objectModelSettings; }
            set { _objectModelSettings = value; }
        }

        /// <summary>
        /// Both properties start non-null with no value and Modified at MinValue, so callers can
        /// check Modified before reading Value.
        /// </summary>
        /// <summary>
        /// The design types the design settings cache loads for each preloaded table.
        /// </summary>
        public DatabaseObjectProperty<IObjectDesignSetting> ObjectSettings { get; } = new DatabaseObjectProperty<IObjectDesignSetting>();
        public DatabaseObjectProperty<IObjectDesignSetting> ColumnLabels { get; } = new DatabaseObjectProperty<IObjectDesignSetting>();
        public DatabaseObjectProperty<IObjectDesignSetting> ColumnSettings { get; } = new DatabaseObjectProperty<IObjectDesignSetting>();

        /// <summary>
        /// Without these assignments DesignSetting and ObjectModelSettings would start null, unlike
        /// the other three properties.
        /// </summary>
        public DatabaseObject()
        {
            DesignSetting = new DatabaseObjectProperty<Dictionary<string, IObjectDesignSetting>>();
            ObjectModelSettings = new DatabaseObjectProperty<Dictionary<string, IEnumerable>>();
        }
    }
}
