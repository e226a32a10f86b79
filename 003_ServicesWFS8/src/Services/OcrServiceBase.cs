/*
 * Turns a board screenshot into an OcrResult. Image analysis is delegated to imageService, and
 * letter reading is left to subclasses through ImageProcessAndOcrCell.
 * InitializeDictionaryAndWhiteListAsync has to run before the cell passes, because every tile is
 * built from the WfDictionary field. ProcessBoardCellsAsync walks the columns in parallel and
 * passes each cell to ProcessSingleBoardCellAsync, which sorts it by type into BoardTiles,
 * BonusCells, BoardCells or OcrErrors. ProcessRackTilesAsync checks the rack position and reads
 * all rack slots concurrently, and the concurrent writes to the shared result lists are made under
 * _lock.
 */
using Models.Interfaces;
using Models.Models;
using Models.StaticData;
using SkiaSharp;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using WordfeudDictionaries;

namespace ServicesWFS8.Services
{
    public abstract class OcrServiceBase : IOcrService
    {
        protected readonly IImageService2 imageService;
        /// <summary>
        /// WhiteList and TesseractLanguage are filled from the dictionary by
        /// InitializeDictionaryAndWhiteListAsync and are protected so that subclasses can read
        /// them.
        /// </summary>
        protected string WhiteList;
        protected string BlackList;
        protected WfDictionary WfDictionary;
        protected SolverApp SolverApp;
        protected string TesseractLanguage;

        public abstract Task<OcrResult> GetOcrResultAsync(Stream screenshotPhotoStream, WfDictionary wfDictionary);
        /// <summary>
        /// Returns the text read from one cell. Callers treat an empty string as not recognized
        /// and, on the board, "*" as a blank tile; the rack path passes the tile rectangle as both
        /// rectangles, with y = 0.
        /// </summary>
        protected abstract Task<string> ImageProcessAndOcrCell(SKBitmap screenSKBitmap, SKRectI letterRectangle, SKRectI cellRectangle, int x, int y, bool useUmlauts);

        // Thread-safe object for synchronization
        private readonly object _lock = new object();

        protected OcrServiceBase(IImageService2 imageService)
        {
            this.imageService = imageService;
        }


        /// <summary>
        /// Contains no await, so it runs synchronously and the returned task is already complete.
        /// Calling it again replaces all three values for the new dictionary.
        /// </summary>
        protected async Task InitializeDictionaryAndWhiteListAsync(WfDictionary wfDictionary)
        {
            WfDictionary = wfDictionary;
            WhiteList = WordfeudDictionaryHelper.GetCharacterWhiteListForOcr(WfDictionary);
            TesseractLanguage = WordfeudDictionaryHelper.GetTesseractLanguage(WfDictionary);
        }

