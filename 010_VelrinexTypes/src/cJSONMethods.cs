/*
 * Sets up a Newtonsoft JsonWriter for a format version. Output is always unindented. Version 1
 * writes Microsoft-format dates; any other version converts DateTimes to local time.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Velrinex.Types
{
	public abstract class cJSONMethods
	{
		public static int DefaultVersion => 2; // This can be changed in code only!

		public static void SetJSONWriterSettings(int Version, JsonWriter JSONWriter)
		{
			JSONWriter.Formatting = Formatting.None;
			if (Version == 1)
			{
				JSONWriter.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
			}
			else
			{
				JSONWriter.DateTimeZoneHandling = DateTimeZoneHandling.Local;
			}
		}
	}
}
