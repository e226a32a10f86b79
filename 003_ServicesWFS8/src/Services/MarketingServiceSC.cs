/*
 * Builds a fixed sample recognition result for a 15x15 board with a seven-letter rack, ten placed
 * letters and a full bonus-square layout, without reading any image. Two private helpers each
 * append to two collections of the result per call. The bonus layout has 60 squares, so the result
 * ends with 7 rack tiles, 10 board tiles, 60 bonus cells and 70 board cells.
 */
using Models.Interfaces;
using Models.Models;

namespace ServicesWFS8.Services
{
    public class MarketingServiceSC : IMarketingService
    {
        public OcrResult GetMarketingOcrResult()
        {
            // Passes the Dutch dictionary value, null for the two middle arguments and 15 for both
            // board dimensions.
            OcrResult testOcrResult = new OcrResult(WfDictionary.Dutch, null, null, 15, 15);

            testOcrResult.RackTiles.Add(new RackTile("T"));
            testOcrResult.RackTiles.Add(new RackTile("R"));  
            testOcrResult.RackTiles.Add(new RackTile("I"));  
            testOcrResult.RackTiles.Add(new RackTile("U"));  
            testOcrResult.RackTiles.Add(new RackTile("M"));  
            testOcrResult.RackTiles.Add(new RackTile("P"));  
            testOcrResult.RackTiles.Add(new RackTile("H"));

            // Adding board tiles and cells for the word "SCRABBLE" and "GO"
            AddTileAndCell(testOcrResult, 'S', 2, 6);
            AddTileAndCell(testOcrResult, 'C', 3, 6);
            AddTileAndCell(testOcrResult, 'R', 4, 6);
            AddTileAndCell(testOcrResult, 'A', 5, 6);
            AddTileAndCell(testOcrResult, 'B', 6, 6);
            AddTileAndCell(testOcrResult, 'B', 7, 6);
            AddTileAndCell(testOcrResult, 'L', 8, 6);
            AddTileAndCell(testOcrResult, 'E', 9, 6);

            // G and O go on row 7 directly under the B in column 7 and the L in column 8, so the
            // two words touch vertically.
            AddTileAndCell(testOcrResult, 'G', 7, 7);
            AddTileAndCell(testOcrResult, 'O', 8, 7);

            // Adding bonus cells to match BoardSize15x15 configuration
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TW, 0, 0);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 3, 0);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TW, 7, 0);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 11, 0);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TW, 14, 0);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 1, 1);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 5, 1);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 9, 1);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 13, 1);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 2, 2);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 6, 2);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 8, 2);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 12, 2);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 0, 3);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 3, 3);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 7, 3);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 11, 3);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 14, 3);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 4, 4);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 10, 4);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 1, 5);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 5, 5);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 9, 5);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 13, 5);

            // Squares (2,6), (6,6) and (8,6) also hold letters. BoardCells then has two entries at
            // each of those positions: one with the letter and one with "DL".
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 2, 6);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 6, 6);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 8, 6);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 12, 6);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TW, 0, 7);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 3, 7);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 11, 7);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TW, 14, 7);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 2, 8);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 6, 8);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 8, 8);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 12, 8);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 1, 9);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 5, 9);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 9, 9);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 13, 9);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 4, 10);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 10, 10);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 0, 11);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 3, 11);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 7, 11);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 11, 11);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 14, 11);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 2, 12);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 6, 12);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 8, 12);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 12, 12);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 1, 13);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 5, 13);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TL, 9, 13);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DW, 13, 13);

            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TW, 0, 14);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 3, 14);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TW, 7, 14);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.DL, 11, 14);
            AddBoardAndBonusCells(testOcrResult, CellTypeEnm.TW, 14, 14);

            return testOcrResult;
        }

        /// <summary>
        /// Each call adds one board cell whose text is the enum name, such as "TW", and one bonus
        /// cell with the same type and position.
        /// </summary>
        private void AddBoardAndBonusCells(OcrResult ocrResult, CellTypeEnm cellType, int x, int y)
        {
            ocrResult.BoardCells.Add(new Cell(cellType.ToString(), x, y));
            ocrResult.BonusCells.Add(new BonusCell(cellType, x, y));
        }

        /// <summary>
        /// Every tile is an existing board tile, not blank, and carries the same dictionary as the result.
        /// The cell text is the letter itself.
        /// </summary>
        private void AddTileAndCell(OcrResult ocrResult, char letter, int x, int y)
        {
            ocrResult.BoardTiles.Add(new Tile(letter: letter, new Position(x, y), existingBoardTile: true, isBlank: false, solverApp: SolverApp.Wordfeud, wfDictionary: WfDictionary.Dutch));
            // Adds a cell beside each tile, so a lettered square is also listed among BoardCells,
            // even where a bonus cell is added at the same position.
            ocrResult.BoardCells.Add(new Cell(letter.ToString(), x, y));
        }

    }

}
