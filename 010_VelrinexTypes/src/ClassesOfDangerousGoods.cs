/*
 * Builds one static, fixed catalog of dangerous-goods classes and looks entries up by code. The
 * static constructor runs once, before the first use of the type, and fills the shared list with
 * fifteen ClassOfDangerousGoods entries. Each entry is built from four strings returned by
 * bPfdx034WlKi9IWwlu.aAxZRgIZqO. Items and GetClassOfDangerousGoods both read that same list.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using YfmTIIJ8iMV7xSu5yL;

namespace Velrinex.Types
{
	public abstract class ClassesOfDangerousGoods
	{
		/// <summary>
		/// This is shared by every caller for the life of the process, and nothing rebuilds it
		/// after the static constructor.
		/// </summary>
		private static List<ClassOfDangerousGoods> _Items;

		/// <summary>
		/// This returns the live list rather than a copy. An Add or Remove by any caller changes
		/// what every later lookup sees.
		/// </summary>
		public static List<ClassOfDangerousGoods> Items => _Items;

		static ClassesOfDangerousGoods()
		{
			_Items = new List<ClassOfDangerousGoods>();
			// The arguments follow the constructor order: guid, code, German name, English name.
			// The first argument is lowercased on construction.
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(93102), bPfdx034WlKi9IWwlu.aAxZRgIZqO(9316), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93178), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93214)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(93282), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93358), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93368), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93404)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(93434), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93510), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93520), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93598)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(93658), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93734), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93744), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93772)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(93798), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93874), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93880), bPfdx034WlKi9IWwlu.aAxZRgIZqO(93938)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(93976), bPfdx034WlKi9IWwlu.aAxZRgIZqO(94052), bPfdx034WlKi9IWwlu.aAxZRgIZqO(94062), bPfdx034WlKi9IWwlu.aAxZRgIZqO(94246)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(94390), bPfdx034WlKi9IWwlu.aAxZRgIZqO(94466), bPfdx034WlKi9IWwlu.aAxZRgIZqO(94476), bPfdx034WlKi9IWwlu.aAxZRgIZqO(94530)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(94620), bPfdx034WlKi9IWwlu.aAxZRgIZqO(94696), bPfdx034WlKi9IWwlu.aAxZRgIZqO(94706), bPfdx034WlKi9IWwlu.aAxZRgIZqO(94830)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(94956), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95032), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95042), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95098)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(95142), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95218), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95228), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95270)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(95308), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95384), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95394), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95426)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(95462), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95538), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95548), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95610)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(95656), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95732), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95738), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95778)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(95822), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95898), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95904), bPfdx034WlKi9IWwlu.aAxZRgIZqO(95936)));
			_Items.Add(new ClassOfDangerousGoods(bPfdx034WlKi9IWwlu.aAxZRgIZqO(95982), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96058), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96064), bPfdx034WlKi9IWwlu.aAxZRgIZqO(96162)));
		}

		/// <summary>
		/// This scans the list in insertion order and returns the first entry whose Code equals the
		/// argument. The == comparison is ordinal and case-sensitive. If two entries share a code,
		/// the earlier one wins. If nothing matches, including on an empty list, the result is
		/// null, so callers must check for null. A null code matches only an entry whose Code is
		/// null.
		/// </summary>
		public static ClassOfDangerousGoods? GetClassOfDangerousGoods(string code)
		{
			foreach (ClassOfDangerousGoods cODG in _Items)
			{
				if (cODG.Code == code)
				{
					return cODG;
				}
			}

			return null;
		}
	}
}
