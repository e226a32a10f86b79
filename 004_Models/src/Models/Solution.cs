/*
 * Represents one candidate move: its tiles, the word they spell, its score and any secondary words
 * formed by it. Adding or removing a tile re-sorts Tiles along PrimaryWordDirection and rebuilds
 * Word, so after each such call Word matches the tile order. SetPoints scores the secondaries and
 * then the whole move from a list of bonus cells, using letter values looked up per dictionary and
 * game. IsLocked masks the word as question marks, and its setter is the only one here that raises
 * PropertyChanged.
 */
using System.ComponentModel;
using System.Linq;
using System.Text;
using Models.StaticData;
using SkiaSharp;

namespace Models.Models;
public class Solution : INotifyPropertyChanged
{
    /// <summary>
    /// A move that lays exactly seven new tiles earns BingoPointValue; a move that lays six or
    /// eight new tiles does not.
    /// </summary>
    private const int NewLaidTilesQualifyForBingoCount = 7;
    private string _word;
    private bool _isLocked;
    /// <summary>
    /// UpdateLockedWord keeps this field current, but LockedWord computes its own value instead of
    /// reading it.
    /// </summary>
    private string _lockedWord;

    /// <summary>
    /// Both this field and _solverApp keep their default values when the tiles-and-points
    /// constructor is used; for _solverApp that is SolverApp.None, which gives a BingoPointValue of
    /// 50.
    /// </summary>
    private WfDictionary _wfDictionary;
    private SolverApp _solverApp;
    /// <summary>
    /// The class never changes this public field; a new value only affects the order of Tiles at
    /// the next add or remove.
    /// </summary>
    public Direction PrimaryWordDirection;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Called only from the IsLocked setter; changes to Word and Points notify no one.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    private int BingoPointValue
    {
        get
        {
            // SolverApp.None and any unlisted value get the same 50 as ScrabbleGo.
            return _solverApp switch
            {
                SolverApp.Wordfeud => 40,
                SolverApp.WordsWithFriends => 35,
                SolverApp.ScrabbleGo => 50,
                _ => 50,
            };
        }
    }

    public string Word
    {
        get => _word;
        set
        {
            _word = value;
            UpdateLockedWord();
        }
    }
    private void UpdateLockedWord()
    {
        _lockedWord = IsLocked ? new string('?', _word.Length) : _word;
    }

    public int Points { get; private set; }
    public bool IsLocked {
        get => _isLocked;
        set
        {
            // Events fire only on an actual change. LockedWord is computed when read, so handlers
            // already see the new masked text, even though UpdateLockedWord runs after them.
            if (_isLocked != value)
            {
                _isLocked = value;
                OnPropertyChanged(nameof(IsLocked));
                OnPropertyChanged(nameof(LockedWord));
                UpdateLockedWord();
            }
        }
    }
    /// <summary>
    /// Example: a Word of "CAT" reads as "???" while locked and as "CAT" when unlocked.
    /// </summary>
    public string LockedWord => IsLocked ? new string('?', _word.Length) : _word;

    public List<Tile> Tiles { get; private set; }
    public List<Solution> SecondarySolutions { get; set; }
    public List<BonusCell> BonusCells { get; private set; }

    /// <summary>
    /// Sorts the given list in place and derives Word from it. SecondarySolutions and BonusCells
    /// stay null here, so SetPoints and CalculatePointsForWord need AddSecondarySolutions first,
    /// and RemoveTile needs an instance built by the solverApp constructor.
    /// </summary>
    public Solution(List<Tile> solutionTiles, int points, Direction primaryWordDirection)
    {
        Tiles = solutionTiles;
        Points = points;
        this.PrimaryWordDirection = primaryWordDirection;
        SetPrimaryWord();
    }

    /// <summary>
    /// Starts with empty lists and no Word. Tiles come later through AddPrimaryWordTile, and each
    /// call re-sorts the tiles and rebuilds Word.
    /// </summary>
    public Solution(SolverApp solverApp, WfDictionary wfDictionary, Direction primaryWordDirection)
    {
        _wfDictionary = wfDictionary;
        _solverApp = solverApp;
        this.PrimaryWordDirection = primaryWordDirection;
        Tiles = new List<Tile>();
        BonusCells = new List<BonusCell>();
        SecondarySolutions = new List<Solution>();
    }
    /// <summary>
    /// The lists are new, but they hold the same Tile and Solution objects. AddPrimaryWordTile on
    /// the copy edits an existing Tile in place, so the change also shows in the original. IsLocked
    /// is not copied, so the copy starts unlocked.
    /// </summary>
    public Solution(Solution other)
    {
        Word = other.Word;
        Points = other.Points;
        Tiles = new List<Tile>(other.Tiles);
        SecondarySolutions = new List<Solution>(other.SecondarySolutions);
        BonusCells = new List<BonusCell>(other.BonusCells);
        _wfDictionary = other._wfDictionary;
        this.PrimaryWordDirection = other.PrimaryWordDirection;
        _solverApp = other._solverApp;
    }

