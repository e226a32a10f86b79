/*
 * Implements IAppResources by passing each localized text straight through from the AppResources
 * class, so shared code that knows only the interface can read the app's strings. Every member is
 * an expression-bodied getter, so each read goes to AppResources again and nothing is cached here.
 */
using MauiWFS8.Resources.Localization;
using Models.Interfaces;

namespace MauiWFS8.Services
{
    /// <summary>
    /// Hands the app's localized texts (AppResources) to the shared code through IAppResources.
    /// </summary>
    public class MauiWFS_AppResourcesWrapper : IAppResources
    {
        /// <summary>
        /// Each property implicitly implements the IAppResources member with the same name.
        /// Renaming one here alone leaves that interface member unimplemented, and the build fails.
        /// </summary>
        public string HelpScreenshotInstruction_iPhone => AppResources.HelpScreenshotInstruction_iPhone;
        public string HelpScreenshotInstruction_Android => AppResources.HelpScreenshotInstruction_Android;
        public string HelpScreenshotInstruction_Windows => AppResources.HelpScreenshotInstruction_Windows;
        public string StatusOCR => AppResources.StatusOCR;
        public string StatusGettingScreenshot => AppResources.StatusGettingScreenshot;
        public string StatusSolving => AppResources.StatusSolving;
        public string UnLock => AppResources.UnLock;
        public string WithPro => AppResources.WithPro;
        public string Info => AppResources.Info;
        public string WFNotInstalled => AppResources.WFNotInstalled;
        public string UnlockFullAccess => AppResources.UnlockFullAccess;
        public string FullAccessUnlocked => AppResources.FullAccessUnlocked;
        /// <summary>
        /// KeysRemaining1 and KeysRemaining2 are two separate texts handed over unchanged; nothing
        /// here joins them.
        /// </summary>
        public string KeysRemaining1 => AppResources.KeysRemaining1;
        public string KeysRemaining2 => AppResources.KeysRemaining2;
        public string SubDescription => AppResources.SubDescription;
        public string YouHaveProMonthlySub => AppResources.YouHaveProMonthlySub;
        public string YouHaveProLifetime => AppResources.YouHaveProLifetime;
        public string ProLifeTimeDescription => AppResources.ProLifeTimeDescription;
        public string ProAdvantages => AppResources.ProAdvantages;
        public string ToTryOutPro => AppResources.ToTryOutPro;
        public string Oops => AppResources.Oops;
        public string HeresWhatWeFound => AppResources.HeresWhatWeFound;
        public string IfThisIsAGameBoard => AppResources.IfThisIsAGameBoard;
        public string ToSendUsAnEmail => AppResources.ToSendUsAnEmail;
        public string IfThisIsNotAGameBoard => AppResources.IfThisIsNotAGameBoard;
        public string Cancel => AppResources.Cancel;
        public string SendFeedback => AppResources.SendFeedback;
        public string EnjoyingApp => AppResources.EnjoyingApp;
        public string WedLoveReview => AppResources.WedLoveReview;
        public string LeaveAReview => AppResources.LeaveAReview;
        public string MaybeLater => AppResources.MaybeLater;
        public string Game => AppResources.Game;
        /// <summary>
        /// The Help texts are passed through one by one like the rest. A new text that shared code
        /// needs must be added both here and in IAppResources.
        /// </summary>
        public string Help12 => AppResources.Help12;
        public string GameSolver => AppResources.GameSolver;
        /// <summary>
        /// importBtn and toWordFeudBtn keep their lower-case first letter because each name must
        /// match both the interface member and the AppResources property exactly.
        /// </summary>
        public string importBtn => AppResources.importBtn;
        public string Help22 => AppResources.Help22;
        public string Help23 => AppResources.Help23;
        public string Help23_Title => AppResources.Help23_Title;
        public string Help32 => AppResources.Help32;
        public string Help42 => AppResources.Help42;
        public string Help42_Title => AppResources.Help42_Title;
        public string toWordFeudBtn => AppResources.toWordFeudBtn;
        public string MakeSure => AppResources.MakeSure;
    }
}
