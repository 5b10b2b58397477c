/*
 * Marker attribute, allowed once on any target, with an optional constructor-set name and a
 * settable module-name array.
 */
using System;

namespace Velrinex.Client.Common.PluginAttribute
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class UsedByPluginsAttribute : Attribute
	{
		public UsedByPluginsAttribute()
		{
		}

		public UsedByPluginsAttribute(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Stays null when the parameterless constructor is used.
		/// </summary>
		public string Name { get; }

		public string[] ModuleName { get; set; }
	}
}
