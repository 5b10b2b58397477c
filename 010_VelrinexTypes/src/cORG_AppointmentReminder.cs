/*
 * Holds an appointment reminder option as a GUID and a name. Setters assign only on change, and
 * the constructor stores both values unchanged.
 */
using Newtonsoft.Json;

namespace Velrinex.Types
{
	public class cORG_AppointmentReminder
	{
		private string _GUID;
		public string GUID
		{
			get => _GUID;
			set
			{
				if (_GUID != value)
				{
					_GUID = value;
				}
			}
		}

		private string _Name;
		public string Name
		{
			get => _Name;
			set
			{
				if (_Name != value)
				{
					_Name = value;
				}
			}
		}

		public cORG_AppointmentReminder(string guid, string name)
		{
			GUID = guid;
			Name = name;
		}
	}
}
