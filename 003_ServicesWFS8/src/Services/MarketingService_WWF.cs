/*
 * Builds a fixed OcrResult for a 15 by 15 board without reading any image: a rack of seven
 * letters, placed letters forming three crossing words, and the full bonus-square layout. Each
 * placed letter and each bonus square is recorded twice, once in a typed list (BoardTiles or
 * BonusCells) and once as a text Cell in BoardCells. OcrServiceBase gives letter and bonus cells
 * the same shape, so consumers can handle this result like one read from a screenshot.
 */
using Models.Interfaces;
using Models.Models;
using Models.StaticData;
using SkiaSharp;

namespace ServicesWFS8.Services
{
    /// <summary>
    /// Holds no state, and each call builds a new object, so a caller can change the result without
    /// affecting later calls.
    /// </summary>
    public class MarketingService_WWF : IMarketingService
    {

        /// <summary>
        /// Nothing is read from a screenshot and no OcrErrors are added, so code that checks the
        /// error list sees a result without errors.
        /// </summary>
        public OcrResult GetMarketingOcrResult()
        {
            // Every x and y used below lies between 0 and 14.
            var ocrResult = new OcrResult(WfDictionary.ENABLE, null, null, 15, 15);
            // Seven rack letters, stored in this order as strings, the same form
            // ProcessSingleRackTile passes to RackTile from its OCR text.
            ocrResult.RackTiles.Add(new RackTile("M"));
            ocrResult.RackTiles.Add(new RackTile("P"));
            ocrResult.RackTiles.Add(new RackTile("U"));
            ocrResult.RackTiles.Add(new RackTile("T"));
            ocrResult.RackTiles.Add(new RackTile("R"));
            ocrResult.RackTiles.Add(new RackTile("H"));
            ocrResult.RackTiles.Add(new RackTile("I"));

            // Each tile is paired with a Cell of the same letter and coordinates, so BoardTiles
            // and BoardCells have to be edited together. In the Tile arguments, true means the
            // cell holds a letter and false means it is not a blank; SolverApp is left None.
            // Words run along row 7 and down columns 5 and 8.
            ocrResult.BoardTiles.Add(new Tile('W', new(5, 7), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("W", 5, 7));
            // Row 7 from x = 5 to x = 9 reads W, O, R, D, S. The R at (7,7) sits on the centre
            // square, so the bonus list below has no entry there.
            ocrResult.BoardTiles.Add(new Tile('O', new(6, 7), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("O", 6, 7));
            ocrResult.BoardTiles.Add(new Tile('R', new(7, 7), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("R", 7, 7));
            ocrResult.BoardTiles.Add(new Tile('D', new(8, 7), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("D", 8, 7));
            ocrResult.BoardTiles.Add(new Tile('S', new(9, 7), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("S", 9, 7));
            // Column 5 continues down from the W at (5,7) with I, T, H, making WITH. The W is
            // shared with the row word and is listed only once.
            ocrResult.BoardTiles.Add(new Tile('I', new(5, 8), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("I", 5, 8));
            ocrResult.BoardTiles.Add(new Tile('T', new(5, 9), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("T", 5, 9));
            ocrResult.BoardTiles.Add(new Tile('H', new(5, 10), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("H", 5, 10));
            // Column 8 runs F, R, I, E, N from y = 2 to 6, then uses the D already placed at (8,7)
            // and ends with the S at (8,8), spelling FRIENDS.
            ocrResult.BoardTiles.Add(new Tile('F', new(8, 2), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("F", 8, 2));
            ocrResult.BoardTiles.Add(new Tile('R', new(8, 3), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("R", 8, 3));
            ocrResult.BoardTiles.Add(new Tile('I', new(8, 4), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("I", 8, 4));
            ocrResult.BoardTiles.Add(new Tile('E', new(8, 5), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("E", 8, 5));
            ocrResult.BoardTiles.Add(new Tile('N', new(8, 6), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("N", 8, 6));
            // No second tile is added at (8,7) for column 8, because the row-7 D already occupies
            // that square.
            ocrResult.BoardTiles.Add(new Tile('S', new(8, 8), true, false, SolverApp.None, WfDictionary.Dutch));
            ocrResult.BoardCells.Add(new Cell("S", 8, 8));

            // Bonus squares follow, grouped by row y from 0 to 14, with x ascending in each row.
            // Each BonusCell is matched by a Cell whose text is the enum name, the same text
            // ProcessSingleBoardCellAsync gives bonus cells through ToString.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL,0 ,0 ));
            ocrResult.BoardCells.Add(new Cell("TL", 0, 0));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 4, 0));
            ocrResult.BoardCells.Add(new Cell("TW", 4, 0));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 7, 0));
            ocrResult.BoardCells.Add(new Cell("DL", 7, 0));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 10, 0));
            ocrResult.BoardCells.Add(new Cell("TW", 10, 0));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 14, 0));
            ocrResult.BoardCells.Add(new Cell("TL", 14, 0));

            // The layout is symmetric. A square at (x, y) has the same type at (14 - x, y), (x, 14
            // - y) and (y, x); for example, TL at (5,1) is matched by TL at (9,1), (5,13) and
            // (1,5). Keeping that symmetry means an edit here needs matching edits in up to seven
            // other places.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 1, 1));
            ocrResult.BoardCells.Add(new Cell("DL", 1, 1));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 5, 1));
            ocrResult.BoardCells.Add(new Cell("TL", 5, 1));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 9, 1));
            ocrResult.BoardCells.Add(new Cell("TL", 9, 1));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 13, 1));
            ocrResult.BoardCells.Add(new Cell("DL", 13, 1));

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 2, 2));
            ocrResult.BoardCells.Add(new Cell("DW", 2, 2));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 6, 2));
            ocrResult.BoardCells.Add(new Cell("DL", 6, 2));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 8, 2));
            ocrResult.BoardCells.Add(new Cell("DL", 8, 2));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 12, 2));
            ocrResult.BoardCells.Add(new Cell("DW", 12, 2));

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 3, 3));
            ocrResult.BoardCells.Add(new Cell("TL", 3, 3));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 7, 3));
            ocrResult.BoardCells.Add(new Cell("DW", 7, 3));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 11, 3));
            ocrResult.BoardCells.Add(new Cell("TL", 11, 3));

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 0, 4));
            ocrResult.BoardCells.Add(new Cell("TW", 0, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 4, 4));
            ocrResult.BoardCells.Add(new Cell("DW", 4, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 6, 4));
            ocrResult.BoardCells.Add(new Cell("DL", 6, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 8, 4));
            ocrResult.BoardCells.Add(new Cell("DL", 8, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 10, 4));
            ocrResult.BoardCells.Add(new Cell("DW", 10, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 14, 4));
            ocrResult.BoardCells.Add(new Cell("TW", 14, 4));

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 1, 5));
            ocrResult.BoardCells.Add(new Cell("TL", 1, 5));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 5, 5));
            ocrResult.BoardCells.Add(new Cell("TL", 5, 5));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 9, 5));
            ocrResult.BoardCells.Add(new Cell("TL", 9, 5));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 13, 5));
            ocrResult.BoardCells.Add(new Cell("TL", 13, 5));

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 2, 6));
            ocrResult.BoardCells.Add(new Cell("DL", 2, 6));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 4, 6));
            ocrResult.BoardCells.Add(new Cell("DL", 4, 6));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 10, 6));
            ocrResult.BoardCells.Add(new Cell("DL", 10, 6));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 12, 6));
            ocrResult.BoardCells.Add(new Cell("DL", 12, 6));

            // Row 7 has bonus squares only at x = 0, 3, 11 and 14, none of which overlap the WORDS
            // tiles at x = 5 to 9.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 0, 7));
            ocrResult.BoardCells.Add(new Cell("DL", 0, 7));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 3, 7));
            ocrResult.BoardCells.Add(new Cell("DW", 3, 7));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 11, 7));
            ocrResult.BoardCells.Add(new Cell("DW", 11, 7));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 14, 7));
            ocrResult.BoardCells.Add(new Cell("DL", 14, 7));

            // Rows 8 to 14 repeat rows 6 down to 0; for example, row 11 matches row 3, with TL at
            // x = 3 and 11 and DW at x = 7.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 2, 8));
            ocrResult.BoardCells.Add(new Cell("DL", 2, 8));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 4, 8));
            ocrResult.BoardCells.Add(new Cell("DL", 4, 8));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 10, 8));
            ocrResult.BoardCells.Add(new Cell("DL", 10, 8));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 12, 8));
            ocrResult.BoardCells.Add(new Cell("DL", 12, 8));

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 1,9));
            ocrResult.BoardCells.Add(new Cell("TL", 1, 9));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 5, 9));
            ocrResult.BoardCells.Add(new Cell("TL", 5, 9));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 9, 9));
            ocrResult.BoardCells.Add(new Cell("TL", 9, 9));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 13, 9));
            ocrResult.BoardCells.Add(new Cell("TL", 13, 9));

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 0, 10));
            ocrResult.BoardCells.Add(new Cell("TW", 0, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 4, 10));
            ocrResult.BoardCells.Add(new Cell("DW", 4, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 6, 10));
            ocrResult.BoardCells.Add(new Cell("DL", 6, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 8, 10));
            ocrResult.BoardCells.Add(new Cell("DL", 8, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 10, 10));
            ocrResult.BoardCells.Add(new Cell("DW", 10, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 14, 10));
            ocrResult.BoardCells.Add(new Cell("TW", 14, 10));

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL,3 ,11 ));
            ocrResult.BoardCells.Add(new Cell("TL", 3, 11));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 7, 11));
            ocrResult.BoardCells.Add(new Cell("DW", 7, 11));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 11, 11));
            ocrResult.BoardCells.Add(new Cell("TL", 11, 11));

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 2, 12));
            ocrResult.BoardCells.Add(new Cell("DW", 2, 12));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 6, 12));
            ocrResult.BoardCells.Add(new Cell("DL", 6, 12));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 8, 12));
            ocrResult.BoardCells.Add(new Cell("DL", 8, 12));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 12, 12));
            ocrResult.BoardCells.Add(new Cell("DW", 12, 12));
            

            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 1, 13));
            ocrResult.BoardCells.Add(new Cell("DL", 1, 13));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 5, 13));
            ocrResult.BoardCells.Add(new Cell("TL", 5, 13));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 9, 13));
            ocrResult.BoardCells.Add(new Cell("TL", 9, 13));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 13, 13));
            ocrResult.BoardCells.Add(new Cell("DL", 13, 13));

            // The last row is the same as row 0: TL in both corners, TW at x = 4 and 10, and DL at
            // x = 7.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 0, 14));
            ocrResult.BoardCells.Add(new Cell("TL", 0, 14));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 4, 14));
            ocrResult.BoardCells.Add(new Cell("TW", 4, 14));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 7, 14));
            ocrResult.BoardCells.Add(new Cell("DL", 7, 14));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 10, 14));
            ocrResult.BoardCells.Add(new Cell("TW", 10, 14));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 14, 14));
            ocrResult.BoardCells.Add(new Cell("TL", 14, 14));

            
            // In total, RackTiles holds 7 entries, BoardTiles 14, BonusCells 64 and BoardCells 78
            // (14 letter cells plus 64 bonus cells).
            return ocrResult;
        }
    }
}
