/*
 * Pairs a CellTypeEnm value with a Position built from the x and y passed to the constructor.
 */
namespace Models.Models;

public class BonusCell
{
    public CellTypeEnm BonusType { get; set; }
    public Position Position { get; set; }

    public BonusCell(CellTypeEnm bonusType, int x, int y)
    {
        BonusType = bonusType;
        Position = new Position(x, y);
    }
}
