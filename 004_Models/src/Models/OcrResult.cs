/*
 * Collects board size, board cells, tiles, rack tiles, bonus cells and a WfDictionary along with a
 * list of OcrError entries. The error helpers all read that one list, so after ClearOcrErrors,
 * OcrError reports false, ShowOcrResult reports true and OcrErrorMessages returns no lines.
 */
namespace Models.Models;

public class OcrResult
{
    public bool Valid { get; set; }

    #region Errors
    public bool OcrError()
    {
        return OcrErrors.Count > 0;
    }

    public void ClearOcrErrors()
    {
        OcrErrors.Clear();
    }

    /// <summary>
    /// False as soon as any entry is BoardNotFound; other error types still allow the result to be
    /// shown.
    /// </summary>
    public bool ShowOcrResult()
    {
        return !OcrErrors.Exists(x => x.ErrorType == OcrErrorType.BoardNotFound);
    }

    /// <summary>
    /// Builds one line per error type in order of first appearance, so repeated errors are
    /// summarized once. Example: three CellTypeNotRecognized errors give one line with the count 3
    /// and the first of their messages.
    /// </summary>
    public string OcrErrorMessages()
    {
        string ocrErrorMessages = "";
        var groupedOcrErrorTypes = OcrErrors.GroupBy(x=>x.ErrorType);
        foreach (var groupedOcrErrorType in groupedOcrErrorTypes)
        {
            switch (groupedOcrErrorType.Key)
            {
                case (OcrErrorType.BoardNotFound):
                    ocrErrorMessages += "The board was not found or the image was not from a game\n"; break;
                case (OcrErrorType.RackNotFound): ocrErrorMessages += "The rack was not found \n"; break;
                case (OcrErrorType.CellTypeNotRecognized): ocrErrorMessages += $"There where {groupedOcrErrorType.Count()} issues of cell type not recognized - The first was: {groupedOcrErrorType.FirstOrDefault()?.Message}\n"; break;
                case (OcrErrorType.BoardLetterNotRecognized): ocrErrorMessages += $"There where {groupedOcrErrorType.Count()} issues of boardletter not recognized - The first was: {groupedOcrErrorType.FirstOrDefault()?.Message}\n"; break;
                case (OcrErrorType.RackLetterNotRecognized): ocrErrorMessages += $"There where {groupedOcrErrorType.Count()} issues of rackletter not recognized - The first was: {groupedOcrErrorType.FirstOrDefault()?.Message}\n"; break;
                case (OcrErrorType.BlankTileOnBoard): ocrErrorMessages += $"There where {groupedOcrErrorType.Count()} issues of blank tiles on the board - The first was: {groupedOcrErrorType.FirstOrDefault()?.Message}\n"; break;
                // Types without their own case use the first message as the issue name instead of
                // a fixed phrase.
                default: ocrErrorMessages += $"There where {groupedOcrErrorType.Count()} issues of {groupedOcrErrorType.FirstOrDefault()?.Message}\n"; break;
            }
        }

        return ocrErrorMessages;
    }

    public List<OcrError> OcrErrors { get; set; } = new List<OcrError>();
    #endregion

    public WfDictionary wfDictionary { get; set; }
    public int Columns { get; set; }
    public int Rows { get; set; }
    public string? Message { get; set; }
    public List<Cell> BoardCells { get; set; } = new List<Cell>();
    public List<Tile> BoardTiles { get; set; } = new List<Tile>();
    public List<RackTile> RackTiles { get; set; } = new List<RackTile>();
    public List<BonusCell> BonusCells { get; set; } = new List<BonusCell>();

    /// <summary>
    /// BoardCells and RackTiles get new lists when null is passed, BoardTiles and BonusCells keep
    /// their initializers, and Valid always starts true.
    /// </summary>
    public OcrResult(WfDictionary wfDictionary, List<Cell>? boardCells = null, List<RackTile>? rackTiles = null, int columns = 15, int rows = 15)
    {
        BoardCells = boardCells ?? new List<Cell>();
        RackTiles = rackTiles ?? new List<RackTile>();
        Columns = columns;
        Rows = rows;
        Valid = true;
        this.wfDictionary = wfDictionary;
    }
}
