/*
 * Word orientation; Solution orders horizontal tiles by row, then by column.
 */
namespace Models.Models;

public enum Direction
{
    Horizontal,
    Vertical
}
