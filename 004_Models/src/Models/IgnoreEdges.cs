/*
 * Stores four edge flags, a count of positions on an edge and a list of colors, all set once by
 * the constructor, with no logic of its own.
 */
using SkiaSharp;

namespace Models.Models;

public class IgnoreEdges
{
    public bool Top { get; set; }
    public bool Bottom { get; set; }
    public bool Right { get; set; }
    public bool Left { get; set; }
    public int PositionsOnEdge { get; set; }
    public List<SKColor> ColorSetToIgnore { get; set; }

    public IgnoreEdges(bool top, bool bottom, bool right, bool left, int positionsOnEdge, List<SKColor> colorSetToIgnore)
    {
        Top = top;
        Bottom = bottom;
        Right = right;
        Left = left;
        PositionsOnEdge = positionsOnEdge;
        ColorSetToIgnore = colorSetToIgnore;
    }
}
