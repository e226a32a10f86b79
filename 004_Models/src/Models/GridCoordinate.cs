/*
 * Pairs an integer coordinate with an IsGhost flag, both set by the constructor.
 */
namespace Models.Models;

public class GridCoordinate
{
    public GridCoordinate(int coordinate, bool isGhost)
    {
        Coordinate = coordinate;
        IsGhost = isGhost;
    }

    public int Coordinate { get; set; }
    public bool IsGhost { get; set; }
}
