/*
 * A single letter tile with an optional board position. Both constructors run Init, which
 * uppercases the letter and sets Points once: zero for a blank, otherwise a lookup by letter,
 * dictionary and game.
 */
using Models.StaticData;

namespace Models.Models;
public class Tile
{
    public char? Letter { get; set; }
    public bool IsBlank { get; set; }
    /// <summary>
    /// Set only in Init, so later changes to Letter or IsBlank leave it stale. Solution's scoring
    /// does not read it and looks up letter values itself.
    /// </summary>
    public int Points;
    public Position Position { get; set; }
    public bool ExistingBoardTile { get; set; }
    /// <summary>
    /// When the caller gives neither, the defaults are Wordfeud and the Danish dictionary.
    /// </summary>
    public Tile(char? letter, bool isBlank, SolverApp solverApp = SolverApp.Wordfeud, WfDictionary wfDictionary = WfDictionary.Danish)
    {       
        Init(letter, wfDictionary, isBlank, solverApp);
    }
    public Tile(char? letter, Position tilePosition, bool existingBoardTile, bool isBlank, SolverApp solverApp = SolverApp.Wordfeud, WfDictionary wfDictionary = WfDictionary.Danish)
    {
        Init(letter, wfDictionary, isBlank, solverApp);
        ExistingBoardTile = existingBoardTile;
        Position = tilePosition;
    }
    private void Init(char? letter, WfDictionary wfDictionary, bool isBlank, SolverApp solverApp)
    {
        IsBlank = isBlank;
        if (letter != null)
            Letter = char.ToUpper((char)letter);
        if (isBlank)
        {
            Points = 0;
        }
        else
        {
            Points = WordfeudDictionaryHelper.GetTileLetterPoints(Letter.ToString(), wfDictionary, solverApp);
        }
    }
}
