/*
 * View model for a word-game solver screen that turns a board screenshot or picked photo into
 * ranked move suggestions. A photo stream goes to OcrBoardPhotoAndSetSolutionAsync, which reads
 * the board and loads the word trie in parallel. It then solves on a background thread, locks the
 * leading solutions and publishes them to the bound collections on the main thread.
 * LockedSolutions is shared state: the key count and purchase status set it, and solving,
 * re-locking and default selection all read it. When reading the board reports errors, the photo
 * is saved to a cache file, which GetPopup shows and which the feedback email attaches.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MauiServices.Popups;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Models.Interfaces;
using Models.Models;
using System.Diagnostics;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Cell = Models.Models.Cell;

namespace MauiServices.ViewModels
{
    public partial class BoardViewModel : BaseViewModel
    {
        /// <summary>
        /// Number of leading entries in Solutions marked locked; index i is locked exactly when i
        /// &lt; LockedSolutions.
        /// </summary>
        public int LockedSolutions;
        /// <summary>
        /// Latest board-reading result. GetPopup, the feedback email and the cell/rack refresh all
        /// read it, so they only make sense after a photo has been processed.
        /// </summary>
        public OcrResult _ocrResult;
        /// <summary>
        /// Selection held before the current one; only the SelectedSolution setter writes it.
        /// </summary>
        private Solution _oldSelectedSolution;
        private Solution _selectedSolution;
        private string _statusMessage;

        [ObservableProperty]
        public string flagImagePath;
        [ObservableProperty]
        public string initTimer;
        [ObservableProperty]
        public string oCRTimer;
        [ObservableProperty]
        public string solverTimer;
        [ObservableProperty]
        public string trieTimer;
        public Solution OldSelectedSolution { 
            get => _oldSelectedSolution; 
            set 
            { 
                if(_oldSelectedSolution != value) 
                { 
                    _oldSelectedSolution = value;
                    OnPropertyChanged();
                }
            } 
        }
        public Solution SelectedSolution
        {
            get => _selectedSolution;
            set
            {
                if(_selectedSolution != value)
                {
                    // The previous selection is stored first, so OldSelectedSolution raises its
                    // change before SelectedSolution raises its own, and listeners of either see
                    // both values set.
                    OldSelectedSolution = _selectedSolution;
                    _selectedSolution = value;
                    OnPropertyChanged();                   
                }
            }
        }
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }
        /// <summary>
        /// The board and rack sizes below are device-independent units set once in the constructor
        /// by CalculateBoardAndRackCellWidthHeight.
        /// </summary>
        public double BoardWidthHeight { get; private set; }
        public double BoardCellWidthHeight { get; private set; }
        public double BoardTileFontSize { get; private set; }
        public double BoardBonusFontSize { get; private set; }
        public double RackCellWidthHeight { get; private set; }
        public double RackCellFontSize { get; private set; }
        public bool ComeFromPhotoPickerOrFirstRun { get; set; }
        public bool DeletePhotoAfterUse { get; set; }
        public List<Cell> Cells { get; } = new List<Cell>();
        public BulkObservableCollection<RackTile> RackTiles { get; } = new BulkObservableCollection<RackTile>();
        public BulkObservableCollection<Solution> Solutions { get; } = new BulkObservableCollection<Solution>();
        /// <summary>
        /// Capture time of the last camera-roll screenshot that was processed, used to skip one
        /// already handled.
        /// </summary>
        public DateTime LastProcessedScreenShotTimeStamp { get; private set; }
        private readonly ISolverService solverService;
        private readonly ICameraRollService cameraRollService;
        private readonly ISettingsService settingsService;
        private readonly IOcrService ocrService;
        private readonly ITrieService trieService;
        private readonly IBillingService billingService;
        private readonly IAppResources appResources;
        private readonly IAppConfig appConfig;
        private readonly IPackageService packageService;
        private readonly IDictionaryService dictionaryService;
        private readonly IMarketingService marketingService;
        private readonly IMailSenderService mailSenderService;
        /// <summary>
        /// Fallback dictionary for the configured app, used when no dictionary is saved or the
        /// saved name does not parse.
        /// </summary>
        private WfDictionary defaultDictionary;
        /// <summary>
        /// Hint shown in the error popup, made by placing the game name into the Help12 format
        /// string.
        /// </summary>
        private string SwitchOffTileStyleInfo
        {
            get
            {
                return string.Format(appResources.Help12, appResources.Game);
            }
        }

        public Stopwatch _initStopwatch = new Stopwatch();
        private Stopwatch _ocrStopwatch = new Stopwatch();
        private Stopwatch _solverStopwatch = new Stopwatch();
        private Stopwatch _trieStopwatch = new Stopwatch();
        /// <summary>
        /// Public so other code can see it; it rate-limits billing-server checks for users with no
        /// keys to once an hour.
        /// </summary>
        public Stopwatch _timeSinceLastProSubServerCheckStopwatch = new Stopwatch();  
        /// <summary>
        /// Cache file holding the last photo that produced reading errors; set only when errors
        /// were reported.
        /// </summary>
        private string tmpErrorFilePath;

        public BoardViewModel(ISolverService solverService,
                              ISettingsService settingsService,
                              IOcrService ocrService,
                              ITrieService trieService,
                              ICameraRollService cameraRollService,
                              IBillingService billingService,
                              IAppResources appResources,
                              IAppConfig appConfig,
                              IPackageService packageService,
                              IDictionaryService dictionaryService,
                              IMarketingService marketingService,
                              IMailSenderService mailSenderService)
        {
            // Set a century back so the first screenshot found is always newer and gets processed.
            LastProcessedScreenShotTimeStamp = DateTime.Now.AddYears(-100);
            ComeFromPhotoPickerOrFirstRun = false;
            // This is all DI that doesn't need to be run on UI thread
            this.solverService = solverService;
            this.settingsService = settingsService;
            this.ocrService = ocrService;
            this.trieService = trieService;
            this.cameraRollService = cameraRollService;
            this.billingService = billingService;
            this.appResources = appResources;
            this.appConfig = appConfig;
            this.packageService = packageService;
            this.dictionaryService = dictionaryService;
            this.marketingService = marketingService;
            this.mailSenderService = mailSenderService;

            SetTitle();
            // Resolved once here; later dictionary lookups fall back to this value.
            defaultDictionary = dictionaryService.GetDefaultDictionary(appConfig.SolverApp);
            // Reads DeviceDisplay, so display info must be available when the view model is
            // constructed.
            CalculateBoardAndRackCellWidthHeight();
        }

        private void SetTitle()
        {
            // Apps without a case leave Title unchanged.
            switch (appConfig.SolverApp)
            {
                case SolverApp.Wordfeud:
                    Title = "WordFeud Solver";
                    break;
                case SolverApp.WordsWithFriends:
                    Title = "Words With Friends Solver";
                    break;
                case SolverApp.ScrabbleGo:
                    Title = "Scrabble Go Cheat";
                    break;
            }
        }

        /// <summary>
        /// Offers the review popup only to paying users who have not already reviewed and who have
        /// solved more boards than the configured threshold. With a threshold of 10, the eleventh
        /// solved board is the first that returns true; each true result also bumps the ask
        /// counter.
        /// </summary>
        public async Task<bool> CheckToShowReviewPopup()
        {
            bool askAfterProPurchaseAlreadyDone = await settingsService.Get<bool>(SettingsKeys.HasReviewedApp, false);
            if (askAfterProPurchaseAlreadyDone)
            {
                return false;
            }

            bool hasPro = await settingsService.Get<bool>(SettingsKeys.ProLifeTimeBought, false);
            bool hasProSub = await settingsService.Get<bool>(SettingsKeys.ProMontSubBought, false);
            // Non-short-circuit & gives the same result here as && would: the method exits only
            // when neither purchase flag is set.
            if (!hasPro & !hasProSub)
            {
                return false;
            }

            int noOfSolvedTotalBoards = await settingsService.GetTotalSolvedBoards();

            if (noOfSolvedTotalBoards > appConfig.BoardsToSolveBeforeReviewPopup)
            {
                await settingsService.IncrementAskForReviewCounter();
                return true;
            }
            return false;
        }

        public async Task<ReviewPopup> GetReviewPopup()
        {
            // The counter is bumped each time a popup is built, separate from the bump in
            // CheckToShowReviewPopup.
            await settingsService.IncrementAskForReviewCounter();

            var title = appResources.EnjoyingApp;
            var message = appResources.WedLoveReview;
            var leaveReview = appResources.LeaveAReview;
            var reviewUrl = appConfig.PlayStoreUrl;
            var maybeLater = appResources.MaybeLater;

            return new ReviewPopup(settingsService, title, message, leaveReview, reviewUrl, maybeLater);
        }

        /// <summary>
        /// Copies the four stopwatch readings into the bound timer strings. The main-thread call is
        /// not awaited, so the caller continues before the strings change.
        /// </summary>
        private void UpdateTimers()
        {
            MainThread.InvokeOnMainThreadAsync(() =>
            {
                InitTimer = _initStopwatch.ElapsedMilliseconds.ToString();
                OCRTimer = _ocrStopwatch.ElapsedMilliseconds.ToString();
                SolverTimer = _solverStopwatch.ElapsedMilliseconds.ToString();
                TrieTimer = _trieStopwatch.ElapsedMilliseconds.ToString();
            });
        }

        public async Task UseOneKey()
        {
            await settingsService.RemoveOneKeyReturnKeysLeft();
        }
        public async Task IncrementTotalSolvedBoards()
        {
            await settingsService.IncrementTotalSolvedBoards();
        }

        /// <summary>
        /// Maps the saved dictionary to a flag image. Variants of one language share a flag, such
        /// as the two Norwegian and the two Swedish forms. An unparsable saved name gives
        /// default_flag.png, and an enum value with no case falls back to the Danish flag.
        /// </summary>
        public async Task LoadCurrentDictionaryFlagAsync()
        {
            // get the flag based on the current wf dictionary
            var wfDictionaryString = await settingsService.Get<string>(SettingsKeys.Dictionary, defaultDictionary.ToString()).ConfigureAwait(false);

            if (Enum.TryParse<WfDictionary>(wfDictionaryString, out var currentWfDict))
            {
                switch (currentWfDict)
                {
                    case WfDictionary.Danish:
                        FlagImagePath = "flag_round_denmark_3d_48.png";
                        break;
                    case WfDictionary.Dutch:
                        FlagImagePath = "flag_round_netherlands_3d_48.png";
                        break;
                    case WfDictionary.Norwegian_Bok:
                    case WfDictionary.Norwegian_Ny:
                        FlagImagePath = "flag_round_norway_3d_48.png";
                        break;
                    case WfDictionary.English_SOWPODS:
                        FlagImagePath = "flag_round_england_3d_48.png";
                        break;
                    case WfDictionary.English_USA_TWL:
                        FlagImagePath = "flag_round_us_en_3d_48.png";
                        break;
                    case WfDictionary.ENABLE:
                        FlagImagePath = "flag_round_usa_3d_48.png";
                        break;
                    case WfDictionary.Finish:
                        FlagImagePath = "flag_round_finish_3d_48.png";
                        break;
                    case WfDictionary.French:
                        FlagImagePath = "flag_round_frensh_3d_48.png";
                        break;
                    case WfDictionary.Portugese:
                        FlagImagePath = "flag_round_portugese_3d_48.png";
                        break;
                    case WfDictionary.Spanish:
                        FlagImagePath = "flag_round_spanish_3d_48.png";
                        break;
                    case WfDictionary.Swedish_AllForms:
                    case WfDictionary.Swedish_Groundform:
                        FlagImagePath = "flag_round_sweden_3d_48.png";
                        break;
                    case WfDictionary.German:
                        FlagImagePath = "flag_round_germany_3d_48.png";
                        break;
                    default:
                        FlagImagePath = "flag_round_denmark_3d_48.png";
                        break;
                }

            }
            else
            {
                FlagImagePath = "default_flag.png";
            }
        }

        /// <summary>
        /// Asks billing about the lifetime product and then the subscription, and saves each
        /// answer. A null answer is treated as unknown and leaves the saved flag as it was. The
        /// result is true if either product was confirmed bought in this call.
        /// </summary>
        public async Task<bool> RestoreProPurchase()
        {
            bool? proPurchased;
            bool? proSubMonthIsBought;
            
            // first check the Pro = no subscription state
            proPurchased = await billingService.CheckProductPurchaseAsync(ProductId.pro);
            if (proPurchased==true)
            {
                await settingsService.Save(SettingsKeys.ProLifeTimeBought, true);
            }
            
            if (proPurchased == false)
            {
                await settingsService.Save(SettingsKeys.ProLifeTimeBought, false);
            }

            // then check subscriptions
            proSubMonthIsBought = await billingService.CheckProductPurchaseAsync(ProductId.prosub);

            if (proSubMonthIsBought==true)
            {
                await settingsService.Save(SettingsKeys.ProMontSubBought, true);
            }

            if (proSubMonthIsBought == false)
            {
                await settingsService.Save(SettingsKeys.ProMontSubBought, false);
            }

            return proPurchased==true || proSubMonthIsBought==true;         
        }

        /// <summary>
        /// Sets LockedSolutions from the key count or the purchase state, then re-applies it to the
        /// current Solutions. Any failure is swallowed and leaves the previous LockedSolutions in
        /// place.
        /// </summary>
        public async Task GetLockedSettingsSetLockedSolutionsAsync()
        {
            try
            {
                // set the key count and default one of -1 meaning it has never been set
                int keysLeft = await settingsService.Get<int>(SettingsKeys.Keys, -1).ConfigureAwait(false);
                // Ensure it only adds keys once and ONLY the first time the app starts.
                if (keysLeft == -1)
                {
                    // Example: with KeysInit of 5, a first run stores 5 keys, and keysLeft of 5
                    // takes the branch below that gives the paid lock count.
                    keysLeft = appConfig.KeysInit;
                    await settingsService.AddKeys(keysLeft);
                }

                // If the user has keys then they are able to unlock them all
                if (keysLeft > 0)
                {
                    LockedSolutions = appConfig.ProVersionLockedSolutions;
                    UpdateSolutionLockStatus();
                }
                else
                {
                    // check if the timer has been started before and run it if not
                    bool firstCheck = !_timeSinceLastProSubServerCheckStopwatch.IsRunning;
                    if (firstCheck)
                    {
                        _timeSinceLastProSubServerCheckStopwatch.Start();
                    }
                    // Check the server the first time or when the locally cached data is older than an hour
                    if (firstCheck || _timeSinceLastProSubServerCheckStopwatch.Elapsed.TotalMinutes > 60)
                    {
                        await CheckProProductsFromServerUpdateSolutionLockStatus();
                        // reset timer since we just checked now
                        _timeSinceLastProSubServerCheckStopwatch.Restart();
                    }
                    else
                    {
                        // Within the hour the cached purchase flags are trusted, with no billing
                        // call.
                        await CheckProProductsFromSettingsUpdateSolutionLockStatus();
                    }
                }
            }
            catch (Exception)
            {
            }            
        }

        /// <summary>
        /// Refreshes both purchase flags from billing, subscription first, saving only definite
        /// true or false answers, then applies the lock count from the saved flags. If billing
        /// throws, the saved flags are used as they stand, including any answer already saved
        /// before the failure.
        /// </summary>
        private async Task CheckProProductsFromServerUpdateSolutionLockStatus()
        {
            try
            {
                bool? proSubMonthIsBought = await billingService.CheckProductPurchaseAsync(ProductId.prosub);

                if (proSubMonthIsBought == true)
                {
                    await settingsService.Save(SettingsKeys.ProMontSubBought, true);
                }
                else if (proSubMonthIsBought == false)
                {
                    await settingsService.Save(SettingsKeys.ProMontSubBought, false);
                }

                bool? proPurchased = await billingService.CheckProductPurchaseAsync(ProductId.pro);

                if (proPurchased == true)
                {
                    await settingsService.Save(SettingsKeys.ProLifeTimeBought, true);
                }
                else if (proPurchased == false)
                {
                    await settingsService.Save(SettingsKeys.ProLifeTimeBought, false);
                }
                await CheckProProductsFromSettingsUpdateSolutionLockStatus();
            }
            catch (Exception)
            {
                // fall back on backup
                await CheckProProductsFromSettingsUpdateSolutionLockStatus();
            }
        }

        /// <summary>
        /// Either purchase flag gives the paid lock count and neither gives the free one. Each
        /// branch re-applies the count to Solutions before returning.
        /// </summary>
        private async Task CheckProProductsFromSettingsUpdateSolutionLockStatus()
        {
            bool hasProSub = await settingsService.Get<bool>(SettingsKeys.ProMontSubBought, false).ConfigureAwait(false);
            if (hasProSub)
            {
                LockedSolutions = appConfig.ProVersionLockedSolutions;
                UpdateSolutionLockStatus();
                return;
            }

            bool hasPro = await settingsService.Get<bool>(SettingsKeys.ProLifeTimeBought, false).ConfigureAwait(false);
            if (hasPro)
            {
                LockedSolutions = appConfig.ProVersionLockedSolutions;
                UpdateSolutionLockStatus();
                return;
            }

            LockedSolutions = appConfig.FreeVersionLockedSolutions;
            UpdateSolutionLockStatus();
        }

        /// <summary>
        /// Sets and clears locks, unlike LockSolutions, so it corrects existing solutions when
        /// LockedSolutions changes. Example: LockedSolutions = 3 over 10 solutions locks indices 0
        /// to 2 and unlocks 3 to 9.
        /// </summary>
        private void UpdateSolutionLockStatus()
        {
            for (int i = 0; i < Solutions.Count; i++)
            {
                Solutions[i].IsLocked = i < LockedSolutions;
            }
        }

        /// <summary>
        /// Only stores the count; existing Solutions keep their lock state until
        /// UpdateSolutionLockStatus runs.
        /// </summary>
        public async Task SetLockedSettingsAsync(int lockedSolutions)
        {
            LockedSolutions = lockedSolutions;
        }

        /// <summary>
        /// Only sets locks, on a fresh list before it is published. Math.Min keeps the loop in
        /// range: LockedSolutions = 5 with 2 solutions locks both and stops.
        /// </summary>
        private void LockSolutions(List<Solution> solutions)
        {
            for (int i = 0; i < Math.Min(LockedSolutions, solutions.Count); i++)
            {
                solutions[i].IsLocked = true;
            }
        }

        /// <summary>
        /// Processes the newest camera-roll screenshot unless its capture time is not newer than
        /// the last one handled. A screenshot with no path is processed regardless of its date.
        /// Errors, including those rethrown by the OCR step, are swallowed here, and IsBusy is
        /// cleared in the finally block.
        /// </summary>
        public async Task GetLatestPicFromCamerarollAndProcessAsync()
        {
            Stream imageStream = null;
            LastScreenShot lastScreenShot = null;
            try
            {
                IsBusy = true;
                await SetStatusMessage(appResources.StatusGettingScreenshot);
                lastScreenShot = await cameraRollService.GetLastScreenShotFromCameraRoll();
                if (lastScreenShot.Date > LastProcessedScreenShotTimeStamp || lastScreenShot.Path == null)
                {
                    if (lastScreenShot.ImageStream != null)
                    {
                        imageStream = lastScreenShot.ImageStream;
                        await Task.Run(() => OcrBoardPhotoAndSetSolutionAsync(imageStream, lastScreenShot.Path)).ConfigureAwait(false);
                        // The timestamp moves forward only after processing returns without
                        // throwing, so a failed screenshot is tried again next time.
                        LastProcessedScreenShotTimeStamp = lastScreenShot.Date;
                    }
                }

                IsBusy = false;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (imageStream != null) { try { imageStream.Dispose(); } catch (Exception) { } };
                if (lastScreenShot != null) { try { lastScreenShot.Dispose(); } catch (Exception) { } };
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns false when the user cancels the picker. Otherwise the picked file is copied into
        /// a seekable memory stream before reading, and OCR failures propagate to the caller after
        /// the alert.
        /// </summary>
        public async Task<bool> PickPhotoAsync()
        {
            var photoFileResult = await MediaPicker.Default.PickPhotoAsync();

            // cancelled
            if (photoFileResult == null)
            {
                return false;
            }

            IsBusy = true;
            await using (var photoStream = await photoFileResult.OpenReadAsync())
            using (var memoryStream = await CreateMemoryStreamAsync(photoStream))
            {
                // Set before processing, so it stays true even if OCR then throws.
                ComeFromPhotoPickerOrFirstRun = true;
                await OcrBoardPhotoAndSetSolutionAsync(memoryStream, photoFileResult.FullPath).ConfigureAwait(false);
                return true;
            }
        }

        /// <summary>
        /// Selects the first unlocked solution, at index LockedSolutions. Example: 3 locked of 10
        /// selects Solutions[3]; 3 locked of 2 selects Solutions[0]. An empty list changes nothing,
        /// and the result is always true.
        /// </summary>
        public async Task<bool> SetFirstUnlockedSolutionSelected()
        {
            if (Solutions.Count > 0)
            {
                if (LockedSolutions < Solutions.Count)
                {
                    SelectedSolution = Solutions[LockedSolutions];
                }
                else
                {
                    SelectedSolution = Solutions[0];
                }
            }
            return true;
        }

        /// <summary>
        /// Core pipeline: resolve the dictionary, read the board and load its trie in parallel,
        /// keep the photo when reading reported errors, then solve. The stream is disposed in the
        /// finally block, so the caller must not use it afterwards. Every failure is shown as an
        /// alert and then rethrown.
        /// </summary>
        public async Task OcrBoardPhotoAndSetSolutionAsync(Stream boardPhotoStream, string filePath)
        {
            try
            {
                if (boardPhotoStream == null || !boardPhotoStream.CanRead)
                {
                    throw new InvalidOperationException("The provided board photo stream is null or not readable.");
                }

                IsBusy = true;
                _ocrStopwatch.Restart();
                await SetStatusMessage(appResources.StatusOCR);


                // The stored dictionary name is parsed back into the enum. A missing or unparsable
                // value falls back to the app's default dictionary.
                WfDictionary dict = await settingsService.Get<string>(SettingsKeys.Dictionary, defaultDictionary.ToString()).ConfigureAwait(false) is string dictString
                ? Enum.TryParse(dictString, out WfDictionary dictionary) ? dictionary : defaultDictionary
                : defaultDictionary;

                // OCR and trie loading do not depend on each other, so they run at the same time;
                // WhenAll waits for both and throws if either failed.
                Task<OcrResult> ocrResultTask = Task.Run(async () => { return await GetOcrResultAsync(boardPhotoStream, dict); });
                Task<Trie> trieTask = Task.Run(async () => { return await trieService.GetTrieAsync(dict); } );
                await Task.WhenAll([ocrResultTask, trieTask]).ConfigureAwait(false); ;

                var ocrResult = await ocrResultTask.ConfigureAwait(false);
                _ocrResult = ocrResult;
                _ocrStopwatch.Stop();

                // The null-conditional chain makes a missing result or missing error list count as
                // no errors.
                if (_ocrResult?.OcrErrors?.Count > 0)
                {
                    var origFileFormat = Path.GetExtension(filePath);
                    // Reading has already consumed the stream, so the copy depends on it being
                    // seekable to rewind. This must run before the finally block disposes the
                    // stream.
                    tmpErrorFilePath = await SaveStreamToTempFileAsync(boardPhotoStream, $"ErrorBoard{origFileFormat}");
                }
                
                Models.Models.Trie trie = await trieTask.ConfigureAwait(false);

                // The key is used and the solved-board counter is bumped only after solving
                // returns without throwing. Any failure above skips both; the catch below shows it
                // and passes it on to the caller.
                await Task.Run(() => SolveSolutionsAsync(_ocrResult, trie, dict)).ConfigureAwait(false);
                await UseOneKey();
                await IncrementTotalSolvedBoards();
            }
            catch(Exception ex)
            {
                await ShowAlert(appResources.Oops, ex.Message, "OK");
                throw;
            }
            finally
            {
                boardPhotoStream?.Dispose();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds the reading-error popup. It needs a prior OCR result with errors, because it uses
        /// _ocrResult and the saved photo in tmpErrorFilePath. Layout: a scrollable column of
        /// heading, photo, found errors and hints, above a row with Cancel and Send feedback
        /// buttons.
        /// </summary>
        public Popup GetPopup()
        {
            string errorMessage = _ocrResult.OcrErrorMessages();
            
            // The factory runs whenever the image loads and opens the cache file at that point, so
            // the file must still exist when the popup is shown.
            ImageSource imageSource = ImageSource.FromStream(() =>
            {
                return new System.IO.FileStream(tmpErrorFilePath, FileMode.Open, FileAccess.Read);
            }
            );

            Popup popup = new Popup();

            // The star row lets the scroll view take the leftover height, and the auto row keeps
            // the buttons at their natural height below it.
            Grid layout = new Grid
            {
                RowDefinitions =
                {
                    // Scroll view
                    new RowDefinition { Height = GridLength.Star },
                    // Buttons
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            List<View> view = new List<View>();

            view.Add(new Label
            {
                Text = $"{appResources.Oops}",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(10),
                Style = (Style)Application.Current.Resources["HelpHeadlineLabel"],
            });

            view.Add(new Image
            {
                Source = imageSource,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 200,
                WidthRequest = 200,
            });

            view.Add(new Label
            {
                Text = $"{appResources.HeresWhatWeFound}:",
                VerticalOptions = LayoutOptions.Start,
                Style = (Style)Application.Current.Resources["HelpLabel"],
            });

            view.Add(new Label
            {
                Text = $"{errorMessage}",
                VerticalOptions = LayoutOptions.Start,
                Style = (Style)Application.Current.Resources["HelpLabel"],
                FontAttributes = FontAttributes.Italic
            });

            // The tile-style hint is added only for this app and only when one of those three
            // error types is present.
            if(appConfig.SolverApp == SolverApp.WordsWithFriends)
            {
                // check if the errors contains tile style or erotic or profanity
                if (_ocrResult.OcrErrors.Any(x=> x.ErrorType == OcrErrorType.TileStyleError || x.ErrorType == OcrErrorType.OCRTileEroticFlag || x.ErrorType == OcrErrorType.OCRTileProfanityFlag))
                {
                    view.Add(new Label
                    {
                        Text = $"{appResources.MakeSure}: {SwitchOffTileStyleInfo}\n",
                        VerticalOptions = LayoutOptions.Start,
                        Style = (Style)Application.Current.Resources["HelpLabel"],
                    });
                }
            }
            view.Add(new Label
            {
                Text = $"{appResources.IfThisIsNotAGameBoard} '{appResources.Cancel}'" + "\n\n" +
                $"{appResources.IfThisIsAGameBoard} " +
                $"'{appResources.SendFeedback}' {appResources.ToSendUsAnEmail}",
                VerticalOptions = LayoutOptions.Start,
                Style = (Style)Application.Current.Resources["HelpLabel"],
            });

            VerticalStackLayout scrollViewContent = new VerticalStackLayout { Padding = new Thickness(10) };

            foreach (var item in view)
            {
                scrollViewContent.Children.Add(item);
            }

            ScrollView scrollView = new ScrollView
            {
                Content = scrollViewContent,
            };      
                     
            layout.Add(scrollView, 0, 0);

            HorizontalStackLayout buttonLayout = new HorizontalStackLayout
            {
                Padding = new Thickness(10, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 10
            };

            buttonLayout.Children.Add(new Button
            {
                Text = appResources.Cancel,
                Command = new Command(async () =>
                {
                    await popup.CloseAsync();
                    popup = null;
                }),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["WfsButton"],
            });

            // The email is sent before closing; failures are shown by the send method, so the
            // popup still closes.
            buttonLayout.Children.Add(new Button
            {
                Text = appResources.SendFeedback,
                Command = new Command(async () =>
                {
                    await SendSupportEmailRegardingOCRAsync(tmpErrorFilePath, _ocrResult.OcrErrors, _ocrResult.wfDictionary);
                    await popup.CloseAsync();
                    popup = null;
                }),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["WfsButton"],
            });
            layout.Add(buttonLayout, 0, 1);


            popup.Content = layout;
            popup.CanBeDismissedByTappingOutsideOfPopup = true;
            // Drops the captured image source when the popup closes.
            popup.Closed += (sender, e) =>
            {
                imageSource = null;
            };

            return popup;
        }

        /// <summary>
        /// Emails support with device info, using the first error's type in the subject and body
        /// and attaching the saved photo. With no errors that type is an empty string. Failures
        /// show an alert instead of propagating.
        /// </summary>
        public async Task SendSupportEmailRegardingOCRAsync(string attachmentPath, List<OcrError> ocrErrors, WfDictionary wfDictionary)
        {
            try
            {
                var deviceInfoTxt = mailSenderService.GetDeviceInfoTxt(appConfig, wfDictionary);

                var firstError = "";

                if(ocrErrors?.Count > 0)
                {
                    firstError = ocrErrors.FirstOrDefault().ErrorType.ToString();
                }

                var body =
$"Hi Support Team,\n\nThis is my device information:\n\n{deviceInfoTxt}\n\nThere was an issue {firstError} reading this image - Please fix it:";

                await mailSenderService.SendEmailAsync
                    ($"OCR-issue {firstError} in {appConfig.SolverAppNiceName}", body, new List<string>() { "support@wordsolver.example" }, attachmentPath);
            }
            catch (Exception ex)
            {
                await ShowAlert(appResources.Oops, ex.Message, "OK");
            }
        }

        /// <summary>
        /// Copies a readable stream into a new MemoryStream rewound to position 0, giving later
        /// steps a seekable stream they can read again. The caller owns and disposes the result.
        /// </summary>
        private async Task<Stream> CreateMemoryStreamAsync(Stream sourceStream)
        {
            if (sourceStream == null)
            {
                throw new ArgumentNullException(nameof(sourceStream), "The source stream is null.");
            }
            if (!sourceStream.CanRead)
            {
                throw new InvalidOperationException("The provided stream is not readable.");
            }

            var memoryStream = new MemoryStream();

            try
            {
                // Copy the source stream to the new MemoryStream
                await sourceStream.CopyToAsync(memoryStream);

                // Reset the position of the new MemoryStream to the beginning for future use
                memoryStream.Position = 0;
            }
            catch (Exception)
            {
                throw;
            }

            return memoryStream;
        }

        /// <summary>
        /// Writes the stream to the app cache under a fixed name, rewinding first when possible,
        /// and returns the full path. Because the name is fixed per extension, a new error photo
        /// replaces the previous one: File.Create truncates an existing file.
        /// </summary>
        private async Task<string> SaveStreamToTempFileAsync(Stream stream, string fileName)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream), "The provided stream is null.");
            }
            if (!stream.CanRead)
            {
                throw new InvalidOperationException("The provided stream is not readable.");
            }

            try
            {
                string tempDirectory = FileSystem.Current.CacheDirectory;
                string filePath = Path.Combine(tempDirectory, fileName);

                // If stream is seekable, move to the beginning
                if (stream.CanSeek)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                }

                using (var fileStream = File.Create(filePath))
                {
                    await stream.CopyToAsync(fileStream);
                }

                return filePath;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Replaces the bound board cells and rack tiles with those from the last OCR result, on
        /// the main thread for the bound collection. Does nothing before any photo has been read.
        /// </summary>
        public async Task UpdateCellsAndRackTilesFromOcrResultAsync()
        {
            if (_ocrResult == null)
            {
                return;
            }

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                Cells.Clear();
                Cells.AddRange(_ocrResult.BoardCells);
                RackTiles.Clear();
                RackTiles.AddRange(_ocrResult.RackTiles);
            });
        }

        /// <summary>
        /// Marketing mode or a null stream returns a canned result and skips reading entirely.
        /// </summary>
        private async Task<OcrResult> GetOcrResultAsync(Stream boardPhotoStream, WfDictionary dictionary)
        {
            if (appConfig.MarketingMode || boardPhotoStream == null)
            {
                return marketingService.GetMarketingOcrResult();
            }
            else
            {
                return await ocrService.GetOcrResultAsync(boardPhotoStream, dictionary);
            }
        }

        /// <summary>
        /// Shouldn't run on the UI thread since it blocks the UI
        /// </summary>
        private async Task SolveSolutionsAsync(OcrResult ocrResult, Trie trie, WfDictionary dictionary)
        {
            // Blanks are filtered by the user setting before solving, so the solver only sees
            // tiles it may use.
            var rackTilesToUse = await GetRackTilesToUseAsync(ocrResult.RackTiles);
            // The trie is disposed once solving ends, so each solve needs a freshly loaded trie.
            using (trie)
            {
                _solverStopwatch.Restart();
                await SetStatusMessage(appResources.StatusSolving);

                var solutions = await solverService.GetSolutionsAsync(trie, dictionary, appConfig.SolverApp, ocrResult.BonusCells, ocrResult.BoardTiles, rackTilesToUse, ocrResult.Columns, ocrResult.Rows);
                _solverStopwatch.Stop();
                // Locks are set before the list is published, so the UI never shows the leading
                // solutions unlocked.
                LockSolutions(solutions);
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    Solutions.Clear();
                    Solutions.AddRange(solutions);
                });
            }
            UpdateTimers();
        }

        public async Task SetDeletePicFromSettingsAsync()
        {
            DeletePhotoAfterUse = await settingsService.Get<bool>(SettingsKeys.DeletePic, false);
        }

        public async Task SetStatusMessage(string statusMessage)
        {
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                StatusMessage = statusMessage;
            });
        }

        /// <summary>
        /// Keeps non-blank tiles always and blanks only when UseBlanks is on, which is the default.
        /// Example: a 7-tile rack with one blank and the setting off gives 6 tiles.
        /// </summary>
        private async Task<List<RackTile>> GetRackTilesToUseAsync(List<RackTile> allRackTilesInclBlanks)
        {
            bool useBlanksSetting = await settingsService.Get<bool>(SettingsKeys.UseBlanks, true).ConfigureAwait(false);
            return allRackTilesInclBlanks.Where(rt => !rt.IsBlank || useBlanksSetting).ToList();
        }

        /// <summary>
        /// Fits a 15-cell square board into the screen width less a 30-unit margin, capped at 45%
        /// of the screen height, then derives fonts and rack cells from the board cell size.
        /// Example: a 1080×2340 px display at density 2.625 gives 411.4 − 30 = 381.4 wide against a
        /// cap of 891.4 × 0.45 = 401.1. The cell size is then 25.4, the bonus font 12.7, the tile
        /// font 14.5 and the rack cell 38.1.
        /// </summary>
        private void CalculateBoardAndRackCellWidthHeight()
        {
            double emptyMargin = 30;
            int cells = 15;
            BoardWidthHeight = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density - emptyMargin;
            double maxWidthHeightVal = 0.45;
            double maxWidthHeight = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density * maxWidthHeightVal;
            if (BoardWidthHeight > maxWidthHeight)
            {
                BoardWidthHeight = maxWidthHeight;
            }

            BoardCellWidthHeight = BoardWidthHeight / cells;
            BoardBonusFontSize = BoardCellWidthHeight / 2;
            BoardTileFontSize = BoardCellWidthHeight / 1.75;
            RackCellWidthHeight = BoardCellWidthHeight * 1.5;
            RackCellFontSize = BoardCellWidthHeight;
        }

        [RelayCommand]
        private void UnlockApp()
        {
        }

        /// <summary>
        /// Opens the game: package names first, in order, then deep links, stopping at the first
        /// that works. Otherwise it shows a not-installed alert. An app with no package names gets
        /// an info alert instead, and any exception ends the command quietly.
        /// </summary>
        [RelayCommand]
        public async Task OpenWordGameAppAsync()
        {
            try
            {
                // first find the appropriate package name
                var packageNames = await GetAppPackageName(appConfig.SolverApp);
                if (packageNames == null || packageNames.Length == 0)
                {
                    await ShowAlert("Info", "Ingen spil-URI'er fundet.", "OK");
                    return;
                }

                foreach (var packageName in packageNames)
                { // try to open with package name
                    if (await packageService.TryLaunchAppByPackageNameAsync(packageName))
                    {
                        return;
                    }
                };

                // didn't work, so try to open with deeplink
                var deepLinks = GetAppDeepLink(appConfig.SolverApp);
                // Only links the launcher reports it can open are tried, and the first one ends
                // the search.
                foreach (var deepLink in deepLinks)
                {
                    if (await Launcher.CanOpenAsync(deepLink))
                    {
                        await Launcher.OpenAsync(deepLink);
                        return;
                    }
                }

                await ShowAlert(appResources.Info, appResources.WFNotInstalled, "OK");
            }
            catch (Exception)
            {
                return;
            }
        }
        /// <summary>
        /// Order sets launch priority. Apps with no case get an empty array, so the deep-link loop
        /// does nothing for them.
        /// </summary>
        private string[] GetAppDeepLink(SolverApp solverApp)
        {
            switch (solverApp)
            {
                case SolverApp.Wordfeud:
                    return new[] { "wordfeud://" }; // Deep link til WordFeud
                case SolverApp.WordsWithFriends: // Words
                    // words://, words3://, wordswithfriends://, and wordswithfriends3://.
                    return new[] {
                        "words://",
                        "words3://",
                        "wordswithfriends://",
                        "wordswithfriends3://"
                    }; // Deep link til Words With Friends
                default:
                    return new string[0];
            }
        }

        /// <summary>
        /// Marked async but returns at once with no await. Apps with no case give null, which the
        /// caller treats as no packages.
        /// </summary>
        private async Task<string[]> GetAppPackageName(SolverApp solverApp)
        {
            switch (solverApp)
            {
                case SolverApp.Wordfeud:
                    return new string[] {
                        "com.hbwares.wordfeud.full",
                        "com.hbwares.wordfeud.free" };
                case SolverApp.WordsWithFriends:
                    return new string[] {
                        "com.zynga.words3",
                        "com.zynga.words" };
                case SolverApp.ScrabbleGo:
                    return new string[]
                    {
                        "com.pieyel.scrabble"
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Package URIs followed by a deep link for two of the apps; any other app gives null.
        /// </summary>
        private string[] GetGameURIs(SolverApp solverApp)
        {
            if (solverApp == SolverApp.Wordfeud)
            {
                return new[] { "package:com.hbwares.wordfeud.full", // Android app package names
                                 "package:com.hbwares.wordfeud.free",
                                 "package:com.hbwares.wordfeud",
                                 "wordfeud://" };
            } 
            else if (solverApp == SolverApp.WordsWithFriends)
            {
                return new[] { "package:com.zynga.words3", // Android app package names
                                 "package:com.zynga.words2",
                                 "package:com.zynga.words",
                                 "wordswithfriends://" }; // Deep link
            } 

            return null;
        }


        // Method to display alerts, on the main thread whichever thread asks
        private async Task ShowAlert(string title, string message, string cancel)
        {
            // Shell alerts must run on the UI thread; this lets background steps such as the OCR
            // catch block report errors.
            await MainThread.InvokeOnMainThreadAsync(() => Shell.Current.DisplayAlert(title, message, cancel));
        }
    }
}
