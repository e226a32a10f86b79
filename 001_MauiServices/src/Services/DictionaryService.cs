using System.Globalization;
using Models.Interfaces;
using Models.Models;

namespace MauiServices.Services
{
	public class DictionaryService : IDictionaryService
    {
		/// <summary>
		/// Only the Wordfeud variant follows the phone's language; the other two variants always
		/// get a fixed list. Any other variant value falls through to the Dutch list.
		/// </summary>
		public WfDictionary GetDefaultDictionary(SolverApp solverApp)
		{
			var twoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

			if (solverApp == SolverApp.WordsWithFriends)
			{
				return WfDictionary.ENABLE;
			}
			else if (solverApp == SolverApp.ScrabbleGo)
			{
				return WfDictionary.French;
			}
			else if (solverApp == SolverApp.Wordfeud)
			{
				// This is the two-letter language code, not a country, so a Norwegian phone must
				// report "no" to match; "nb" or "nn" fall to the Dutch default.
				switch (twoLetterISOLanguageName)
				{
					case "da":
						return WfDictionary.Danish;
					case "en":
						return WfDictionary.English_SOWPODS;
					case "fi":
						return WfDictionary.Finish;
					case "fr":
						return WfDictionary.French;
					case "nl":
						return WfDictionary.Dutch;
					case "no":
						return WfDictionary.Norwegian_Bok;
					case "sv":
						return WfDictionary.Swedish_AllForms;
					default:
						return WfDictionary.Dutch;
				}
			}
			return WfDictionary.Dutch;
		}
    }
}
