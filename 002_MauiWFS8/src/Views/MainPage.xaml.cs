/*
 * Builds a 15x15 grid of Border cells, each holding a Label, fills them from the view model's
 * cells after a photo has been read by OCR, and draws the tiles of the selected solution on top.
 * Start-up loads the delete-pic setting and the dictionary flag first. It then builds the grid and
 * processes the latest camera-roll picture in parallel, and once both finish it either shows the
 * OCR error popup or refreshes the board. Photo picking, app-resume messages and list selection
 * all reuse the same refresh and draw methods. Those methods share _positionBorderMap and the view
 * model's _ocrResult, Cells and solution properties. Every change to the visual tree is sent to
 * the main thread.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using MauiServices.Messages;
using MauiServices.ViewModels;
using Models.Interfaces;
using Models.Models;
using System.Diagnostics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.ApplicationModel;
using ServicesWFS8.StaticData;
using MauiWFS8.Resources.Localization;
using MauiServices.Popups;
using Cell = Models.Models.Cell;


namespace MauiWFS8.Views
{
    public partial class MainPage : ContentPage
    {
        readonly BoardViewModel _viewModel;
        /// <summary>
        /// Stays null until InitBoardGridAsync has built the grid. The remove and draw methods
        /// check for null, so a call made before then changes nothing.
        /// </summary>
        Dictionary<Position, Border> _positionBorderMap;
        IAppConfig _appConfig;

        public MainPage(BoardViewModel viewModel, IAppConfig appConfig)
        {
            InitializeComponent();
            _appConfig = appConfig;

            _viewModel = viewModel;
            BindingContext = _viewModel;

            // Not awaited, so the constructor returns immediately and initialisation continues in
            // the background. IsBusy hides the board, rack and buttons until
            // UpdateUIBoardAndSolutionOnMainThreadAsync clears it, or a failure clears it and is
            // shown in an alert.
            InitializePageAsync();
            // Registration takes place in the constructor, so the page receives messages for as
            // long as it is alive. WeakReferenceMessenger holds the page only weakly, so
            // registering does not keep the page alive.
            RegisterMessages();
        }

        /// <summary>
        /// Catches any exception thrown during start-up, including an out-of-range error from grid
        /// placement. It then clears IsBusy and shows the exception message, both on the main
        /// thread.
        /// </summary>
        async Task InitializePageAsync()
        {
            try
            {
                await InitializeBoardGridFlagAndFirstPicOnCameraRollAsync();
            }
            catch (Exception ex)
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    _viewModel.IsBusy = false;
                    await DisplayAlert(AppResources.Oops, ex.Message, "OK");
                });
            }
        }

        async Task InitializeBoardGridFlagAndFirstPicOnCameraRollAsync()
        {
            _viewModel.IsBusy = true;
            await _viewModel.SetDeletePicFromSettingsAsync();
            await _viewModel.SetStatusMessage(AppResources.StatusLoading);

            // Awaited before the parallel work starts, so the dictionary flag is already set when
            // grid building and picture processing begin.
            await MainThread.InvokeOnMainThreadAsync(async () => { await _viewModel.LoadCurrentDictionaryFlagAsync(); });         // LongRunningTask - First on MainThread                    

            // Times the whole start-up, from the parallel work through the popup or board refresh,
            // and stops at the end of this method.
            _viewModel._initStopwatch.Start();

            // The two tasks run together on the thread pool. InitBoardGridAsync creates its cells
            // on the worker thread and sends every grid change to the main thread itself. Both
            // tasks must finish before _ocrResult is read below.
            var initBoardGridTask = Task.Run(() => InitBoardGridAsync(15, 15));                                                  // LongRunningTask            
            var getPicTask = Task.Run(() => _viewModel.GetLatestPicFromCamerarollAndProcessAsync());                             // LongRunningTask            
            // ConfigureAwait(false) lets the code after this point run off the UI thread. The
            // popup and refresh methods below marshal to the main thread on their own.
            await Task.WhenAll(initBoardGridTask, getPicTask).ConfigureAwait(false);

            // Makes the AppResumedMessage handler skip one resume, because that resume would
            // process the same picture again.
            _viewModel.ComeFromPhotoPickerOrFirstRun = true;

            // When _ocrResult or its error list is null, the comparison gives false, so the board
            // is refreshed without a popup.
            if (_viewModel._ocrResult?.OcrErrors?.Count > 0)
                await DisplayPopupWithOcrErrors();
            else
                await UpdateUIBoardAndSolutionOnMainThreadAsync();

            _viewModel._initStopwatch.Stop();            
        }

        /// <summary>
        /// Follows the same branch as start-up once the view model has handled the picked photo.
        /// Returns true on every path.
        /// </summary>
        public async Task<bool> PickPhotoAsync()
        {
            await _viewModel.PickPhotoAsync();

            if (_viewModel._ocrResult?.OcrErrors?.Count > 0)
                await DisplayPopupWithOcrErrors();
            else
                await UpdateUIBoardAndSolutionOnMainThreadAsync();

            return true;
        }

        /// <summary>
        /// Order matters here. Cells and rack tiles come from the OCR result first, because every
        /// border is then restyled from _viewModel.Cells. After that, the old solution overlay is
        /// cleared and the selected solution is drawn. Locked solutions and the first unlocked
        /// selection are set last.
        /// </summary>
        private async Task<bool> UpdateUIBoardAndSolutionOnMainThreadAsync()
        {
            var stopwatchUpdateUI = new Stopwatch();
            stopwatchUpdateUI.Restart();

            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                _viewModel.IsBusy = true;
                await _viewModel.SetStatusMessage(AppResources.StatusUpdating);
                await _viewModel.UpdateCellsAndRackTilesFromOcrResultAsync();   
                await UpdateGridBordersAndLabelsWithCells();                   
                                                                               
                await RemoveOldSolutionOnBoard_InBorder(_viewModel.OldSelectedSolution);
                await DrawSolutionOnBoard_InBorder(_viewModel.SelectedSolution);
                await _viewModel.GetLockedSettingsSetLockedSolutionsAsync();
                await _viewModel.SetFirstUnlockedSolutionSelected();                            
                await _viewModel.SetStatusMessage(string.Empty);
                _viewModel.IsBusy = false;
            });

            stopwatchUpdateUI.Stop();
            return true;
        }

        /// <summary>
        /// ShowPopup shows the popup and returns without waiting for it to close. The ShowOcrResult
        /// check therefore runs straight away, and when it is true the board is refreshed even
        /// though OCR errors exist.
        /// </summary>
        public async Task DisplayPopupWithOcrErrors()
        {
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                Popup popup = _viewModel.GetPopup();
                this.ShowPopup(popup);
            });

            if (_viewModel._ocrResult?.ShowOcrResult() == true)
            {
                await UpdateUIBoardAndSolutionOnMainThreadAsync();
            }
        }

        /// <summary>
        /// Called from OnAppearing, so the view model decides on every appearance whether the
        /// review popup is due.
        /// </summary>
        public async Task CheckAndDisplayReviewPopup()
        {
            if (await _viewModel.CheckToShowReviewPopup())
            {
                await DisplayReview();
            }
        }

        private async Task DisplayReview()
        {
            // The popup is obtained from the view model before switching threads, and only
            // ShowPopup runs on the main thread.
            ReviewPopup popup = await _viewModel.GetReviewPopup();
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                this.ShowPopup(popup);
            });
        }

        private void RegisterMessages()
        {
            WeakReferenceMessenger.Default.Register<AppResumedMessage>(this, async (recipient, message) =>
            {
                // The first resume after a photo pick or first run is consumed here. The flag is
                // reset, so every later resume fetches and processes the newest picture again.
                if (_viewModel.ComeFromPhotoPickerOrFirstRun)
                {
                    _viewModel.ComeFromPhotoPickerOrFirstRun = false;
                    return;
                }

                // Because of ConfigureAwait(false), the branch below may run off the UI thread.
                // Both branch targets marshal to the main thread themselves.
                await _viewModel.GetLatestPicFromCamerarollAndProcessAsync().ConfigureAwait(false);

                if (_viewModel._ocrResult?.OcrErrors?.Count > 0)
                    await DisplayPopupWithOcrErrors();
                else
                    await UpdateUIBoardAndSolutionOnMainThreadAsync();

            });

            WeakReferenceMessenger.Default.Register<DictionaryChangedMessage>(this, async (recipient, message) =>
            {
                // Reloads the flag only while the page is still bound to a BoardViewModel. The
                // same guard applies to the delete-pic handler below.
                if (this.BindingContext is BoardViewModel)
                    await _viewModel.LoadCurrentDictionaryFlagAsync().ConfigureAwait(false);
            });

            WeakReferenceMessenger.Default.Register<DeletePicChangedMessage>(this, async (recipient, message) =>
            {
                if (this.BindingContext is BoardViewModel)
                    await _viewModel.SetDeletePicFromSettingsAsync().ConfigureAwait(false);
            });

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Started without awaiting, so the review check below runs while the locked-solution
            // refresh is still in progress.
            _viewModel.GetLockedSettingsSetLockedSolutionsAsync();

            await CheckAndDisplayReviewPopup();

        }

        private async void OnDictionaryFlagImageTapped(object sender, EventArgs e)
        {
            // Tapping the dictionary flag opens the settings route. A flag change made there comes
            // back through DictionaryChangedMessage.
            await Shell.Current.GoToAsync("//settings");
        }

        private async void OnUnlockBtnClicked(object sender, EventArgs e)
        {
            await Shell.Current.GoToAsync("//purchase");
        }

        private void OnImportBtnClicked(object sender, EventArgs e)
        {
            // Started without awaiting, so the click handler returns at once while picking and OCR
            // go on.
            PickPhotoAsync();
        }

        /// <summary>
        /// Uses only the first item of the new selection. The previous overlay is restored from the
        /// cells in every case, and a locked solution is never drawn, so the board then shows only
        /// the OCR cells.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var solution = e.CurrentSelection.FirstOrDefault();
            if (solution is Solution solutionObj)
            {
                RemoveOldSolutionOnBoard_InBorder(_viewModel.OldSelectedSolution);
                if (!solutionObj.IsLocked)
                    DrawSolutionOnBoard_InBorder(solutionObj);
            }
        }

        /// <summary>
        /// For each tile of the old solution, the cell at that position is restyled exactly as
        /// UpdateGridBordersAndLabelsWithCells would do it. A position with no cell goes back to
        /// the empty style and text, and its font size is left as it was. Returns true on every
        /// path.
        /// </summary>
        private async Task<bool> RemoveOldSolutionOnBoard_InBorder(Solution oldSolution)
        {
            if (oldSolution != null && _positionBorderMap != null)
            {
                foreach (var tile in oldSolution.Tiles)
                {
                    if (_positionBorderMap.TryGetValue(tile.Position, out var border))
                    {
                        if (border.Content is Label label)
                        {
                            // GetCell can return null. The ! only silences the compiler, and both
                            // style methods handle null themselves.
                            var cell = GetCell(tile.Position);
                            label.Style = GetLabelStyle(cell!);
                            border.Style = GetBorderStyle(cell!);
                            label.Text = cell != null ? cell.Chars : "";
                            UpdateLabelFontSize(label, cell);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Overlays the letters of the solution on the board. Tiles marked ExistingBoardTile are
        /// skipped, so only newly placed letters get the solution styles. Returns true on every
        /// path, including all the early exits.
        /// </summary>
        private async Task<bool> DrawSolutionOnBoard_InBorder(Solution solution)
        {
            if (solution == null)
                return true;

            if (_positionBorderMap == null)
                return true;

            if (solution.Tiles == null)
                return true;

            foreach (var tile in solution.Tiles) 
                if (tile != null && !tile.ExistingBoardTile && _positionBorderMap != null)
                {
                    if (_positionBorderMap.TryGetValue(tile.Position, out var border))
                    {
                        if (border != null && border.Content is Label label)
                        {
                            label.Text = tile.Letter.ToString();
                            label.Style = (Style)Application.Current!.Resources["SolutionTileCell"];
                            border.Style = (Style)Application.Current!.Resources["BorderSolutionTileCell"];
                            // Resets the font to the tile size, because the cell underneath may
                            // have been showing a bonus code at the bonus font size.
                            label.FontSize = _viewModel.BoardTileFontSize;
                        }
                    }
                }

            return true;
        }
        /// <summary>
        /// Rebuilds the lookup from the AutomationId of each Border in the board grid, giving 225
        /// entries for 15x15. If two ids repeated, the indexer would let the later border replace
        /// the earlier one instead of throwing.
        /// </summary>
        private Dictionary<Position, Border> CreateMapFromPositionToBorder()
        {
            var retDict = new Dictionary<Position, Border>();
            foreach (var boardChild in wordFeudBoard.Children)    // Board only this grid-subgrids
            {
                if (boardChild is Border border)
                {
                    var position = GetPositionFromAutomationId(border.AutomationId);
                    retDict[position] = border;
                }
            }
            return retDict;
        }

        private async Task AddRowsAndColumnsToBoard(int rows, int columns)
        {
            // Empties the children and both definition lists, so a rebuild never adds to an old
            // layout.
            wordFeudBoard.Clear();
            wordFeudBoard.Children.Clear();
            wordFeudBoard.RowDefinitions.Clear();
            wordFeudBoard.ColumnDefinitions.Clear();

            // One star row per board row, so a 15x15 board gets 15 star rows. The same applies to
            // columns below. Cells are placed at indices 0..14, and the range check in
            // InitBoardGridAsync compares against these counts.
            for (int i = 0; i < rows; i++) 
            {
                wordFeudBoard.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }

            for (int i = 0; i < columns; i++) 
            {
                wordFeudBoard.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
        }

        /// <summary>
        /// The caller decides the size. Views are created on the calling worker thread, and only
        /// adding them to the grid runs on the main thread. Positions come back from each
        /// AutomationId; for example, x=3 and y=7 give "idx3y7", which is placed at row 7, column
        /// 3.
        /// </summary>
        private async Task InitBoardGridAsync(int rows, int columns)
        {
            Stopwatch stopwatchInitBoard = new Stopwatch();
            stopwatchInitBoard.Start();

            await MainThread.InvokeOnMainThreadAsync(async () => { await AddRowsAndColumnsToBoard(rows, columns); }).ConfigureAwait(false); // The grid is changed on the UI thread

            // Create
            var borderLabelViews = new List<View>();
            for (int x = 0; x < columns; x++)
            {
                for (int y = 0; y < rows; y++)
                {
                    borderLabelViews.Add(CreateEmptyBorderLabel(x, y));
                }
            }

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                foreach (var borderLabelView in borderLabelViews)
                {
                    var position = GetPositionFromAutomationId(borderLabelView.AutomationId);
                    // Throws inside the main-thread action. The exception reaches
                    // InitializePageAsync, which shows it as an alert.
                    if (position.Y >= wordFeudBoard.RowDefinitions.Count || position.X >= wordFeudBoard.ColumnDefinitions.Count)
                    {
                        throw new ArgumentOutOfRangeException($"Position ({position.X}, {position.Y}) is out of range for the grid.");
                    }
                    wordFeudBoard.SetRow(borderLabelView, position.Y);
                    wordFeudBoard.SetColumn(borderLabelView, position.X);
                    wordFeudBoard.Children.Add(borderLabelView);
                }
            });

            // Built only after every border has been added, so the map covers the whole grid.
            _positionBorderMap = CreateMapFromPositionToBorder();

            stopwatchInitBoard.Stop();
        }

        /// <summary>
        /// The label and border are both sized from BoardCellWidthHeight and start with the empty
        /// styles, so cells stay blank until UpdateGridBordersAndLabelsWithCells restyles them.
        /// </summary>
        private Border CreateEmptyBorderLabel(int x, int y)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = _viewModel.BoardCellWidthHeight,
                HeightRequest = _viewModel.BoardCellWidthHeight,
                Text = "",
                Style = GetLabelStyle(null)
            };
            // A value set locally takes precedence over any FontSize setter in the EmptyCell
            // style.
            label.FontSize = _viewModel.BoardTileFontSize;  

            var border = new Border
            {
                Content = label,
                MinimumHeightRequest = _viewModel.BoardCellWidthHeight,
                MinimumWidthRequest = _viewModel.BoardCellWidthHeight,
                WidthRequest = _viewModel.BoardCellWidthHeight,
                HeightRequest = _viewModel.BoardCellWidthHeight,
                AutomationId = GetAutomationId(x, y),
                Style = GetBorderStyle(null)
            };

            return border;
        }

        private string GetAutomationId(int x, int y)
        {
            // x is the column and y is the row. GetPositionFromAutomationId parses this exact
            // shape back into a Position.
            return $"idx{x}y{y}";
        }

        /// <summary>
        /// Splitting "idx3y12" on 'y' gives "idx3" and "12", and removing "idx" leaves x=3 and
        /// y=12. An id with no 'y', an extra 'y' or a non-numeric part throws ArgumentException.
        /// </summary>
        private Position GetPositionFromAutomationId(string automationId)    // idx1y2 
        {
            var parts = automationId.Split('y');
            if (parts.Length != 2)
            {
                throw new ArgumentException("Invalid label automation ID format.", nameof(automationId));
            }

            if (!int.TryParse(parts[0].Replace("idx", ""), out int x) || !int.TryParse(parts[1], out int y))
            {
                throw new ArgumentException("Could not parse coordinates from label automation ID.", nameof(automationId));
            }

            return new Position(x, y);
        }

        /// <summary>
        /// Restyles every Border that holds a Label in the board grid from its matching cell. Any
        /// other child is skipped. Returns true on every path.
        /// </summary>
        private async Task<bool> UpdateGridBordersAndLabelsWithCells()
        {
            foreach (var child in wordFeudBoard.Children)   // Only Board - not Rack
            {
                if (child is Border border)
                {
                    if (border.Content is Label label)
                    {
                        var pos = GetPositionFromAutomationId(border.AutomationId);
                        var cell = GetCell(pos);
                        label.Style = GetLabelStyle(cell!);
                        border.Style = GetBorderStyle(cell!); 
                        label.Text = cell != null ? cell.Chars : "";
                        UpdateLabelFontSize(label, cell);
                    }
                }
            }
            return true;
        }

        private Cell? GetCell(Position position)
        {
            // A linear search of Cells, so a full refresh runs one search per border. The first
            // match wins, and null means no cell exists at that position.
            return _viewModel.Cells.Where(c => c.Y == position.Y && c.X == position.X).FirstOrDefault();
        }

        /// <summary>
        /// A null cell leaves the current font size unchanged. Codes listed in Constants.BonusTiles
        /// get the bonus size, and every other text gets the tile size.
        /// </summary>
        private void UpdateLabelFontSize(Label label, Cell? cell)
        {
            if (cell == null)
                return;
            if (Constants.BonusTiles.Contains(cell.Chars))
                label.FontSize = _viewModel.BoardBonusFontSize;
            else
                label.FontSize = _viewModel.BoardTileFontSize;
        }

        /// <summary>
        /// The six bonus codes each map to their own style. Any other text, such as a letter, gets
        /// TileCell, and null gets EmptyCell. Every key must exist in the application resources,
        /// because a missing key throws on lookup.
        /// </summary>
        private Style GetLabelStyle(Cell? cell)
        {
            if (cell == null)
                return (Style)Application.Current!.Resources["EmptyCell"];

            switch (cell.Chars)
            {
                case "DL":
                    return (Style)Application.Current!.Resources["DLCell"];

                case "TL":
                    return (Style)Application.Current!.Resources["TLCell"];

                case "DW":
                    return (Style)Application.Current!.Resources["DWCell"];

                case "TW":
                    return (Style)Application.Current!.Resources["TWCell"];

                case "QL":
                    return (Style)Application.Current!.Resources["QLCell"];

                case "QW":
                    return (Style)Application.Current!.Resources["QWCell"];

                default:
                    return (Style)Application.Current!.Resources["TileCell"];
            }
        }
        /// <summary>
        /// Mirrors GetLabelStyle with the Border-prefixed keys. Both switches must list the same
        /// codes, or the label and the border of a cell will disagree.
        /// </summary>
        private Style GetBorderStyle(Cell? cell)
        {
            if (cell == null)
                return (Style)Application.Current!.Resources["BorderEmptyCell"];

            switch (cell.Chars)
            {
                case "DL":
                    return (Style)Application.Current!.Resources["BorderDLCell"];

                case "TL":
                    return (Style)Application.Current!.Resources["BorderTLCell"];

                case "DW":
                    return (Style)Application.Current!.Resources["BorderDWCell"];

                case "TW":
                    return (Style)Application.Current!.Resources["BorderTWCell"];

                case "QL":
                    return (Style)Application.Current!.Resources["BorderQLCell"];

                case "QW":
                    return (Style)Application.Current!.Resources["BorderQWCell"];

                default:
                    return (Style)Application.Current!.Resources["BorderTileCell"];
            }
        }
    }
}
