/*
 * Builds a GridCellDictionary from two lists of line positions, x values in Horizontal and y
 * values in Vertical, with one rectangle per gap between neighbouring lines.
 */
using SkiaSharp;

namespace Models.Models;

public class GridLines
{
    public GridLines()
    {
        Horizontal = new List<int>();
        Vertical = new List<int>();
    }

    public List<int> Horizontal { get; set; }
    public List<int> Vertical { get; set; }

    public GridCellDictionary GenerateGridCellDictionary()
    {
        var dictionary = new GridCellDictionary();
        // Sorting reorders the caller's lists in place, and fewer than two entries in either list
        // yields an empty dictionary.
        Vertical.Sort();
        Horizontal.Sort();

        for (int rowIndex = 0; rowIndex < Vertical.Count - 1; rowIndex++)
        {
            for (int columnIndex = 0; columnIndex < Horizontal.Count - 1; columnIndex++)
            {
                int x = Horizontal[columnIndex];
                int right = Horizontal[columnIndex + 1];
                int y = Vertical[rowIndex] + 1; // Add 1 to reduce gridline width from rectangle
                int bottom = Vertical[rowIndex + 1];

                var skPointKey = new SKPoint(columnIndex, rowIndex);
                // Example: Horizontal 10,50,90 and Vertical 0,40 give cell (0,0) as 10,1,50,40 and
                // cell (1,0) as 50,1,90,40.
                var skRectI = new SKRectI(x, y, right, bottom);

                dictionary.AddGridCell(skPointKey, skRectI);
            }
        }
        return dictionary;
    }
}
