/*
 * Lists, for one SolverApp, the SkiaSharp colors used to tell image regions apart: the six bonus
 * cell kinds, tiles, empty cells and their shadows, cell borders, letters, points, board
 * separators and the area outside the board. Each region maps to a list of colors rather than one;
 * only the grid line has a single SKColor.
 */
using Models.Models;
using SkiaSharp;

namespace Models.Interfaces;
public interface IColorSet
{
    SolverApp SolverApp { get; }
    List<SKColor> DL_Bonus_Colors { get; }
    List<SKColor> TL_Bonus_Colors { get; }
    List<SKColor> QL_Bonus_Colors { get; }
    List<SKColor> DW_Bonus_Colors { get; }
    List<SKColor> TW_Bonus_Colors { get; }
    List<SKColor> QW_Bonus_Colors { get; }
    List<SKColor> Tile_Colors { get; }
    List<SKColor> EmptyCell_Grey_Colors { get; }
    List<SKColor> EmptyCell_Shadow_Colors { get; }
    List<SKColor> AnyCellColors { get; }
    List<SKColor> BonusOrEmpty_Colors { get; }
    List<SKColor> TabletLandscapeBoardSeparatorColors { get; }
    List<SKColor> OutsideBoardColors { get; }
    List<SKColor> CellBorderColors { get; }
    List<SKColor> LetterColors { get; }
    List<SKColor> PointsColors { get; }
    SKColor GridBlackColorLine_Color { get; }
}
