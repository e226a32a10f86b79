/*
 * Supplies the app's settings through IAppConfig: the assembly version, a store link, several
 * counts and the list of supported dictionaries. All of these are fixed when the object is
 * constructed. The exceptions are three mutable flags that start as false.
 */
using Models.Interfaces;
using Models.Models;
using ServicesWFS8.StaticData;
using System.Reflection;

namespace MauiWFS8
{
    public class AppConfig : IAppConfig
    {
        /// <summary>
        /// Read from the executing assembly's metadata; the null-forgiving operator assumes a
        /// version is always present.
        /// </summary>
        public Version Version { get; } = Assembly.GetExecutingAssembly().GetName().Version!;

        public string PlayStoreUrl { get; } = "https://play.google.com/store/apps/details?id=com.zenmelin.wordfeudsolver";

        public int BoardsToSolveBeforeReviewPopup { get; } = 50;

        public int KeysInit { get; } = 11;
        public int FreeVersionLockedSolutions { get; } = 6;

        public IReadOnlyList<WfDictionary> SupportedDictionaryKeys { get; } = new List<WfDictionary> { WfDictionary.English_SOWPODS, WfDictionary.Spanish, WfDictionary.Swedish_AllForms, 
                                                                                                        WfDictionary.Finish, WfDictionary.English_USA_TWL, WfDictionary.Danish,
                                                                                                        WfDictionary.Norwegian_Bok, WfDictionary.Dutch};

        public AppConfig()
        {
            // SolverAppNiceName is derived from SolverApp, so SolverApp must be assigned first.
            SolverApp = SolverApp.Wordfeud;
            SolverAppNiceName = SolverApp.NiceName();
        }

        public SolverApp SolverApp { get; }
        public string SolverAppNiceName { get; }

        public int ProVersionLockedSolutions { get; }

        public bool TestVersion { get; set; } = false;
        public bool SaveDebugImages { get; set; } = false;
        public bool MarketingMode { get; set; } = false;
    }
}
