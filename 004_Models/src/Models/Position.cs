/*
 * An integer X,Y pair compared by value: Equals needs the same runtime type and equal coordinates,
 * and the hash is (X << 2) ^ Y, so (3,5) gives 9.
 */
namespace Models.Models;
public class Position
{
    public Position(int x, int y)
    {
        X = x;
        Y = y;
    }

    public int X { get; set; }
    public int Y { get; set; }

    public override bool Equals(object? obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }
        var point = (Position)obj!;
        return X == point.X && Y == point.Y;
    }
    public override int GetHashCode()
    {
        return X << 2 ^ Y;
    }
}
