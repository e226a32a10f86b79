/*
 * Supplies the fixed RGB palette for the ScrabbleGo solver through IColorSet, grouped by board
 * element: bonus squares, tiles, empty cells, shadows, surroundings, borders, letters and points.
 * Most lists are getter-only instances created once per object, while AnyCellColors and
 * BonusOrEmpty_Colors are computed on each read by concatenating several of them. The
 * three-argument SKColor constructor sets alpha to 255, so every color here is fully opaque.
 */
using System.Collections.Generic;
using System.Linq;
using Models.Interfaces;
using Models.Models;
using SkiaSharp;

namespace ServicesWFS8.StaticData;

public class ColorSetScrabbleGo : IColorSet
{
    public SolverApp SolverApp => SolverApp.ScrabbleGo;
    /// <summary>
    /// Builds a new list on each read from the TL, DL, TW, DW, tile and empty-cell lists in that
    /// order, giving 2+2+3+2+18+3 = 30 entries with the current data; the empty QL/QW lists are not
    /// included for this app.
    /// </summary>
    public List<SKColor> AnyCellColors
        => TL_Bonus_Colors.Concat(DL_Bonus_Colors).Concat(TW_Bonus_Colors).Concat(DW_Bonus_Colors)
                .Concat(Tile_Colors).Concat(EmptyCell_Grey_Colors).ToList();

    /// <summary>
    /// Uses the same chain as AnyCellColors but without Tile_Colors, so it holds 2+2+3+2+3 = 12
    /// entries here.
    /// </summary>
    public List<SKColor> BonusOrEmpty_Colors
        => TL_Bonus_Colors.Concat(DL_Bonus_Colors).Concat(TW_Bonus_Colors).Concat(DW_Bonus_Colors)
                .Concat(EmptyCell_Grey_Colors).ToList();

    public List<SKColor> TL_Bonus_Colors { get; } = [
        new SKColor(0x13, 0x77, 0xb2),
        new SKColor(0x13, 0x78, 0xb2)
        ];
    public List<SKColor> DL_Bonus_Colors { get; } = [
        new SKColor(0x90, 0xcc, 0xff),
        new SKColor(0xa0, 0xc7, 0xe8)
        ];
    /// <summary>
    /// The first two entries are equal, so both combined lists carry that value twice.
    /// </summary>
    public List<SKColor> TW_Bonus_Colors { get; } = [
        new SKColor(0xed, 0x1c, 0x78),
        new SKColor(0xed, 0x1c, 0x78),
        new SKColor(0xce, 0x65, 0x8e)
        ];
    public List<SKColor> DW_Bonus_Colors { get; } = [
        new SKColor(0xff, 0x8c, 0x71),
        new SKColor(0xff, 0x8b, 0x71)
        ];
    /// <summary>
    /// Left empty, and neither combined list reads these two lists for this app.
    /// </summary>
    public List<SKColor> QL_Bonus_Colors { get; } = [ ];
    public List<SKColor> QW_Bonus_Colors { get; } = [ ];
    public List<SKColor> Tile_Colors { get; } =
        [ new(0xff, 0xf1, 0xbe),
        new(0xfe, 0xf1, 0xbd),
        new(0xff, 0xdc, 0x3a),
        new(0xff, 0xdc, 0x39),
        new(0xee, 0xea, 0xc4),
        new(0xee, 0xe9, 0xc4),
        new(0xe5, 0xe5, 0xbf),
        new(0xe5, 0xe5, 0xc0),
        new(0xfb, 0xdb, 0xb5),
        new(0xfb, 0xdb, 0xb7),
        new(0xfc, 0xe2, 0xb1),
        new(0xfd, 0xe2, 0xb2),
        new(0xfc, 0xcd, 0x8f),
        new(0xff, 0xd8, 0x9a),
        new(0xc3, 0x78, 0x45),
        new(0xcc, 0x81, 0x4d),
        new(0xdd, 0xc1, 0x92),
        new(0xac, 0x8f, 0x65),
        ];
    public List<SKColor> EmptyCell_Grey_Colors { get; } =
        [ new(0xe7, 0xea, 0xf1),
        new(0xe8, 0xea, 0xf1),
        new(0xe9, 0xea, 0xee)
        ];
    /// <summary>
    /// Neither combined list above includes these colors.
    /// </summary>
    public List<SKColor> EmptyCell_Shadow_Colors { get; } =
        [ new(0xdf, 0xd9, 0xdd),
        new(0xd5, 0xce, 0xd5),
        new(0xdc, 0xd5, 0xdc),
        new(0xd6, 0xd0, 0xd7),
        new(0x67, 0xad, 0xe9),
        new(0x57, 0xab, 0xf4),
        new(0x51, 0xaf, 0xfe),
        new(0x5d, 0xb5, 0xff),
        new(0x70, 0xaa, 0xda),
        new(0xc5, 0x55, 0x53),
        new(0xb9, 0x18, 0x28),
        new(0xb2, 0x2d, 0x42),
        new(0xcc, 0x3c, 0x3c),
        new(0xc6, 0x18, 0x1e),
        new(0xd5, 0xd3, 0xd8)
        ];
    public List<SKColor> TabletLandscapeBoardSeparatorColors { get; } = [];
    public List<SKColor> OutsideBoardColors { get; } =
        [ new(0xdb, 0xf4, 0xf9),
        new(0xd5, 0xf0, 0xf7)
        ];
    public List<SKColor> CellBorderColors { get; } =
        [ new(0xff, 0xff, 0xff)
        ];
    public SKColor GridBlackColorLine_Color { get; } = new(0, 0, 0);
    /// <summary>
    /// Written in decimal rather than hex, unlike the lists above.
    /// </summary>
    public List<SKColor> LetterColors { get; } =
        [ new(0, 0, 0),
        new(255, 245, 229),
        new(100, 180, 253)
        ];
    public List<SKColor> PointsColors { get; } =
        [ new(1, 40, 255)
        ];
}
