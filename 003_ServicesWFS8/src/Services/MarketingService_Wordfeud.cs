/*
 * Builds a fixed, hand-made Wordfeud board state in the same OcrResult shape that board
 * recognition produces, so that code consuming an OcrResult can be shown without a real
 * screenshot. The single method creates a 15 by 15 result using the English_SOWPODS dictionary,
 * fills a seven-tile rack, places fourteen letter tiles, and then lays out the 64 bonus squares.
 * Every placed letter and every bonus square is recorded twice: once as a typed object (Tile or
 * BonusCell) and once as a text Cell at the same coordinates. A new object is built on every call,
 * so callers may change it freely.
 */
using Models.Interfaces;
using Models.Models;

namespace ServicesWFS8.Services
{
    /// <summary>
    /// Implements IMarketingService with hard-coded data only; it reads no input and keeps no state
    /// between calls.
    /// </summary>
    public class MarketingService_Wordfeud : IMarketingService
    {
        /// <summary>
        /// Returns a freshly allocated result each time, so changes one caller makes to its lists
        /// never show up in a later call.
        /// </summary>
        public OcrResult GetMarketingOcrResult()
        {
            // The two 15s match the coordinate range 0 to 14 used by every tile and bonus square
            // below; any added position must stay inside that range.
            var ocrResult = new OcrResult(WfDictionary.English_SOWPODS, null, null, 15, 15);
            // Rack tiles are added in order, giving V, I, N, D, M, E, D; D appears twice, so the
            // rack is a list and not a set of distinct letters.
            ocrResult.RackTiles.Add(new RackTile("V"));
            ocrResult.RackTiles.Add(new RackTile("I"));
            ocrResult.RackTiles.Add(new RackTile("N"));
            ocrResult.RackTiles.Add(new RackTile("D"));
            ocrResult.RackTiles.Add(new RackTile("M"));
            ocrResult.RackTiles.Add(new RackTile("E"));
            ocrResult.RackTiles.Add(new RackTile("D"));
            
            // Each board letter is written as a Tile carrying the app and dictionary, and then as
            // a Cell holding the same letter as a string. The two entries must always agree in
            // letter and coordinates.
            ocrResult.BoardTiles.Add(new Tile('W', new Position(3,7), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            // The Cell uses the letter as a one-character string, while the Tile above uses a
            // char; both forms refer to position (3,7).
            ocrResult.BoardCells.Add(new Cell("W", 3, 7));
            
            ocrResult.BoardTiles.Add(new Tile('O', new Position(4,7), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("O", 4, 7));
            
            ocrResult.BoardTiles.Add(new Tile('R', new Position(5,7), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("R", 5, 7));
            
            ocrResult.BoardTiles.Add(new Tile('D', new Position(6,7), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("D", 6, 7));
            
            // The second coordinate stays at 7 from (3,7) to (10,7), so this row reads W, O, R, D,
            // F, E, U, D from left to right.
            ocrResult.BoardTiles.Add(new Tile('F', new Position(7,7), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("F", 7, 7));
            
            // The E at (8,7) also serves as the crossing letter of the vertical word, which is why
            // the column below never adds a tile at (8,7).
            ocrResult.BoardTiles.Add(new Tile('E', new Position(8,7), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("E", 8, 7));
            
            ocrResult.BoardTiles.Add(new Tile('U', new Position(9,7), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("U", 9, 7));
            
            ocrResult.BoardTiles.Add(new Tile('D', new Position(10,7), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("D", 10, 7));
            
            // Here the first coordinate stays at 8 while the second runs from 3 to 8, so the
            // column reads S, O, L, V, then the shared E, then R.
            ocrResult.BoardTiles.Add(new Tile('S', new Position(8,3), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("S", 8, 3));
            
            // Position (8,4) also holds a DL bonus square further down, so BoardCells ends up with
            // two entries at this spot: "O" now and "DL" later.
            ocrResult.BoardTiles.Add(new Tile('O', new Position(8,4), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("O", 8, 4));
            
            ocrResult.BoardTiles.Add(new Tile('L', new Position(8,5), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("L", 8, 5));
            
            ocrResult.BoardTiles.Add(new Tile('V', new Position(8,6), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("V", 8, 6));
            
            // R at (8,8) ends the vertical word below the shared E, so that column is six letters
            // long across seven squares counting the crossing.
            ocrResult.BoardTiles.Add(new Tile('R', new Position(8,8), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS));
            ocrResult.BoardCells.Add(new Cell("R", 8, 8));
            
            // Bonus squares are listed row by row, with the second coordinate rising and the first
            // coordinate rising within each row. Each one is written as a BonusCell holding the
            // enum value and as a Cell whose text is the same name, so "TL" must stay in step with
            // CellTypeEnm.TL.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 0,0));
            ocrResult.BoardCells.Add(new Cell("TL", 0, 0));
            // The layout is mirrored about row 7 and column 7. For example, the TW at (4,0) has
            // twins at (10,0), (4,14) and (10,14), and (7,7) itself gets no bonus square.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 4,0));
            ocrResult.BoardCells.Add(new Cell("TW", 4, 0));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 7,0));
            ocrResult.BoardCells.Add(new Cell("DL", 7, 0));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 10,0));
            ocrResult.BoardCells.Add(new Cell("TW", 10, 0));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 14,0));
            ocrResult.BoardCells.Add(new Cell("TL", 14, 0));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 1,1));
            ocrResult.BoardCells.Add(new Cell("DL", 1, 1));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 5,1));
            ocrResult.BoardCells.Add(new Cell("TL", 5, 1));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 9,1));
            ocrResult.BoardCells.Add(new Cell("TL", 9, 1));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 13,1));
            ocrResult.BoardCells.Add(new Cell("DL", 13, 1));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 2,2));
            ocrResult.BoardCells.Add(new Cell("DW", 2, 2));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 6,2));
            ocrResult.BoardCells.Add(new Cell("DL", 6, 2));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 8,2));
            ocrResult.BoardCells.Add(new Cell("DL", 8, 2));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 12,2));
            ocrResult.BoardCells.Add(new Cell("DW", 12, 2));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 3,3));
            ocrResult.BoardCells.Add(new Cell("TL", 3, 3));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 7,3));
            ocrResult.BoardCells.Add(new Cell("DW", 7, 3));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 11,3));
            ocrResult.BoardCells.Add(new Cell("TL", 11, 3));
            // Row 4 holds six bonus squares, the most in any row, and row 10 repeats it exactly.
            // Summing the rows gives 5+4+4+3+6+4+4+4+4+4+6+3+4+4+5 = 64 bonus squares in all.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 0,4));
            ocrResult.BoardCells.Add(new Cell("TW", 0, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 4,4));
            ocrResult.BoardCells.Add(new Cell("DW", 4, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 6,4));
            ocrResult.BoardCells.Add(new Cell("DL", 6, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 8,4));
            ocrResult.BoardCells.Add(new Cell("DL", 8, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 10,4));
            ocrResult.BoardCells.Add(new Cell("DW", 10, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 14,4));
            ocrResult.BoardCells.Add(new Cell("TW", 14, 4));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 1,5));
            ocrResult.BoardCells.Add(new Cell("TL", 1, 5));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 5,5));
            ocrResult.BoardCells.Add(new Cell("TL", 5, 5));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 9,5));
            ocrResult.BoardCells.Add(new Cell("TL", 9, 5));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 13,5));
            ocrResult.BoardCells.Add(new Cell("TL", 13, 5));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 2,6));
            ocrResult.BoardCells.Add(new Cell("DL", 2, 6));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 4,6));
            ocrResult.BoardCells.Add(new Cell("DL", 4, 6));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 10,6));
            ocrResult.BoardCells.Add(new Cell("DL", 10, 6));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 12,6));
            ocrResult.BoardCells.Add(new Cell("DL", 12, 6));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 0,7));
            ocrResult.BoardCells.Add(new Cell("DL", 0, 7));
            // DW at (3,7) lies under the placed W, so, as at (8,4), BoardCells has both a letter
            // Cell and a bonus Cell for one coordinate, with the letter added first.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 3,7));
            ocrResult.BoardCells.Add(new Cell("DW", 3, 7));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 11,7));
            ocrResult.BoardCells.Add(new Cell("DW", 11, 7));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 14,7));
            ocrResult.BoardCells.Add(new Cell("DL", 14, 7));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 2,8));
            ocrResult.BoardCells.Add(new Cell("DL", 2, 8));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 4,8));
            ocrResult.BoardCells.Add(new Cell("DL", 4, 8));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 10,8));
            ocrResult.BoardCells.Add(new Cell("DL", 10, 8));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 12,8));
            ocrResult.BoardCells.Add(new Cell("DL", 12, 8));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 1,9));
            ocrResult.BoardCells.Add(new Cell("TL", 1, 9));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 5,9));
            ocrResult.BoardCells.Add(new Cell("TL", 5, 9));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 9,9));
            ocrResult.BoardCells.Add(new Cell("TL", 9, 9));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 13,9));
            ocrResult.BoardCells.Add(new Cell("TL", 13, 9));
            // This TW at (0,10) mirrors the TW at (0,4) across row 7, as the symmetry rule
            // requires.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 0,10));
            ocrResult.BoardCells.Add(new Cell("TW", 0, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 4,10));
            ocrResult.BoardCells.Add(new Cell("DW", 4, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 6,10));
            ocrResult.BoardCells.Add(new Cell("DL", 6, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 8,10));
            ocrResult.BoardCells.Add(new Cell("DL", 8, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 10,10));
            ocrResult.BoardCells.Add(new Cell("DW", 10, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 14,10));
            ocrResult.BoardCells.Add(new Cell("TW", 14, 10));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 3,11));
            ocrResult.BoardCells.Add(new Cell("TL", 3, 11));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 7,11));
            ocrResult.BoardCells.Add(new Cell("DW", 7, 11));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 11,11));
            ocrResult.BoardCells.Add(new Cell("TL", 11, 11));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 2,12));
            ocrResult.BoardCells.Add(new Cell("DW", 2, 12));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 6,12));
            ocrResult.BoardCells.Add(new Cell("DL", 6, 12));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 8,12));
            ocrResult.BoardCells.Add(new Cell("DL", 8, 12));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DW, 12,12));
            ocrResult.BoardCells.Add(new Cell("DW", 12, 12));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 1,13));
            ocrResult.BoardCells.Add(new Cell("DL", 1, 13));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 5,13));
            ocrResult.BoardCells.Add(new Cell("TL", 5, 13));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 9,13));
            ocrResult.BoardCells.Add(new Cell("TL", 9, 13));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 13,13));
            ocrResult.BoardCells.Add(new Cell("DL", 13, 13));
            // The last row repeats row 0 square for square (TL, TW, DL, TW, TL at first
            // coordinates 0, 4, 7, 10, 14), which closes the vertical mirror.
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 0,14));
            ocrResult.BoardCells.Add(new Cell("TL", 0, 14));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 4,14));
            ocrResult.BoardCells.Add(new Cell("TW", 4, 14));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.DL, 7,14));
            ocrResult.BoardCells.Add(new Cell("DL", 7, 14));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TW, 10,14));
            ocrResult.BoardCells.Add(new Cell("TW", 10, 14));
            ocrResult.BonusCells.Add(new BonusCell(CellTypeEnm.TL, 14,14));
            ocrResult.BoardCells.Add(new Cell("TL", 14, 14));
            // At return, the rack holds 7 tiles, BoardTiles holds 14, BonusCells holds 64 and
            // BoardCells holds 78, which is the sum of the last two.
            return ocrResult;
        }
    }
}
