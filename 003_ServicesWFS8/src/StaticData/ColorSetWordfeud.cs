/*
 * Supplies the fixed RGB palette for the Wordfeud solver through IColorSet, grouped by board
 * element: bonus squares, tiles, empty cells, surroundings, separators, borders and points. Most
 * lists are getter-only instances created once per object. AnyCellColors and BonusOrEmpty_Colors
 * are computed on every read by concatenating several of those lists, so changes made to a source
 * list show up in the next combined result. The three-argument SKColor constructor sets alpha to
 * 255, so every color here is opaque.
 */
using System.Collections.Generic;
using System.Linq;
using Models.Interfaces;
using Models.Models;
using SkiaSharp;

namespace ServicesWFS8.StaticData;

public class ColorSetWordfeud : IColorSet
{
    public SolverApp SolverApp => SolverApp.Wordfeud;
    /// <summary>
    /// Concatenates TL, DL, TW, DW, tile and empty-cell colors in that order into a new list on
    /// each read: 6+4+4+5+13+5 = 37 entries with the current data.
    /// </summary>
    public List<SKColor> AnyCellColors
        => TL_Bonus_Colors.Concat(DL_Bonus_Colors).Concat(TW_Bonus_Colors).Concat(DW_Bonus_Colors)
                .Concat(Tile_Colors).Concat(EmptyCell_Grey_Colors).ToList();

    /// <summary>
    /// Uses the same chain as AnyCellColors but drops Tile_Colors, which leaves 6+4+4+5+5 = 24
    /// entries.
    /// </summary>
    public List<SKColor> BonusOrEmpty_Colors
        => TL_Bonus_Colors.Concat(DL_Bonus_Colors).Concat(TW_Bonus_Colors).Concat(DW_Bonus_Colors)
                .Concat(EmptyCell_Grey_Colors).ToList();

    public List<SKColor> TL_Bonus_Colors { get; } = [
        new SKColor(0x45, 0x61, 0xa1),
        new SKColor(0x34, 0x62, 0x9b),
        new SKColor(0x43, 0x60, 0xa0),
        new SKColor(0x34, 0x63, 0x9b),
        new SKColor(0x2c, 0x48, 0x6d),
        new SKColor(0x40, 0x61, 0x97)
        ];
    public List<SKColor> DL_Bonus_Colors { get; } = [
        new SKColor(0x71, 0x9a, 0x66),
        new SKColor(0x70, 0x97, 0x5e),
        new SKColor(0x79, 0xa1, 0x70),
        new SKColor(0x6a, 0x8f, 0x5b)
        ];
    public List<SKColor> TW_Bonus_Colors { get; } = [
        new SKColor(0x7a, 0x37, 0x3b),
        new SKColor(0x89, 0x31, 0x37),
        new SKColor(0x7a, 0x38, 0x3c),
        new SKColor(0x80, 0x2e, 0x34)
        ];
    public List<SKColor> DW_Bonus_Colors { get; } = [
        new SKColor(0xb5, 0x71, 0x1f),
        new SKColor(0xbe, 0x80, 0x37),
        new SKColor(0x7a, 0x7d, 0x81),
        new SKColor(0xc9, 0x7d, 0x20),
        new SKColor(0xb6, 0x72, 0x1f)
        ];
    /// <summary>
    /// These stay empty and are not concatenated into either combined list for this app.
    /// </summary>
    public List<SKColor> QL_Bonus_Colors { get; } = [ ];
    public List<SKColor> QW_Bonus_Colors { get; } = [ ];
    public List<SKColor> Tile_Colors { get; } =
        [ new(0xe2, 0xe5, 0xda),
        new(0xf1, 0xea, 0x9b),
        new(0xd4, 0xd3, 0x9a),
        new(0xfb, 0xf8, 0xf3),
        new(0xfd, 0xfa, 0xf5),
        new(0xdc, 0xd3, 0xc4),
        new(0xd9, 0xc3, 0x83),
        new(0xf6, 0xe7, 0xd4),
        new(0xdb, 0xde, 0xe3),
        new(0xec, 0xda, 0xd8),
        new(0xf2, 0xef, 0xea),
        new(0xff, 0xfb, 0xf7),
        new(0xff, 0xfc, 0xf7)
        ];
    /// <summary>
    /// The first entry is a purple tone and the rest are dark greys; all five feed both combined
    /// lists.
    /// </summary>
    public List<SKColor> EmptyCell_Grey_Colors { get; } =
        [ new(0x6F, 0x4A, 0x6B),
        new(0x2D, 0x30, 0x36),
        new(0x28, 0x2b, 0x31),
        new(0x2b, 0x2f, 0x38),
        new(0x24, 0x28, 0x31),
        ];
    public List<SKColor> OutsideBoardColors { get; } =
        [ new(0x2d, 0x34, 0x45),
        new(0x36, 0x3C, 0x45),
        new(0x2d, 0x34, 0x46),
        new(0x27, 0x2F, 0x3C),
        new(0x24, 0x28, 0x33),
        new(0x24, 0x2A, 0x36),
        new(0x26, 0x2C, 0x3A)
        ];
    /// <summary>
    /// Empty for this app, while the other two palettes fill it.
    /// </summary>
    public List<SKColor> EmptyCell_Shadow_Colors
        {
        get;
    } = [];

    /// <summary>
    /// Holds one entry, the same RGB value that ColorSetWordsWithFriends parses from a hex string.
    /// </summary>
    public List<SKColor> TabletLandscapeBoardSeparatorColors { get; } =
    [
        new SKColor(0xc0, 0xc2, 0xc8)
        ];

    public List<SKColor> CellBorderColors { get; } =
        [ new(0x16, 0x19, 0x1F),
        new(0x15, 0x19, 0x21),
        new(0x25, 0x27, 0x1c),
        new(0x18, 0x18, 0x16),
        new(0x11, 0x14, 0x1b),
        new(0x10, 0x13, 0x18)
        ];
    public SKColor GridBlackColorLine_Color { get; } = new(0, 0, 0);
    /// <summary>
    /// Empty for this app.
    /// </summary>
    public List<SKColor> LetterColors { get; } = [];
    /// <summary>
    /// Five yellow shades; the mixed-case 0xfE is ordinary hex notation.
    /// </summary>
    public List<SKColor> PointsColors { get; } =
        [ new (0xee,0xd9,0x5a),
        new (0xf3,0xd9,0x3a),
        new (0xf4,0xda,0x3b),
        new (0xf8,0xdc,0x32),
        new (0xfE,0xdd,0x16)
        ];
}
