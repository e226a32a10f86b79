/*
 * Declares the SkiaSharp pipeline that reads a game screenshot. It finds the board rectangle and
 * its grid cells, then classifies each cell as a CellTypeEnm from pixel colors sampled at chosen
 * positions, using the lists in ColorSet. It also finds the rack cells relative to the board's
 * cells. For OCR it prepares single-cell bitmaps: black-and-white preprocessing, removal of
 * borders and point numbers, and cropping to the letter. The remaining members turn streams into
 * bitmaps, crop, draw rectangles or positions for inspection, and save bitmaps to files.
 */
using Models.Models;
using SkiaSharp;

namespace Models.Interfaces;
public interface IImageService2
{
    IColorSet ColorSet { get; }
    Task<RectanglePlus> GetBoardRectangleAsync(SKBitmap sKBitmap);
    Task<GridCellDictionary> GetBoardGridCellDictionary(SKBitmap sKBitmap);
    SKRectI GetBoardLetterRectangle(SKRectI cellRectangle);
    List<SKRectI> GetCellRectanglesToPaint(SKBitmap cellBitmap);
    List<SKRectI> GetCellRectanglesToPaint(SKRectI cellRectangle, SKRectI letterRectangle);
    CellTypeEnm GetBoardCellType(SKBitmap boardBitmap, SKRectI letterRectangle, GridCellDictionary gridCells, int x, int y);
    bool IsBlank(SKBitmap preProcessedBWNotCroppedLetterBitmap);
    SKColor GetPixelColorToAccessBoardCellType(SKBitmap boardBitmap, SKRectI letterRectangle);
    int GetLinePosition(bool isColor, List<SKColor> color, Direction direction, bool forwards, SKBitmap bitmap, int xMin, int xMax, int yMin, int yMax, decimal colorPercentage, int colorThreshold = 20);
    Task<GridCellDictionary> GetRackGridCellDictionary(SKBitmap screenshotSKBitmap, GridCellDictionary boardCellDictionary);
    CellTypeEnm GetRackTileCellTypeEnm(SKBitmap screenSKBitmap, SKRectI rackTileRect);
    Task<SKBitmap> PreProcessCellForOCRNoCrop(SKBitmap cellBitmap, bool useUmlauts);
    SKBitmap RemoveBlackBorders(SKBitmap bitmap, bool useUmlauts);
    SKBitmap PaintPixelsNearPointsWhite(SKBitmap bitmap);
    Task<SKBitmap> CleanCellFromBordersAndPoints(SKBitmap bwCellBitmap, bool useUmlauts);
    SKBitmap CropToLetter(SKBitmap bwLetterBitmap);
    SKBitmap CropImage(SKBitmap source, SKRectI rectangle);
    Task<SKBitmap> ConvertStreamToBitmapAsync(Stream imageStream);
    bool SaveSKBitmapToFile(string path, SKBitmap skBitmap, int x, int y, string boardName, string type);
    Task<SKBitmap> DrawRectangleAsync(SKRectI rectangle, SKBitmap sKBitmap, SKColor skColor);
    Position GetPositionToAccesCellType(SKRectI letterRectangle);
    List<Position> GetPositionsToAccesCellType(SKRectI letterRectangle);
    Task<SKBitmap> DrawPosition(Position position, SKBitmap sKBitmap, SKColor skColor);
}
