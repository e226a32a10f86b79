using System.Globalization;
using Models.Interfaces;
using Models.Models;

namespace MauiServices.Services
{
	public class DictionaryService : IDictionaryService
    {
		/// <summary>
		/// Only the WordFeud variant follows the phone's language; the other two variants always
		/// get a fixed list. Any other variant value falls through to the Dutch list.
		/// </summary>
		public WfDictionary GetDefaultDictionary(SolverApp solverApp)
		{
			var twoLetterISOCountryName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

			if (solverApp == SolverApp.MinTants)
			{
				return WfDictionary.RuskaOrdLista;
			}
			else if (solverApp == SolverApp.DictionaryTwo)
			{
				return WfDictionary.ListedesMotsFrancais;
			}
			else if (solverApp == SolverApp.WordFeud)
			{
				// This is the two-letter language code, not a country, so a Norwegian phone must
				// report "no" to match; "nb" or "nn" fall to the Dutch default.
				switch (twoLetterISOCountryName)
				{
					case "da":
						return WfDictionary.DanskOrdbog;
					case "en":
						return WfDictionary.EnglishDictionary;
					case "fi":
						return WfDictionary.FinskKielitoimiston;
					case "fr":
						return WfDictionary.ListedesMotsFrancais;
					case "nl":
						return WfDictionary.NederlandseWoordenlijst;
					case "no":
						return WfDictionary.NorskOrdbok;
					case "sv":
						return WfDictionary.SveOrdlista;
					default:
						return WfDictionary.NederlandseWoordenlijst;
				}
			}
			return WfDictionary.NederlandseWoordenlijst;
		}
    }
}
