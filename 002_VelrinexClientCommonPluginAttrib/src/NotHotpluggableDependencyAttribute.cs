using System;

namespace Velrinex.Client.Common.PluginAttribute
{
	/// <summary>
	/// Marks a module that a plugin cannot replace while the application runs.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class NotHotpluggableDependencyAttribute : Attribute
	{
		public NotHotpluggableDependencyAttribute(string reason, string recommendation)
		{
			Reason = reason;
			Recommendation = recommendation;
		}

		public string Reason { get; }

		public string Recommendation { get; }
	}
}
