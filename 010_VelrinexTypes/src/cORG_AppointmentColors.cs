/*
 * Provides a static list of seven appointment colors plus seven named GUID string constants. The
 * static constructor runs once, before the first use of the type, and builds each
 * cORG_AppointmentColor from a GUID string and a name string, both returned by
 * bPfdx034WlKi9IWwlu.aAxZRgIZqO. Items exposes that single shared list.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using YfmTIIJ8iMV7xSu5yL;

namespace Velrinex.Types
{
	public abstract class cORG_AppointmentColors
	{
		/// <summary>
		/// This list is shared process-wide, and Items hands out this same instance.
		/// </summary>
		private static List<cORG_AppointmentColor> _Items;

		public static List<cORG_AppointmentColor> Items => _Items;

		/// <summary>
		/// These are const, so their values are copied into calling assemblies at compile time.
		/// Changing one requires recompiling every caller that uses it.
		/// </summary>
		public const string Blue = "bc7575aa-4c74-4e72-b203-878ceba6031e";

		public const string Default = "fdd30bb1-977f-490e-9b3c-c6096bafd3b0";

		public const string Green = "0a956f1d-a9cc-433e-b8dd-7f50b3c07f03";

		public const string Orange = "8887a29a-3b3a-4de7-886f-7db46b673a76";

		public const string Purple = "8fffe160-3677-4f33-98bd-12f8a66714de";

		public const string Red = "350076fd-de68-4037-a9a1-e9ea0d319556";

		public const string Yellow = "6cf34b91-4031-44e8-981a-c9bff82f83bb";

		static cORG_AppointmentColors()
		{
			_Items = new List<cORG_AppointmentColor>();
			// Arguments follow the constructor order: the GUID first, then the display name.
			_Items.Add(new cORG_AppointmentColor(bPfdx034WlKi9IWwlu.aAxZRgIZqO(96260), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96336)));
			_Items.Add(new cORG_AppointmentColor(bPfdx034WlKi9IWwlu.aAxZRgIZqO(96348), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96424)));
			_Items.Add(new cORG_AppointmentColor(bPfdx034WlKi9IWwlu.aAxZRgIZqO(96444), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96520)));
			_Items.Add(new cORG_AppointmentColor(bPfdx034WlKi9IWwlu.aAxZRgIZqO(96532), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96608)));
			_Items.Add(new cORG_AppointmentColor(bPfdx034WlKi9IWwlu.aAxZRgIZqO(96624), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96700)));
			_Items.Add(new cORG_AppointmentColor(bPfdx034WlKi9IWwlu.aAxZRgIZqO(96718), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96794)));
			_Items.Add(new cORG_AppointmentColor(bPfdx034WlKi9IWwlu.aAxZRgIZqO(96804), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96880)));
		}
	}
}