        /// <summary>
        /// Fills and returns the same ocrResult it was given; its Rows and Columns bound the scan.
        /// </summary>
        protected async Task<OcrResult> ProcessBoardCellsAsync(
    SKBitmap screenSKBitmap,
    GridCellDictionary gridCells,
    OcrResult ocrResult,
    bool useUmlauts)
        {
            int rows = ocrResult.Rows;
            int cols = ocrResult.Columns;

            // Use Parallel.ForEachAsync to process the columns in parallel
            try
            {
                // Runs one task per column and reads the rows inside a column in order, so a 15 by
                // 15 board gives 15 tasks of 15 cells each. Columns finish in any order, so
                // entries in the result lists do not follow board position.
                await Parallel.ForEachAsync(Enumerable.Range(0, cols), async (x, ct) =>
                {
                    for (int y = 0; y < rows; y++)
                    {
                        await ProcessSingleBoardCellAsync(screenSKBitmap, gridCells, x, y, ocrResult, useUmlauts)
                            .ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // After a failure, columns not yet started may be skipped. The partly filled
                // result is still returned, with an error that records the failure.
                Console.WriteLine($"Error processing board cells: {ex.Message}");
                ocrResult.OcrErrors.Add(new OcrError(OcrErrorType.Unknown, $"Error processing board cells: {ex.Message}"));
            }

            return ocrResult;
        }

        // Function to process a single cell asynchronously
        protected async Task<bool> ProcessSingleBoardCellAsync(SKBitmap screenshotSKBitmap, GridCellDictionary gridCells, int x, int y, OcrResult ocrResult, bool useUmlauts)
        {

            // A point missing from the dictionary yields default(SKRectI) instead of throwing.
            SKRectI cellRectangle = gridCells.GridCellDict.GetValueOrDefault(new SKPoint(x, y));
            SKRectI letterRectangle = imageService.GetBoardLetterRectangle(cellRectangle);

            CellTypeEnm cellType = imageService.GetBoardCellType(screenshotSKBitmap, letterRectangle, gridCells, x, y);

            // Chars decides whether the cell is kept. The letter and bonus branches set it, while
            // Empty and unrecognized cells leave it null and are not added to BoardCells.
            Cell boardCell = new Cell { X = x, Y = y };

            switch (cellType)
            {
                case CellTypeEnm.Letter:
                    string letterInCell = await ImageProcessAndOcrCell(screenshotSKBitmap, letterRectangle, cellRectangle, x, y, useUmlauts);
                    // An empty reading still adds a tile below, with '\0' as its char because
                    // FirstOrDefault returns that on an empty string. The BoardLetterNotRecognized
                    // error is what marks it.
                    if (letterInCell == "")
                    {
                        lock (_lock)
                            ocrResult.OcrErrors.Add(new OcrError(OcrErrorType.BoardLetterNotRecognized, $"Board-Letter not recognized at {x},{y}"));
                    }
                    // A "*" is reported here but still becomes a tile below, with '*' as its char,
                    // marked as existing and not blank.
                    if (letterInCell == "*")
                    {
                        lock (_lock)
                            ocrResult.OcrErrors.Add(new OcrError(OcrErrorType.BlankTileOnBoard, $"Blank tile on board at {x},{y}"));
                    }

                    string letter = letterInCell?.Trim();
                    boardCell.Chars = letter;

                    bool blank = false;
                    bool existingBoardTile = true;
                    // Only the first character goes into the tile, while Chars keeps the whole
                    // trimmed text, so a reading of "IJ" gives tile 'I' and cell "IJ". A null
                    // reading passes a null char.
                    Tile tile = new Tile(letter?.FirstOrDefault(), new Position(x, y), existingBoardTile, blank, SolverApp, WfDictionary);

                    lock (_lock)
                        ocrResult.BoardTiles.Add(tile);
                    break;

                case CellTypeEnm.Empty:
                    boardCell.Chars = null;
                    break;

                case CellTypeEnm.TL:
                case CellTypeEnm.DL:
                case CellTypeEnm.TW:
                case CellTypeEnm.DW:
                case CellTypeEnm.CenterStartStar:
                case CellTypeEnm.MarketingWordfeudCenterPosition:
                    // Bonus cells keep the enum name as their text, e.g. "TL".
                    boardCell.Chars = cellType.ToString();
                    lock (_lock)
                        ocrResult.BonusCells.Add(new BonusCell(cellType, x, y));
                    break;

                default:
                    lock (_lock)
                        ocrResult.OcrErrors.Add(new OcrError(OcrErrorType.CellTypeNotRecognized, $"CellType not recognized at {x},{y}"));
                    break;
            }

            if (boardCell.Chars != null)
            {
                lock (_lock)
                    ocrResult.BoardCells.Add(boardCell);
            }

            // Always returns true. An exception thrown here, for example by the OCR call, reaches
            // the catch in ProcessBoardCellsAsync.
            return true;
        }

        protected async Task ProcessRackTilesAsync(SKBitmap screenSKBitmap, OcrResult ocrResult, GridCellDictionary boardGridCellDictionary, bool useUmlauts)
        {
            GridCellDictionary rackCellDict = await imageService.GetRackGridCellDictionary(screenSKBitmap, boardGridCellDictionary);

            // If the rack layout is invalid, the rack is skipped entirely: RackTiles stays empty
            // and only RackNotFound is recorded.
            if (!ValidateRackCellDict(rackCellDict, boardGridCellDictionary))
            {
                ocrResult.OcrErrors.Add(new OcrError(OcrErrorType.RackNotFound, "Rack position not found"));
                return;
            }

            List<Task> processRack = new List<Task>();

            // Parallele Verarbeitung jedes Rack-Steins
            foreach (var kvp in rackCellDict.GridCellDict)
            {
                var rackTileRect = kvp.Value;
                int x = (int)kvp.Key.X;
                // x comes from the key's X and is used only for error texts and the OCR call. All
                // tile tasks start before any of them is awaited.
                processRack.Add(ProcessSingleRackTile(screenSKBitmap, rackTileRect, x, ocrResult, useUmlauts));
            }

            // Unlike the board pass, there is no catch here, so an exception from any rack tile
            // reaches the caller once all tasks have ended.
            await Task.WhenAll(processRack);
        }

        /// <summary>
        /// Screen y grows downward, so a rack below the board has the larger y. The rack must start
        /// at or below the board's bottom and be at least half a board cell tall: with cells 60
        /// high, a rack 29 high fails (58 &lt; 60) and one 30 high passes. With an empty board
        /// dictionary the cell height is 0, so the height test passes.
        /// </summary>
        private bool ValidateRackCellDict(GridCellDictionary rackCellDict, GridCellDictionary boardGridCellDictionary)
        {
            // if rackCellDict.TopY is placed above the bottom of the grid then not valid
            if (rackCellDict.TopY() < boardGridCellDictionary.BottomY())
                return false;

            // rack bottom has to be below grid
            if (rackCellDict.BottomY() < boardGridCellDictionary.BottomY())
                return false;

            if (rackCellDict.BottomY() < rackCellDict.TopY())
                return false;

            if (rackCellDict.LeftX() > rackCellDict.RightX())
                return false;

            int rackHeight = (rackCellDict.BottomY() - rackCellDict.TopY());

            int gridHeight = boardGridCellDictionary.GridCellDict.Values.FirstOrDefault().Height;

            if (2 * rackHeight < gridHeight)
                return false;

            return true;
        }

        /// <summary>
        /// Classifies the slot from its letter rectangle, while OCR runs on the whole tile
        /// rectangle. An Empty slot adds nothing, so RackTiles holds only the slots classed as
        /// letters.
        /// </summary>
        protected async Task<bool> ProcessSingleRackTile(SKBitmap screenSKBitmap, SKRectI rackTileRect, int x, OcrResult ocrResult, bool useUmlauts)
        {
            SKRectI boardLetterRect = imageService.GetBoardLetterRectangle(rackTileRect);

            var cellType = imageService.GetRackTileCellTypeEnm(screenSKBitmap, boardLetterRect);

            RackTile rackTile;

            switch (cellType)
            {
                case CellTypeEnm.Letter:
                    // Cropping the rack tile
                    using (var croppedBitmap = imageService.CropImage(screenSKBitmap, rackTileRect))
                    {
                        // The text is trimmed before the empty check, so a reading of only spaces
                        // also counts as not recognized. A null reading stays null and is not
                        // flagged.
                        string letterInCell = (await ImageProcessAndOcrCell(screenSKBitmap, rackTileRect, rackTileRect, x, 0, useUmlauts))?.Trim();

                        if (letterInCell == "")
                        {
                            lock (_lock)
                                ocrResult.OcrErrors.Add(new OcrError(OcrErrorType.RackLetterNotRecognized, $"Rack-Letter not recognized at position {x}"));
                        }

                        // The tile is added even when its letter was not recognized, holding the
                        // empty text.
                        rackTile = new RackTile(letterInCell);

                        lock (_lock)
                            ocrResult.RackTiles.Add(rackTile);
                    }
                    break;

                case CellTypeEnm.Empty:
                    break;

                default:
                    lock (_lock)
                        ocrResult.OcrErrors.Add(new OcrError(OcrErrorType.CellTypeNotRecognized, $"CellType not recognized in Rack at {x},0"));
                    break;
            }

            return true;
        }




        /// <summary>
        /// These two debug helpers write a cropped area or a whole bitmap to a fixed folder through
        /// imageService. Neither awaits anything, so both run synchronously.
        /// </summary>
        protected async Task CropAndSaveDebugImage(SKBitmap bitmap, SKRectI rect, int x, int y, string device, string label)
        {
            var cellsPath = @"C:\Cells\";
            using (var croppedBitmap = imageService.CropImage(bitmap, rect))
            {
                imageService.SaveSKBitmapToFile(cellsPath, croppedBitmap, x, y, device, label);
            }
        }

        protected async Task SaveDebugImage(SKBitmap bitmap, int x, int y, string device, string label)
        {
            var cellsPath = @"C:\Cells\";
            imageService.SaveSKBitmapToFile(cellsPath, bitmap, x, y, device, label);
        }

    }
}
