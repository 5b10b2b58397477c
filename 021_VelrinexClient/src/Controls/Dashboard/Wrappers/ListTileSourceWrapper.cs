/*
 * Wraps a ListTileSource value so each of the four sources can be shown either as a localized
 * label or as a fixed English key. GetAllListSourceSettings builds new wrappers from bare enum
 * values through the implicit conversion at the bottom of the class.
 */
using Velrinex.Client.Common.Wrappers;
using Velrinex.Client.Controls.Dashboard.Enumerables;
using System;
using System.Collections.Generic;

namespace Velrinex.Client.Controls.Dashboard.Wrappers
{
	public class ListTileSourceWrapper : EnumerableWrapper<ListTileSource>
	{
		public ListTileSourceWrapper()
		{
			// A new wrapper starts on DatabaseObject, which is also the first entry in the list
			// below.
			this.Type = ListTileSource.DatabaseObject;
		}

		public string LocalizedText
		{
			get
			{
				switch (this.Type)
				{
					case ListTileSource.Sql:
						return Languages.Dashboard.TextBlocks.ListTileSource.Sql.Loc();
					case ListTileSource.LuaSql:
						return Languages.Dashboard.TextBlocks.ListTileSource.LuaSql.Loc();
					case ListTileSource.LuaDataTable:
						return Languages.Dashboard.TextBlocks.ListTileSource.LuaDataTable.Loc();
					case ListTileSource.DatabaseObject:
						return Languages.Dashboard.TextBlocks.ListTileSource.DatabaseObject.Loc();
					default:
						// A value outside the four cases gets the base class text here instead of
						// an exception.
						return this.GetInvalidText();
				}
			}
		}

		/// <summary>
		/// Each enum entry in this initializer becomes a wrapper through the implicit operator, and
		/// the order written here is the order callers receive.
		/// </summary>
		public static IEnumerable<ListTileSourceWrapper> GetAllListSourceSettings() => new List<ListTileSourceWrapper>
		{
		    ListTileSource.DatabaseObject,
			ListTileSource.LuaSql,
			ListTileSource.LuaDataTable,
			ListTileSource.Sql
		};

		public override string ToString()
		{
			switch (this.Type)
			{
				case ListTileSource.Sql:
					return "Sql";
				case ListTileSource.LuaSql:
					return "LuaSql";
				case ListTileSource.LuaDataTable:
					return "LuaDataTable";
				case ListTileSource.DatabaseObject:
					return "DatabaseObject";
				default:
					// Unlike LocalizedText, ToString has no fallback, so a value cast from an
					// integer outside the four cases throws here.
					throw new ArgumentNullException();
			}
		}

		public static implicit operator ListTileSourceWrapper(ListTileSource type) => new ListTileSourceWrapper { Type = type };
	}
}
