/*
 * Pairs an integer rectangle with column and row counts, all set through the constructor and
 * settable afterwards.
 */
using SkiaSharp;

namespace Models.Models;

public class RectanglePlus
{
    public RectanglePlus(SKRectI rectangle, int columns, int rows)
    {
        Rectangle = rectangle;
        Columns = columns;
        Rows = rows;
    }

    public SKRectI Rectangle { get; set; }
    public int Columns { get; set; }
    public int Rows { get; set; }
}
