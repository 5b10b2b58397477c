/*
 * Holds one dangerous-goods class entry: a GUID, a code, and German and English names, all set by
 * the constructor. Each setter writes only when the new value differs. The constructor lowercases
 * the GUID.
 */
using System;
using Newtonsoft.Json;

namespace Velrinex.Types
{
	public class ClassOfDangerousGoods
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

		private string _Code;
		public string Code
		{
			get => _Code;
			set
			{
				if (_Code != value)
				{
					_Code = value;
				}
			}
		}

		private string _NameDe;
		public string NameDe
		{
			get => _NameDe;
			set
			{
				if (_NameDe != value)
				{
					_NameDe = value;
				}
			}
		}

		private string _NameEn;
		public string NameEn
		{
			get => _NameEn;
			set
			{
				if (_NameEn != value)
				{
					_NameEn = value;
				}
			}
		}

		public ClassOfDangerousGoods(string guid, string code, string nameDe, string nameEn)
		{
			// ToLower makes a null guid throw here. It also means GUID is always stored lowercase,
			// so callers comparing GUIDs should lowercase their side too.
			GUID = guid.ToLower();
			NameDe = nameDe;
			Code = code;
			NameEn = nameEn;
		}
	}
}
