/*
 * Pairs a color, a Direction and one line coordinate with a list of coordinates that starts empty
 * and is filled by callers.
 */
using SkiaSharp;

namespace Models.Models;

public class ColorLine
{
    public SKColor Color { get; set; }
    public Direction Direction { get; set; }
    public int LineCoordinate { get; set; }
    public List<int> ColorCoordinates { get; set; }

    /// <summary>
    /// True when at least gridLines coordinates are stored; for example, 15 entries pass a check
    /// for 15.
    /// </summary>
    public bool HasMinimumGridlines(int gridLines) => ColorCoordinates.Count >= gridLines;

    public ColorLine(SKColor color, Direction direction, int lineCoordinate)
    {
        Color = color;
        Direction = direction;
        LineCoordinate = lineCoordinate;
        ColorCoordinates = new List<int>();
    }
}
