/*
 * Carries three strings on a WPF UIElement: a database object name, a GUID kept as text, and a
 * caption. The constructor sets all three, and each can be reassigned later through its property.
 * No setter checks values or raises a change notification.
 */
namespace Velrinex.Client.Windows.Controls.Desktop
{
	using System.Windows;

	public class AppLinkUIElement: UIElement
	{
		#region ctor
		/// <summary>
		/// Assigns through the property setters, so null or empty values are stored exactly as
		/// given.
		/// </summary>
		public AppLinkUIElement(string databaseObjectName,
			                    string storedGuid,
			                    string caption)
		{
			this.DatabaseObjectName = databaseObjectName;
			this.StoredGuid = storedGuid;
			this.Caption = caption;
		}
		#endregion
		#region public property DatabaseObjectName
		/// <summary>
		/// Unereignete Eigenschaft: DatabaseObjectName
		/// </summary>
		private string databaseObjectName;

		/// <summary>
		/// DatabaseObjectName
		/// 
		/// 
		/// </summary>
		public string DatabaseObjectName
		{
			#region get
			get
			{
				return this.databaseObjectName;
			}
			#endregion
			#region set
			set
			{
				// String equality compares content, so assigning an equal string returns early.
				// StoredGuid and Caption use the same guard.
				if (this.databaseObjectName == value)
				{
					return;
				}

				this.databaseObjectName = value;
			}
			#endregion
		}
		#endregion

		#region public property storedGuid
		/// <summary>
		/// Unereignete Eigenschaft: storedGuid
		/// </summary>
		private string storedGuid;

		/// <summary>
		/// storedGuid
		/// 
		/// 
		/// </summary>
		public string StoredGuid
		{
			#region get
			get
			{
				return this.storedGuid;
			}
			#endregion
			#region set
			set
			{
				if (this.storedGuid == value)
				{
					return;
				}

				this.storedGuid = value;
			}
			#endregion
		}
		#endregion

		#region public property Caption
		/// <summary>
		/// Unereignete Eigenschaft: Caption
		/// </summary>
		private string caption;

		/// <summary>
		/// Caption
		/// 
		/// 
		/// </summary>
		public string Caption
		{
			#region get
			get
			{
				return this.caption;
			}
			#endregion
			#region set
			set
			{
				if (this.caption == value)
				{
					return;
				}

				this.caption = value;
			}
			#endregion
		}
		#endregion
	}
}
