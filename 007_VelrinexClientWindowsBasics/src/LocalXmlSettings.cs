/*
 * Holds this computer's display, menu and other client settings as an XML-serializable object
 * whose root element is XmlSettings. Every setter here except DocumentPassword's records its
 * property name and new value in a change set through AddOrChange. The nested settings objects
 * record themselves again whenever they raise PropertyChanged. Callers read the pending changes
 * with GetSynchronizeableProperties and empty them with ResetChangeProperties.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using Velrinex.Client.Windows.Basics;
using Velrinex.Client.Common.Utils.Enumerables;

namespace Velrinex.Client.Windows.Basics{
    [Serializable]
	[XmlRoot("XmlSettings")]	
	public class LocalXmlSettings 
	{
		/// <summary>
		/// Keys in the change set are fixed strings; LocalSettings.Save writes each under its key,
		/// so a key must match the property (element) name to be read back.
		/// </summary>
		private string pcComputerIdentifier = null;
		public string ComputerIdentifier{
			get
			{
				return this.pcComputerIdentifier;
			}
			set
			{
				// XmlSerializer fills an instance through public setters like this one, so an
				// object just read from XML already lists every element it read in its change set.
				this.AddOrChange("ComputerIdentifier", value);
				this.pcComputerIdentifier = value;
			}
		}

		/// <summary>
		/// The password that compressed documents are encrypted with (DocumentManagement).
		/// </summary>
		public string DocumentPassword { get; set; }

		private int _iMenuItemSpace = 10;
		public int ItemSpace
		{
			get
			{
				return this._iMenuItemSpace;
			}
			set
			{
				this.AddOrChange("ItemSpace", value);
				this._iMenuItemSpace = value;
			}
		}

		private int _iLayerSpace = 30;
		public int LayerSpace
		{
			get
			{
				return this._iLayerSpace;
			}
			set
			{
				this.AddOrChange("LayerSpace", value);
				this._iLayerSpace = value;
			}
		}

		private double _dScaleX = 1.0;
		public double ScaleX
		{
			get
			{
				return this._dScaleX;
			}
			set
			{
				this.AddOrChange("ScaleX", value);
				this._dScaleX = value;
			}
		}

		private double _dScaleY = 1.0;
		public double ScaleY
		{
			get
			{
				return this._dScaleY;
			}
			set
			{
				this.AddOrChange("ScaleY", value);
				this._dScaleY = value;
			}
		}

		private double _dMenuOpacity = 0.4;
		public double MenuOpacity
		{
			get
			{
				return this._dMenuOpacity;
			}
			set
			{
				this.AddOrChange("MenuOpacity", value);
				this._dMenuOpacity = value;
			}
		}

		private int _iMenuBackgroundColor = 0;
		public int MenuBackgroundColor
		{
			get
			{
				return this._iMenuBackgroundColor;
			}
			set
			{
				this.AddOrChange("MenuBackgroundColor", value);
				this._iMenuBackgroundColor = value;
			}
		}

		private ConnectorType _eConnectorType;
		public ConnectorType ConnectorType
		{
			get
			{
				return this._eConnectorType;
			}
			set
			{
				this._eConnectorType = value;
				this.AddOrChange("ConnectorType", value);
			}
		}
		#region WindowSettings
		private WindowSettings _oWindowSettings;
		public WindowSettings WindowSettings
		{
			get
			{
				return this._oWindowSettings;
			}
			set
			{
				// The value must not be null, because a handler is hooked on it at once. Each
				// assignment adds a handler that captures that object, so any of its later
				// property changes record it again under WindowSettings.
				this._oWindowSettings = value;
				this._oWindowSettings.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
				{
					this.AddOrChange("WindowSettings", value);
				};
				this.AddOrChange("WindowSettings", _oWindowSettings);
			}
		}
		#endregion

		#region NormalizedWindowSettings
		private NormalizedWindowSettings _NormalizedWindowSettings;
		public NormalizedWindowSettings NormalizedWindowSettings
		{
			get
			{
				return this._NormalizedWindowSettings;
			}
			set
			{
				// Works the same way as WindowSettings: the value must be non-null, and the
				// handler records the assigned object under NormalizedWindowSettings whenever it
				// changes.
				this._NormalizedWindowSettings = value;
				this._NormalizedWindowSettings.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
				{
					this.AddOrChange("NormalizedWindowSettings", value);
				};
				this.AddOrChange("NormalizedWindowSettings", _NormalizedWindowSettings);
			}
		}
		#endregion

		#region Settings for BaseBackground
		private void DrawBackgroundSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.AddOrChange("BackgroundSettings", this._oDrawBackgroundSettings);
		}

		private BackgroundSettings _oDrawBackgroundSettings;
		public BackgroundSettings BackgroundSettings 
		{
			get
			{
				// On first read, the getter creates a default object lazily and hooks the named
				// handler. That handler records whatever object the field holds when it fires,
				// whereas the setter's handler records the object that was assigned.
				if (this._oDrawBackgroundSettings == null)
				{
					this._oDrawBackgroundSettings = new BackgroundSettings();
					this._oDrawBackgroundSettings.PropertyChanged += new PropertyChangedEventHandler(this.DrawBackgroundSettings_PropertyChanged);
				}
				return this._oDrawBackgroundSettings;
			}
			set
			{
				this._oDrawBackgroundSettings = value;
				this._oDrawBackgroundSettings.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
				{
					this.AddOrChange("BackgroundSettings", value);
				};
				this.AddOrChange("BackgroundSettings", _oDrawBackgroundSettings);
			}
		}
		#endregion

		private double _dTabWidth = 80.0;
		public double TabWidth
		{
			get
			{
				return this._dTabWidth;
			}
			set
			{
				this.AddOrChange("TabWidth", value);
				this._dTabWidth = value;
			}
		}

		private bool _bShowLogviewer = false;
		public bool ShowLogviewer
		{
			get
			{
				return this._bShowLogviewer;
			}
			set
			{
				this.AddOrChange("ShowLogviewer", value);
				this._bShowLogviewer = value;
			}
		}

		private bool _bTapiEnabled = false;
		public bool TapiEnabled
		{
			get
			{
				return this._bTapiEnabled;
			}
			set
			{
				this.AddOrChange("TapiEnabled", value);
				this._bTapiEnabled = value;
			}
		}

		/// <summary>
		/// The user's own font size on this computer; 0 leaves the font to the server's setting
		/// (ClientMethods.SetClientFont).
		/// </summary>
		private int _iFontSize = 0;
		public int FontSize
		{
			get
			{
				return this._iFontSize;
			}
			set
			{
				this.AddOrChange("FontSize", value);
				this._iFontSize = value;
			}
		}

		private string _sTapiOnServer = null;
		public string TapiOnServer
		{
			get
			{
				return this._sTapiOnServer;
			}
			set
			{
				this.AddOrChange("TapiOnServer", value);
				this._sTapiOnServer = value;
			}
		}

		string emailSetting = "";
		public string EmailSetting
		{
#pragma warning disable CS8603 // Possible null reference return.
			get
			{
                return emailSetting;
			}
#pragma warning restore CS8603 // Possible null reference return.
			set
			{
				AddOrChange("EmailSetting", value);
				 emailSetting= value;
			}
		}

		/// <summary>
		/// The office program ("Word" or "LibreOffice") that mails go through when the mail
		/// dialect (EmailSetting) is "Winword Normal".
		/// </summary>
		string officeType = "";
		public string OfficeType
		{
			get
			{
				return officeType;
			}
			set
			{
				AddOrChange("OfficeType", value);
				officeType = value;
			}
		}
		private RoundedBorderSize _RoundedBorderSize = RoundedBorderSize.High;
		public RoundedBorderSize CornerRounding
		{
			get
			{
				return this._RoundedBorderSize;
			}
			set
			{
				this._RoundedBorderSize = value;
				// Only the first assignment fixes the runtime value. If you set size A and then
				// size B, CornerRounding reports B but CornerRoundingRuntime stays A, since
				// nothing else writes that field.
				if (this._nRoundedBorderSize == null)
					this._nRoundedBorderSize = value;
				AddOrChange("CornerRounding", value);
			}
		}

		private RoundedBorderSize? _nRoundedBorderSize = null;
		/// <summary>
		/// This property has no setter, so XmlSerializer does not write it. Before any
		/// CornerRounding assignment, it reports High.
		/// </summary>
		public RoundedBorderSize CornerRoundingRuntime
		{
			get
			{
				if (this._nRoundedBorderSize != null)
					return (RoundedBorderSize)this._nRoundedBorderSize;
				return RoundedBorderSize.High;
			}
		}

		/// <summary>
		/// Clears the same dictionary instance that GetSynchronizeableProperties hands out, so a
		/// caller holding that reference sees it emptied. If the change set was never created, it
		/// stays null.
		/// </summary>
		public void ResetChangeProperties()
		{ 
			if (ChangedProperties != null)
				ChangedProperties.Clear();
		}

		/// <summary>
		/// Keeps only the latest value for each name. For example, setting ItemSpace to 12 and then
		/// 15 leaves one entry, ItemSpace = 15. The dictionary is created on the first call.
		/// </summary>
		private new void AddOrChange(string sPropertyName, object oValue)
		{
			if (ChangedProperties == null)
				ChangedProperties = new Dictionary<string, object>();
			if (!ChangedProperties.ContainsKey(sPropertyName))
				ChangedProperties.Add(sPropertyName, oValue);
			else
				ChangedProperties[sPropertyName] = oValue;
		}

		Dictionary<string, object> ChangedProperties = null;
		/// <summary>
		/// Returns the live dictionary, not a copy. It returns null when no recording setter has
		/// run since construction.
		/// </summary>
		public Dictionary<string, object> GetSynchronizeableProperties()
		{
			return ChangedProperties;
		}

	

		/// <summary>
		/// Assigns the backing fields directly rather than the properties, so the defaults never
		/// enter the change set. ConnectorType keeps its enum default, and the nested settings stay
		/// null until assigned, except BackgroundSettings, which its getter creates on demand.
		/// </summary>
		public LocalXmlSettings()
		{
			this.emailSetting = "";
			this._dTabWidth = 80;
			this._bShowLogviewer = false;
			this._bTapiEnabled = false;
			this._dScaleX = 1;
			this._dScaleY = 1;
			this._iMenuItemSpace = 10;
			this._iLayerSpace = 30;
			this._dMenuOpacity = 0.4;
			this._iMenuBackgroundColor = 0;
			this._RoundedBorderSize = RoundedBorderSize.High;
		}
	}
}