    /// <summary>
    /// Two moves count as the same when the first new tile of each sits on the same cell with the
    /// same letter, both or neither use a blank, and either the word and direction match or each
    /// lays exactly one new tile.
    /// </summary>
    public bool IsRedundant(Solution otherSolution)
    {
        // Check if both solutions use the same word and direction, or a single new tile at the same position
        int newTilesThisSolutionUses = Tiles.Count(tile => !tile.ExistingBoardTile);
        int newTilesOtherSolutionUses = otherSolution.Tiles.Count(tile => !tile.ExistingBoardTile);
        if ((Word == otherSolution.Word && PrimaryWordDirection == otherSolution.PrimaryWordDirection) || (newTilesThisSolutionUses == 1 && newTilesOtherSolutionUses == 1))
        {
            // SetPrimaryWord keeps Tiles sorted, so this is each move's first new tile in reading
            // order. Example: two single-tile moves that both place E at (7,7) count as the same
            // move, even when their Word values differ.
            var tile1 = Tiles.FirstOrDefault(tile => !tile.ExistingBoardTile);
            var tile2 = otherSolution.Tiles.FirstOrDefault(tile => !tile.ExistingBoardTile);
            if (tile1 != null && tile2 != null && tile1.Position.Equals(tile2.Position))
            {
                //Check for being sure words cannot differ if using another rack tile to make same word.
                // A blank scores nothing, so a move with a blank differs from the same move with real tiles.
                if (tile1.Letter == tile2.Letter && Tiles.Any(tile => tile.IsBlank) == otherSolution.Tiles.Any(tile => tile.IsBlank))
                {
                    // Check if the tiles are the same and at the same position
                    return true;
                }
            }
        }
        // Also reached when either move lays no new tile, because FirstOrDefault then returns null
        // and the position check fails.
        return false;
    }

    public void AddPrimaryWordTile(string letter, int x, int y, bool existingBoardTile, bool isBlank)
    {
        var position = new Position(x, y);
        // Matching is by X and Y, so a tile at a position already in Tiles is overwritten rather
        // than added twice. The old tile keeps its IsBlank and Points, and its new letter is not
        // uppercased, unlike a new Tile. Only the first character of letter is used.
        var existingTile = Tiles.FirstOrDefault(t => t.Position.X == x && t.Position.Y == y);
        if (existingTile != null)
        {
            existingTile.Letter = letter.FirstOrDefault();
            existingTile.ExistingBoardTile = existingBoardTile;
        }
        else
        {
            var newTile = new Tile(letter.FirstOrDefault(), position, existingBoardTile, isBlank, _solverApp, _wfDictionary);
            Tiles.Add(newTile);
        }
        SetPrimaryWord();
    }

