/*
 * Holds one selectable option with a display name, a value and a GUID; equality and hashing go by
 * GUID alone, so two options with the same GUID count as one in collections and lookups.
 */
using System.ComponentModel;

namespace Velrinex.Client.Windows.Controls.PropertyGrid
{
	public class OptionValues
	{
		private string _value;

		private string _guid;

		private string _name;

		public string Value
		{
			get
			{
				return _value;
			}

			set
			{
				_value = value;
			}
		}

		[Browsable(false)]
		public string GUID
		{
			get
			{
				return _guid;
			}

			set
			{
				_guid = value;
			}
		}


		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				_name = value;
			}
		}


		public override int GetHashCode()
		{
			return GUID.GetHashCode();
		}


		public override string ToString()
		{
			// The option is shown by its Name, so a null Name gives a null string.
			return Name;
		}


		public override bool Equals(object obj)
		{
			OptionValues optionValues;
			if ((optionValues = obj as OptionValues) == null)
			{
				return false;
			}

			return string.Equals(optionValues.GUID, GUID);
		}

		public OptionValues()
		{
		}

		/// <summary>
		/// The value an option editor that keeps the object value (not the option's id) stores.
		/// </summary>
		public string ObjectValue { get; set; }
	}
}
