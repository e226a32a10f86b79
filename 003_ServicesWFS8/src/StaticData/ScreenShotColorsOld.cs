using SkiaSharp;
using System.Collections.Generic;
using System.Linq;

namespace ServicesWFS8.StaticData
{
    /// <summary>
    /// Static fields initialise in textual order, so AnyCellColors, which copies the lists above it
    /// once at type load, must stay below them. Later edits to those lists do not reach it. The
    /// fields are readonly references, but the lists they hold can still be changed.
    /// </summary>
    public static class ScreenShotColorsOld
    {
        //Colors of the starcell, reordered in step of 2...
        public static readonly List<SKColor> TL_Blue_Colors = new List<SKColor>() { new(69,97,161), new(52, 98, 155) };

        //Colors of the light green double letters...
        public static readonly List<SKColor> DL_Green_Colors = new List<SKColor>() { new(113, 154, 102), new(112, 151, 94) };

        //Colors of the dark red triple words...
        public static readonly List<SKColor> TW_Red_Colors = new List<SKColor>() { new(122, 55, 59), new(137, 49, 55) };

        //Colors of the (dark) orange double words... Including starcell
        public static readonly List<SKColor> DW_Orange_Colors = new List<SKColor>() { new(181, 113, 31), new(190, 128, 55), new(122, 125, 129), new(201, 125, 32) };

        //The colors of a white tile...
        public static readonly List<SKColor> Tile_Colors = new List<SKColor>() {
            new(226,229,218), new(241,234,155), new(212,211,154), new(251,248,243), new(253,250,245), new(220,211,196), new(217,195,131), new(246,231,212), new(219,222,227) , new(236,218,216) };

        //Colors that an EMPTY cell contains. This is the gray backgroundcolor...
        //This also holds for an empty startcell. So you do not have to take this into account when you already have checked the other colors...
        //In fact, since the stylish mod. It is still blue/greyish!...
        public static readonly List<SKColor> EmptyCell_Grey_Colors = new List<SKColor>() { new(40, 43, 49), new(43, 47, 56) };

        //Defines all colors that CAN be found in a cell. Where it is not important which one might be found...
        public static readonly List<SKColor> AnyCellColors =
                        TL_Blue_Colors
            .Concat(DL_Green_Colors)
            .Concat(TW_Red_Colors)
            .Concat(DW_Orange_Colors)
            .Concat(Tile_Colors)
            .Concat(EmptyCell_Grey_Colors)
            .ToList();

        /// <summary>
        /// A six-digit hex string parses with alpha 255, so it compares equal to the opaque RGB
        /// constructor entries.
        /// </summary>
        public static readonly List<SKColor> TabletLandscapeBoardSeparatorColors = new() { SKColor.Parse("#C0C2C8") };

        public static readonly List<SKColor> GreyOutsideBoardColors = new() { SKColor.Parse("#2D3445") };

        /// <summary>
        /// These are kept out of AnyCellColors, so a border pixel never counts as cell content.
        /// </summary>
        public static readonly List<SKColor> BlackCellBorderColors = new() { new(22, 25, 31), new(21, 25, 33), new(37, 39, 28), new(24, 24, 22) };

        //In Wordfeud Custom themes are possible. Then the Playarea could be a different color...
        public static readonly SKColor GridBlackColorLine_Color = new(0, 0, 0);

        /// <summary>
        /// The _WWF counterpart of GreyOutsideBoardColors, using a light shade instead of a dark
        /// one.
        /// </summary>
        public static readonly List<SKColor> GreyOutsideBoardColors_WWF = new() { SKColor.Parse("#E7E5E1") };

        public static readonly List<SKColor> WhiteCellBorderColors_WWF = new() { SKColor.Parse("#FFFFFF") };
    }
}
