/*
 * Names the ways reading a screenshot can fail, from a missing board or rack to tiles carrying a
 * flag.
 */
namespace Models.Models;
public enum OcrErrorType
{
    Unknown,
    BoardNotFound,
    RackNotFound,
    CellTypeNotRecognized,
    BoardLetterNotRecognized,
    RackLetterNotRecognized,
    BlankTileOnBoard,
    TileStyleError,
    OCRTileEroticFlag,
    OCRTileProfanityFlag
}
