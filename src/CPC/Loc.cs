using System;
using System.Collections.Generic;

namespace CPC
{
	/// <summary>The program's texts in the current language; a text without an entry shows its key.</summary>
	public partial class Loc
	{
		public static Loc g = new Loc();

		/// <summary>Raised when the language changes, so views set their texts again.</summary>
		public static event Action OnLocalizationChanged;

		Dictionary<string, string> _Strings = new Dictionary<string, string>
		{
			{ "Button_OK", "OK" },
			{ "Button_Back", "Back" },
			{ "Button_Cancel", "Cancel" },
		};

		public string GetString(string key)
		{
			return _Strings.TryGetValue(key, out string s) ? s : key;
		}
	}
}
