using Models.Interfaces;
using Models.Models;
using Models.StaticData;
using SkiaSharp;


namespace ServicesWFS8.Services
{
    /// <summary>
    /// Reads a screenshot into an OcrResult. It locates the board grid, then matches each board
    /// cell and rack tile against the stored letter pattern of each whitelisted letter.
    /// </summary>
    public class OcrServiceMunchs : OcrServiceBase
    {
        private ILetterPatternService _letterPatternService;
        private IAppConfig _appConfig;


        public OcrServiceMunchs(IImageService2 imageService, ILetterPatternService letterPatternService, IAppConfig appConfig) : base(imageService)
        {

            _letterPatternService = letterPatternService;
            _appConfig = appConfig;

        }

        /// <summary>
        /// On a screenshot without a board it returns at once with Valid false and one
        /// BoardNotFound error. Otherwise rows and columns come from the detected grid and replace the
        /// 15 by 15 given at construction.
        /// </summary>
        public override async Task<OcrResult> GetOcrResultAsync(Stream screenshotPhotoStream, WfDictionary wfDictionary)
        {
            await InitializeDictionaryAndWhiteListAsync(wfDictionary);

            // this is what we need to return
            OcrResult ocrResult = new OcrResult(wfDictionary, null, null, 15, 15);

            // convert stream to SKBitmap and find the grid lines
            using SKBitmap screenSKBitmap = await imageService.ConvertStreamToBitmapAsync(screenshotPhotoStream);

            // this must set the GridCellDictionary because of water marks ("W")
            GridCellDictionary gridCellDict = await imageService.GetBoardGridCellDictionary(screenSKBitmap);

            // Validate the screenshot image
            if (!gridCellDict.IsValidBoard())
            {
                ocrResult.Valid = false;
                ocrResult.Message = "Not a WF picture";
                ocrResult.OcrErrors.Add(new OcrError(OcrErrorType.BoardNotFound, "Board not found"));

                // nothing to worry about - it can also be a regular screenshot (e.g. top 100)
                // return right away with empty picture and ocrResult.Valid = false; 
                return ocrResult;
            }

            // set size
            ocrResult.Columns = gridCellDict.ColumnCount();
            ocrResult.Rows = gridCellDict.RowCount();


            bool useUmlauts = WordfeudDictionaryHelper.UseUmlauts(wfDictionary);

            await ProcessBoardCellsAsync(screenSKBitmap, gridCellDict, ocrResult, useUmlauts);

            await ProcessRackTilesAsync(screenSKBitmap, ocrResult, gridCellDict, useUmlauts);

            return ocrResult;
        }

        /// <summary>
        /// Returns "*" for a blank cell and a single letter when a pattern matches. It returns ""
        /// when nothing matches or any step throws.
        /// </summary>
        protected override async Task<string> ImageProcessAndOcrCell(SKBitmap screenSKBitmap, SKRectI letterRectangle, SKRectI cellRectangle, int x, int y, bool useUmlauts)
        {
            // crop out the appropriate square for the board cell or tile square
            using (SKBitmap cellSKBitmap = imageService.CropImage(screenSKBitmap, cellRectangle))
            {
                string result = "";
                SKBitmap preProcessedCell = null;
                try
                {
                    preProcessedCell = await imageService.PreProcessCellForOCRNoCrop(cellSKBitmap, useUmlauts).ConfigureAwait(false);
                    if (imageService.IsBlank(preProcessedCell))
                    {
                        return "*";
                    }

                    using (SKBitmap croppedLetterBitmap = imageService.CropToLetter(preProcessedCell))
                    {
                        result = await DoMunchsOcr(croppedLetterBitmap).ConfigureAwait(false);
                        // The " " that DoMunchsOcr gives for no match becomes "" here, and that is
                        // what triggers the debug images.
                        result = result?.Trim();
                        if (result == "" && _appConfig.SaveDebugImages)
                        {
                            await CropAndSaveDebugImage(screenSKBitmap, cellRectangle, x, y, "Raw", "Error");
                            await SaveDebugImage(preProcessedCell, x, y, "PreProcessed", "Error");
                            await SaveDebugImage(croppedLetterBitmap, x, y, "Cropped", "Error");
                        }
                        return result;
                    }
                }
                catch (Exception)
                {
                    return "";
                }
                finally
                {
                    // Runs on every exit, including the early "*" return and the exception path.
                    preProcessedCell?.Dispose(); // dispose the first preprocessed cell
                }
            }
        }

        /// <summary>
        /// The first whitelisted letter whose pattern matches wins, so whitelist order decides
        /// between letters with similar patterns.
        /// </summary>
        private async Task<string> DoMunchsOcr(SKBitmap croppedbwLetterSKBitmap)
        {
            // (from when we were using the munch method - need to match white list from SaveGreyscaleOCRSamples)
            foreach (char letter in WhiteList)
            {
                if (await _letterPatternService.IsThisLetterAsync(letter.ToString(), croppedbwLetterSKBitmap))
                {
                    return letter.ToString();
                }
            }
            return " ";
        }
    }
}