    public void AddSecondarySolutions(List<Solution> secondarySolutions)
    {
        // Replaces the list reference, so later changes to the caller's list also show here.
        SecondarySolutions = secondarySolutions;
    }
    /// <summary>
    /// Each secondary gets its own Points first. This solution's total recomputes those scores
    /// through CalculatePointsForWord instead of reading them, so Points here includes every
    /// secondary word's score.
    /// </summary>
    public void SetPoints(List<BonusCell> bonusCells)
    {
        foreach(var secondarySolution in SecondarySolutions)
        {
            secondarySolution.SetPoints(bonusCells);
        }
       Points = CalculatePointsForWord(bonusCells);
    }
    /// <summary>
    /// Adds up each non-blank tile's letter value times its letter multiplier, multiplies the sum
    /// by the product of word multipliers under any tile, then adds each secondary word's score and
    /// the bingo bonus. ExistingBoardTile is not checked, so the bonusCells passed in alone decide
    /// which bonuses count. Example with letter values C=3, A=1, T=1, A on a DL and T on a DW: (3 +
    /// 1*2 + 1) * 2 = 12, before secondaries and bingo.
    /// </summary>
    public int CalculatePointsForWord(List<BonusCell> bonusCells)
    {
        int points = 0;
        foreach (var tile in Tiles)
        {
            // A blank adds nothing and ignores any letter multiplier, but a word multiplier under
            // a blank still applies through GetWordBonus, which loops over all tiles.
            if(!tile.IsBlank)
            {
                var letter = tile.Letter.ToString();
                points += WordfeudDictionaryHelper.GetTileLetterPoints(letter, _wfDictionary, _solverApp) * GetLetterBonus(tile, bonusCells);
            }
        }

        int totalPoints = points * GetWordBonus(bonusCells);

        foreach (var secondarySolution in SecondarySolutions)
        {
            totalPoints += secondarySolution.CalculatePointsForWord(bonusCells);
        }

        if(IsBingo())
        {
            totalPoints += BingoPointValue;
        }

        return totalPoints;
    }
    private bool IsBingo()
    {
        try
        {
            int replacedTilesCount = Tiles.Count(t => !t.ExistingBoardTile);

            return replacedTilesCount == NewLaidTilesQualifyForBingoCount;
        }
        catch (Exception)
        {

            throw;
        }

    }
    private int GetLetterBonus(Tile tile, List<BonusCell> bonusCells)
    {
        // Only the first letter-bonus cell at the tile's position counts; with none, the
        // multiplier is 1.
        var bonusCell = bonusCells.FirstOrDefault(b => IsLetterBonus(b) && b.Position.Equals(tile.Position));
        if (bonusCell != null)
        {
            return GetLetterBonus(bonusCell);
        }
        return 1;
    }
    private bool IsLetterBonus(BonusCell bonusCell)
    {
        return bonusCell.BonusType == CellTypeEnm.DL
            || bonusCell.BonusType == CellTypeEnm.TL
            || bonusCell.BonusType == CellTypeEnm.QL;
    }
    private int GetLetterBonus(BonusCell letterBonusCell)
    {       
        return letterBonusCell.BonusType switch
        {
            CellTypeEnm.DL => 2,
            CellTypeEnm.TL => 3,
            CellTypeEnm.QL => 4,
            _ => 1
        };
    }
    private bool IsWordBonus(BonusCell bonusCell)
    {
        return bonusCell.BonusType == CellTypeEnm.DW
            || bonusCell.BonusType == CellTypeEnm.TW
            || bonusCell.BonusType == CellTypeEnm.QW;
    }
    private int GetWordBonus(BonusCell letterBonusCell)
    {        
        return letterBonusCell.BonusType switch
        {
            CellTypeEnm.DW => 2,
            CellTypeEnm.TW => 3,
            CellTypeEnm.QW => 4,
            _ => 1,
        };
    }
    /// <summary>
    /// Multipliers stack: a DW and a TW under one word give 2 * 3 = 6, and two DWs give 4. Each
    /// matching pair of bonus cell and tile multiplies once.
    /// </summary>
    private int GetWordBonus(List<BonusCell> bonusCells)
    {
        int result = 1;
        foreach (var bonusCell in bonusCells)
        {
            if (IsWordBonus(bonusCell))
            {
                foreach (var tile in Tiles)
                {
                    if (bonusCell.Position.Equals(tile.Position))
                    {
                        result *= GetWordBonus(bonusCell);
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Drops every tile and bonus cell at (x, y), then rebuilds Word in sorted order.
    /// </summary>
    public void RemoveTile(int x, int y)
    {
        var positionToRemove = new Position(x, y);
        // Remove tiles at the given position
        Tiles.RemoveAll(tile => tile.Position.Equals(positionToRemove));
        // Remove bonus cells at the given position
        BonusCells.RemoveAll(bonusCell => bonusCell.Position.Equals(positionToRemove));
        SetPrimaryWord();
    }

    /// <summary>
    /// Sorts Tiles in place, then rebuilds Word. Tiles with a null Position sort first and are left
    /// out of Word, as are tiles with a null Letter.
    /// </summary>
    private void SetPrimaryWord()
    {
        // Horizontal moves sort by row (Y), then by column (X); vertical moves sort by column,
        // then by row. Example: horizontal tiles T(5,2), C(3,2), A(4,2) sort to C, A, T, giving
        // the Word "CAT".
        Tiles.Sort((tile1, tile2) =>
        {
            if (tile1.Position == null && tile2.Position == null)
                return 0; // Both are null, consider them equal
            if (tile1.Position == null)
                return -1; // tile1 is null, place it before tile2
            if (tile2.Position == null)
                return 1; // tile2 is null, place it before tile1

            if (PrimaryWordDirection == Direction.Horizontal)
            {
                if (tile1.Position.Y == tile2.Position.Y)
                    return tile1.Position.X.CompareTo(tile2.Position.X);
                return tile1.Position.Y.CompareTo(tile2.Position.Y);
            }
            else
            {
                if (tile1.Position.X == tile2.Position.X)
                    return tile1.Position.Y.CompareTo(tile2.Position.Y);
                return tile1.Position.X.CompareTo(tile2.Position.X);
            }
        });
        // Extract letters in sorted order
        var wordBuilder = new StringBuilder();
        foreach (var tile in Tiles)
        {
            if ( tile.Position != null)
            {
                if(tile.Letter != null)
                {
                    wordBuilder.Append(tile.Letter.Value);
                }
                
            }
        }
        // Goes through the Word setter, so _lockedWord is refreshed as well.
        Word = wordBuilder.ToString();
    }
}
