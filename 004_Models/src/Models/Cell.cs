/*
 * Holds an optional character string with integer X and Y; the parameterless constructor leaves
 * Chars null and both coordinates zero.
 */
namespace Models.Models;

public class Cell
{
    public string? Chars { get; set; }
    public int X { get; set; }
    public int Y { get; set; }

    public Cell(string? chars, int x, int y)
    {
        Chars = chars;
        X = x;
        Y = y;
    }

    public Cell()
    {
    }
}
