/*
 * Declares read-only app settings: a version, integer counts for keys, locked solutions and the
 * review prompt threshold, three flags, the supported dictionaries, the target SolverApp and two
 * display strings.
 */
using Models.Models;

namespace Models.Interfaces;
public interface IAppConfig
{
    Version Version { get; }
    int KeysInit { get; }
    int FreeVersionLockedSolutions { get; }
    int ProVersionLockedSolutions { get; }
    bool TestVersion { get; }
    bool SaveDebugImages { get; }
    bool MarketingMode { get; }
    IReadOnlyList<WfDictionary> SupportedDictionaryKeys { get; }
    SolverApp SolverApp { get; }
    string SolverAppNiceName { get; }
    string PlayStoreUrl { get; }
    int BoardsToSolveBeforeReviewPopup { get; }
}
