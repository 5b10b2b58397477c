/*
 * Keeps setting objects in a process-wide dictionary keyed by a name string, so a value written
 * with WriteObjectToMMF can be fetched later in the same process with ReadObjectFromMMF. MMFExists
 * is the lookup that the read relies on, and CleanUp empties the whole store. Two private helpers
 * turn a CObjectSetting into XML text and back through DataContractSerializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Velrinex.Database;
using Velrinex.Types;

namespace Velrinex.Client.Common.ServerConnector.Cache
{
	public abstract class CMmfHelper
	{
		private static readonly Dictionary<string, object> _mMfs;

		static CMmfHelper()
		{
			_mMfs = new Dictionary<string, object>();
		}

		public static void WriteObjectToMMF(string mmfFile, CObjectSetting objectData)
		{
			// Writing a key that already exists replaces the earlier object instead of throwing.
			if (_mMfs.ContainsKey(mmfFile))
				_mMfs[mmfFile] = objectData;
			else
				_mMfs.Add(mmfFile, objectData);
		}

		public static void CleanUp(string userName, string server)
		{
			_mMfs.Clear();
		}

		public static bool MMFExists(string mmfFile)
		{
			var filter = new cFilter();
			filter.Comparisons.Add(new cFilterComparison(@"Identifier", eFieldComparison.Equal, mmfFile));
			return _mMfs.ContainsKey(mmfFile);
		}

		public static object ReadObjectFromMMF(string mmfFile)
		{
			if (MMFExists(mmfFile))
			{
				return _mMfs[mmfFile];
			}
			// Reading a key that was never written, or that was written before CleanUp, ends here
			// with a plain Exception.
			throw new Exception(@"Der/die MMF/Datei existiert nicht.");
		}

		private static CObjectSetting DeserializeText(string text)
		{
			using (var reader = new StringReader(text))
			{
				var ser = new DataContractSerializer(typeof(CObjectSetting));
				using (var xmlReader = XmlReader.Create(reader))
				{
					return ser.ReadObject(xmlReader) as CObjectSetting;
				}
			}
		}

		private static string SerializeToText(CObjectSetting settings)
		{
			using (var stream = new MemoryStream())
			{
				var ser = new DataContractSerializer(typeof(CObjectSetting));
				ser.WriteObject(stream, settings);
				stream.Seek(0, SeekOrigin.Begin);
				using (var reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}
	}
}
