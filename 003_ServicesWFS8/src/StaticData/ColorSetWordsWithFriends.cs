/*
 * Supplies the fixed RGB palette for the WordsWithFriends solver through IColorSet. Unlike the
 * other two palettes, it fills QL_Bonus_Colors and QW_Bonus_Colors and includes both in its
 * combined lists. AnyCellColors and BonusOrEmpty_Colors are rebuilt on every read from the
 * getter-only source lists. Every color is opaque, whether it is built from three bytes or parsed
 * from a six-digit hex string.
 */
using System.Collections.Generic;
using System.Linq;
using Models.Interfaces;
using Models.Models;
using SkiaSharp;

namespace ServicesWFS8.StaticData;

public class ColorSetWordsWithFriends : IColorSet
{
    public SolverApp SolverApp => SolverApp.WordsWithFriends;
    /// <summary>
    /// Concatenates TL, DL, TW, DW, QW, QL, tile and empty-cell colors in that order:
    /// 3+2+2+2+1+1+9+5 = 25 entries with the current data.
    /// </summary>
    public List<SKColor> AnyCellColors
        => TL_Bonus_Colors.Concat(DL_Bonus_Colors).Concat(TW_Bonus_Colors).Concat(DW_Bonus_Colors)
                .Concat(QW_Bonus_Colors).Concat(QL_Bonus_Colors).Concat(Tile_Colors).Concat(EmptyCell_Grey_Colors).ToList();

    /// <summary>
    /// Uses the same chain without Tile_Colors, giving 3+2+2+2+1+1+5 = 16 entries.
    /// </summary>
    public List<SKColor> BonusOrEmpty_Colors
        => TL_Bonus_Colors.Concat(DL_Bonus_Colors).Concat(TW_Bonus_Colors).Concat(DW_Bonus_Colors)
                .Concat(QW_Bonus_Colors).Concat(QL_Bonus_Colors).Concat(EmptyCell_Grey_Colors).ToList();

    public List<SKColor> TL_Bonus_Colors { get; } = [
        new SKColor(0xa6, 0xc3, 0x65),
        new SKColor(0xac, 0xc2, 0x70),
        new SKColor(0xb4, 0xc1, 0x89)
        ];
    public List<SKColor> DL_Bonus_Colors { get; } = [
        new SKColor(0x49, 0xa7, 0xdb),
        new SKColor(0x63, 0xa5, 0xd7),
        ];
    public List<SKColor> TW_Bonus_Colors { get; } = [
        new SKColor(0xff, 0x99, 0x5d),
        new SKColor(0xf1, 0x9e, 0x68)
        ];
    public List<SKColor> DW_Bonus_Colors { get; } = [
        new SKColor(0xf2, 0x6e, 0x5e),
        new SKColor(0xe1, 0x76, 0x64),
        ];
    /// <summary>
    /// Only this palette fills the QL and QW lists, with one color each.
    /// </summary>
    public List<SKColor> QL_Bonus_Colors { get; } =
        [
        new SKColor(0x01, 0xa3, 0x96),
        ];
    public List<SKColor> QW_Bonus_Colors { get; } =
        [
        new SKColor(0xc3, 0x3c, 0xa2),
        ];

    public List<SKColor> Tile_Colors { get; } =
        [  new(0xfc, 0xb6, 0x50),
        new(0xfc, 0xbb, 0x55),
        new(0xfc, 0xc7, 0x61),
        new(0xfb, 0xaa, 0x58),
        new(0xf2, 0xa0, 0x4e),
        new(0xed, 0x9b, 0x4f),
        new(0xd6, 0x7d, 0x39),
        new(0xd9, 0x78, 0x2f),
        new(0xf2, 0xc3, 0x6b),
        ];
    /// <summary>
    /// Besides the light greys, this list holds a violet entry and the value 0xcf,0xcf,0xcd, which
    /// also appears in EmptyCell_Shadow_Colors.
    /// </summary>
    public List<SKColor> EmptyCell_Grey_Colors { get; } =
        [ new(0xEF,0xED,0xEB),
        new(0xEE,0xED,0xEB),
        new(0xb6,0x6c,0xa7),
        new(0xcf,0xcf,0xcd),
        new(0xf2,0xF2,0xf0),
        ];
    public List<SKColor> EmptyCell_Shadow_Colors { get; } =
        [new SKColor(0xcc,0xcc,0xCa),
        new SKColor(0xcf,0xcf,0xcd),
        new SKColor(0xcf,0xcf,0xcb),
        new SKColor(0xcf,0xd0,0xcb),
        new SKColor(0xd9,0xda,0xd5),
        new SKColor(0x8a,0xa5,0x59),
        new SKColor(0x8c,0x9d,0x69),
        new SKColor(0x8d,0xa4,0x5c),
        new SKColor(0x8c,0xa2,0x64),
        new SKColor(0xa2,0xb5,0x7e),
        ];

    /// <summary>
    /// A six-digit hex string parses with alpha 255 to the same separator color that Wordfeud
    /// builds from bytes.
    /// </summary>
    public List<SKColor> TabletLandscapeBoardSeparatorColors { get; } =
    [
          SKColor.Parse("#C0C2C8")
        ];

    public List<SKColor> OutsideBoardColors { get; } =

        [new SKColor(0xe7, 0xe5, 0xe1),
         new SKColor(0xe6, 0xe5, 0xe1)
        ];
    public List<SKColor> CellBorderColors { get; } =
        [ new SKColor(0xff, 0xff, 0xff)
        ];
    public SKColor GridBlackColorLine_Color { get; } = new(0, 0, 0);
    public List<SKColor> LetterColors { get; } =
        [ new(69, 31, 18)
        ];
    /// <summary>
    /// Empty for this app.
    /// </summary>
    public List<SKColor> PointsColors { get; } = [];
}
