/*
 * Declares one read-only string property for each piece of user-facing text. These cover help
 * instructions for iPhone, Android and Windows, status messages while a screenshot is fetched,
 * read or solved, and wording for unlocking, pro purchases and remaining keys. The rest are error
 * and feedback prompts, review request prompts, and help page labels and titles. Implementations
 * supply the strings; the interface only fixes the names that callers look up.
 */
namespace Models.Interfaces;
public interface IAppResources
{
    string HelpScreenshotInstruction_iPhone { get; }
    string HelpScreenshotInstruction_Android { get; }
    string HelpScreenshotInstruction_Windows { get; }
    string StatusOCR { get; }
    string StatusGettingScreenshot { get; }
    string StatusSolving { get; }
    string UnLock { get; }
    string WithPro { get; }
    string Info { get; }
    string WFNotInstalled { get; }
    string UnlockFullAccess { get; }
    string FullAccessUnlocked { get; }
    string KeysRemaining1 { get; }
    string KeysRemaining2 { get; }
    string SubDescription { get; }
    string YouHaveProMonthlySub { get; }
    string YouHaveProLifetime { get; }
    string ProLifeTimeDescription { get; }
    string ProAdvantages { get; }
    string ToTryOutPro { get; }
    string Oops { get; }
    string HeresWhatWeFound { get; }
    string IfThisIsAGameBoard { get; }
    string ToSendUsAnEmail { get; }
    string IfThisIsNotAGameBoard { get; }
    string Cancel { get; }
    string SendFeedback { get; }
    string EnjoyingApp { get; }
    string WedLoveReview { get; }
    string LeaveAReview { get; }
    string MaybeLater { get; }
    string Game { get; }
    string Help12 { get; }
    string GameSolver { get; }
    string importBtn { get; }
    string Help22 { get; }
    string Help23 { get; }
    string Help23_Title { get; }
    string Help32 { get; }
    string Help42 { get; }
    string Help42_Title { get; }
    string toWordFeudBtn { get; }
    string MakeSure { get; }
}
