/*
 * Maintains a lazily created shared settings object backed by an XML file in the user's roaming
 * application data folder. The first read of Instance builds it. An existing file is deserialized
 * and, if it has no computer identifier, rewritten with a new GUID. A missing file is created with
 * a fresh identifier and the default connector type. Save then reloads the file as an XML tree and
 * replaces only the elements for the properties reported as synchronizable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Velrinex.Client.Common.ServerConnector;


// ReSharper disable UseObjectOrCollectionInitializer
namespace Velrinex.Client.Windows.Basics;


public class LocalSettings
{
	/// <summary>
	/// Settings Filename
	/// </summary>
	private readonly string _path;

	/// <summary>
	/// Wrapper class to read / write the xml file
	/// </summary>
	private readonly LocalXmlSettings _xmlSettingsProvider;


	private static LocalSettings? _instance;

	/// <summary>
	/// The file is read or created at the moment of this first access, not at startup.
	/// </summary>
	public static LocalSettings Instance => _instance ??= new LocalSettings();

	public LocalXmlSettings Settings => _xmlSettingsProvider;


	private LocalSettings()
	{
		var appdatafolder = Environment.GetFolderPath(
			Environment.SpecialFolder.ApplicationData,
			Environment.SpecialFolderOption.Create);

		_path = $@"{appdatafolder}\Codium\Velrinex\Manager\VelrinexManager.config";

		if (File.Exists(_path))
		{
			var reader = new XmlSerializer(typeof(LocalXmlSettings));

			using (var sr = new StreamReader(_path))
			{
				_xmlSettingsProvider = (LocalXmlSettings)reader.Deserialize(sr)!;
			}

			// An identifier generated here is written back immediately so later runs see the same
			// value.
			if (string.IsNullOrEmpty(_xmlSettingsProvider.ComputerIdentifier))
			{
				_xmlSettingsProvider.ComputerIdentifier = Guid.NewGuid().ToString();

				var serializer = new XmlSerializer(typeof(LocalXmlSettings));
				using var writer = new StreamWriter(_path);
				serializer.Serialize(writer, Settings);
			}
		}
		else
		{
			// create empty settings: write to file
			Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
			_xmlSettingsProvider = new LocalXmlSettings
			{
				ComputerIdentifier = Guid.NewGuid().ToString(),
				ConnectorType = ConnectorType.Default
			};

			var serializer = new XmlSerializer(typeof(LocalXmlSettings));

			// Create/Open a file
			using var file = File.Open(
				_path,
				FileMode.OpenOrCreate, 
				FileAccess.ReadWrite);

			using var writer = new StreamWriter(file);
			serializer.Serialize(writer, Settings);
		}
	}

		
	public void Save()
	{
		var root = XElement.Load(_path);
		var elements = root.Elements();
		var list = elements as IList<XElement> ?? elements.ToList();

		foreach (var setting in Settings.GetSynchronizeableProperties())
		{
			// replace all with current value
			var remove = list.FirstOrDefault(e => e.Name == setting.Key);

			if (remove != null)
			{
				remove.Remove();

				if (setting.Value == null)
				{
					continue;
				}
			}

			// Background settings are serialized as whole objects, so their element takes the
			// serializer's root name rather than setting.Key.
			if (setting.Value is WindowContracts.IBackgroundSettings)
			{
				root.Add(ToXElement(SerializeObjectToElement(setting.Value)));
				continue;
			}

			root.Add(new XElement(setting.Key, setting.Value));
		}

		// The file is rewritten only when at least one synchronizable property exists.
		if (Settings.GetSynchronizeableProperties().Count > 0)
		{
			root.Save(_path);
		}
	}


	/// <summary>
	/// Serializes the object with its runtime type into memory and parses the resulting text back
	/// into an element.
	/// </summary>
	private static XElement SerializeObjectToElement(object objectToSerialize)
	{
		using var memoryStream = new MemoryStream();
		using var writer = new StreamWriter(memoryStream);
		var serializer = new XmlSerializer(objectToSerialize.GetType());
		serializer.Serialize(writer, objectToSerialize);
		return XElement.Parse(System.Text.Encoding.Default.GetString(memoryStream.ToArray()));
	}
		
	private static XElement ToXElement(object node)
	{
		return (XElement)node;
	}
}

#nullable restore
