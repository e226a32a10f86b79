/*
 * IsBlank is set once in the constructor and is true only for "*"; changing Letter later does not
 * update it.
 */
namespace Models.Models;

public class RackTile
{
    public string? Letter { get; set; }
    public bool IsBlank { get; set; }

    public RackTile(string? letter)
    {
        Letter = letter;
        IsBlank = Letter == "*";
    }
}
