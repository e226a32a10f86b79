/*
 * Maps (column, row) points to pixel rectangles and answers questions about the whole set: board
 * or rack shape, outer bounds, counts and center cell.
 */
using SkiaSharp;

namespace Models.Models;

public class GridCellDictionary
{
    public Dictionary<SKPoint, SKRectI> GridCellDict { get; set; }

    public GridCellDictionary()
    {
        GridCellDict = new Dictionary<SKPoint, SKRectI>();
    }

    public void AddGridCell(SKPoint skPointKey, SKRectI skRectI)
    {
        // Dictionary.Add throws ArgumentException on a key that is already present, so each point
        // can be added only once.
        GridCellDict.Add(skPointKey, skRectI);
    }

    public SKRectI? TryGet(SKPoint skPointKey)
    {
        if (GridCellDict.TryGetValue(skPointKey, out var skRectI))
        {
            return skRectI;
        }
        return null;
    }

    public bool IsValidBoard()
    {
        var testGridCell = new SKPoint(0, 0);
        var cellRect = TryGet(testGridCell);
        if (cellRect == null)
            return false;

        // A first cell such as (0,0,4,4) sums to 8, so it is rejected before the size checks.
        if (cellRect.Value.Top + cellRect.Value.Bottom + cellRect.Value.Left + cellRect.Value.Right < 10)
            return false;

        if (cellRect.Value.Width < 10 || cellRect.Value.Height < 10)
            return false;

        if (!IsAspectRatioCloseToSquare())
            return false;

        return true;
    }

    /// <summary>
    /// Checks the outer bounds of all cells, not the (0,0) cell, whose lookup only keeps Min and
    /// Max off an empty dictionary, where they throw. Example: width 1000 and height 1040 give
    /// 1.04, inside 0.95 to 1.05.
    /// </summary>
    public bool IsAspectRatioCloseToSquare()
    {
        var cellRect = TryGet(new SKPoint(0,0));
        if (cellRect == null)
            return false;

        decimal tolerance = 0.05m; // The tolerance as a percentage (5%)

        decimal width = RightX() - LeftX();
        decimal height = BottomY() - TopY();

        if (width > 0 && height > 0)
        {
            var aspectRatioCheck = height / width;
            var maxAspectRatio = 1.0m + tolerance;
            var minAspectRatio = 1.0m - tolerance;
            return aspectRatioCheck <= maxAspectRatio && aspectRatioCheck >= minAspectRatio;
        }
        else
        {
            return false;
        }
    }

    public bool IsValidRack()
    {
        // Accepts between 1 and 7 cells.
        return GridCellDict.Count > 0 && GridCellDict.Count < 8;
    }

    public int TopY()
    {
        return GridCellDict.Values.Min(rect => rect.Top);
    }

    public int BottomY()
    {
        return GridCellDict.Values.Max(rect => rect.Bottom);
    }

    public int LeftX()
    {
        return GridCellDict.Values.Min(rect => rect.Left);
    }

    public int RightX()
    {
        return GridCellDict.Values.Max(rect => rect.Right);
    }

    /// <summary>
    /// Keys 0 to 14 give 15; an empty dictionary makes Max throw.
    /// </summary>
    public int ColumnCount()
    {
        return GridCellDict.Keys.Max(key => (int)key.X) + 1;
    }

    public int RowCount()
    {
        return GridCellDict.Keys.Max(key => (int)key.Y) + 1;
    }

    /// <summary>
    /// Integer division picks the middle cell, so a 15 by 15 grid matches only (7,7).
    /// </summary>
    public bool IsCenterCell(int column, int row)
    {
        return column == ColumnCount() / 2 && row == RowCount() / 2;
    }
}
