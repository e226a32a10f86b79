/*
 * Checks the pipeline beneath the app without the host. It covers reading a Wordfeud screenshot
 * into board, rack and bonus squares, solving that reading with the embedded English trie, and
 * small solver cases built from hand-made word lists and tiles. ReadAsync wires the OCR service
 * from the image service, the letter patterns and TestAppConfig. SolveAsync builds a trie from the
 * given words and solves a 15×15 board. EnglishBoard is the expected reading of the English
 * screenshot, and AppTests also uses it for the screen's row count.
 */
using Models.Interfaces;
using Models.Models;
using Models.StaticData;
using ServicesWFS8.Services;
using SkiaSharp;

// Reading a screenshot (OcrServiceMunchs + ImageService_Wordfeud + LetterPatternService), the
// embedded tries (TrieService) and the solver's rules (SolverService).
public class ServicesWFS8Tests
{
    /// <summary>
    /// Row index is the board's y and character index its x; '.' is an empty square.
    /// </summary>
    internal static readonly string[] EnglishBoard =
    [
        "...............", "...............", "............Z..", "............IF.", ".........DENTAL",
        "..........V.EX.", ".......H..E....", "......HEDONIC..", "....R..D..L....", "....O..O..Y....",
        "....BRENT......", "....O..I..V....", ".GAITS.S..E....", "....I..MUNGED..", "....C.....A....",
    ];

    /// <summary>
    /// Opens the file under TestData relative to the working directory. The stream is disposed only
    /// after the awaited read completes.
    /// </summary>
    internal static async Task<OcrResult> ReadAsync(string fileName, WfDictionary wfDictionary)
    {
        var ocrService = new OcrServiceMunchs(new ImageService_Wordfeud(), new LetterPatternService(SolverApp.Wordfeud), new TestAppConfig());
        using var stream = File.OpenRead(Path.Combine("TestData", fileName));
        return await ocrService.GetOcrResultAsync(stream, wfDictionary);
    }

    /// <summary>
    /// Fills 15 rows with dots, then writes each tile's letter at [Y][X]. A null Letter or a
    /// coordinate outside 0–14 throws, and a later tile on the same square overwrites an earlier
    /// one.
    /// </summary>
    internal static string[] BoardRows(IEnumerable<Tile> tiles)
    {
        var rows = Enumerable.Range(0, 15).Select(_ => new char[15]).ToArray();
        foreach (var row in rows) Array.Fill(row, '.');
        foreach (var tile in tiles) rows[tile.Position.Y][tile.Position.X] = tile.Letter!.Value;
        return rows.Select(row => new string(row)).ToArray();
    }

    [Fact]
    public async Task Screenshot_IsReadIntoBoardRackAndBonusSquares()
    {
        var ocrResult = await ReadAsync("screenshot_english.png", WfDictionary.English_SOWPODS);

        // The error messages are passed as the assertion message so that a failed read says why.
        Assert.False(ocrResult.OcrError(), ocrResult.OcrErrorMessages());
        Assert.Equal((15, 15), (ocrResult.Columns, ocrResult.Rows));
        Assert.Equal(EnglishBoard, BoardRows(ocrResult.BoardTiles));
        Assert.Equal("QSUEAGM", string.Concat(ocrResult.RackTiles.Select(t => t.Letter)));
        // ToDictionary throws on a duplicate position, so each bonus square must be read only
        // once.
        var bonus = ocrResult.BonusCells.ToDictionary(b => (b.Position.X, b.Position.Y), b => b.BonusType);
        Assert.Equal(CellTypeEnm.TL, bonus[(0, 0)]);
        Assert.Equal(CellTypeEnm.TW, bonus[(4, 0)]);
        Assert.Equal(CellTypeEnm.DL, bonus[(7, 0)]);
        Assert.Equal(CellTypeEnm.DL, bonus[(1, 1)]);
        Assert.Equal(CellTypeEnm.TL, bonus[(5, 1)]);
        Assert.Equal(CellTypeEnm.DW, bonus[(2, 2)]);
        // The same TL is also exposed through the board cells' Chars.
        Assert.Equal("TL", ocrResult.BoardCells.Single(c => c.X == 0 && c.Y == 0).Chars);
    }

    [Fact]
    public async Task ReadBoard_SolvedWithEnglishTrie_GivesBestFirstMovesFromTheRack()
    {
        var ocrResult = await ReadAsync("screenshot_english.png", WfDictionary.English_SOWPODS);
        var trie = await new TrieService().GetTrieAsync(WfDictionary.English_SOWPODS);

        var solutions = await new SolverService().GetSolutionsAsync(trie, WfDictionary.English_SOWPODS, SolverApp.Wordfeud,
            ocrResult.BonusCells, ocrResult.BoardTiles, ocrResult.RackTiles, ocrResult.Columns, ocrResult.Rows);

        Assert.InRange(solutions.Count, 10, 50);
        // Points must already be in descending order, which is the order the app shows.
        Assert.Equal(solutions.OrderByDescending(s => s.Points).Select(s => s.Points), solutions.Select(s => s.Points));
        var occupied = ocrResult.BoardTiles.Select(t => (t.Position.X, t.Position.Y)).ToHashSet();
        foreach (var solution in solutions)
        {
            Assert.True(trie.IsWord(solution.Word), solution.Word);
            var newTiles = solution.Tiles.Where(t => !t.ExistingBoardTile).ToList();
            Assert.NotEmpty(newTiles);
            // New tiles may only go on squares that were empty in the reading.
            Assert.All(newTiles, t => Assert.DoesNotContain((t.Position.X, t.Position.Y), occupied));
            // Each solution gets a fresh rack. Remove returns false once a letter is used up, so
            // no solution may place more of a letter than the rack holds, for example a second Q.
            var rack = "QSUEAGM".ToList();
            Assert.All(newTiles, t => Assert.True(rack.Remove(t.Letter!.Value), solution.Word));
        }
    }

    /// <summary>
    /// The trie holds only the given words, so those are the only words the solver can form. Each
    /// rack character becomes one RackTile, and '*' serves as the blank in the blank test.
    /// </summary>
    static async Task<List<Solution>> SolveAsync(string[] words, string rack, List<BonusCell> bonusCells, params Tile[] boardTiles)
    {
        var trie = await new TrieService().BuildTrieAsync(words, WfDictionary.English_SOWPODS);
        return await new SolverService().GetSolutionsAsync(trie, WfDictionary.English_SOWPODS, SolverApp.Wordfeud, bonusCells,
            boardTiles.ToList(), rack.Select(c => new RackTile(c.ToString())).ToList(), 15, 15);
    }

    /// <summary>
    /// Builds a Wordfeud tile at (x, y) with English scores, used here as a tile already on the
    /// board.
    /// </summary>
    static Tile BoardTile(char letter, int x, int y) => new(letter, new Position(x, y), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS);

    /// <summary>
    /// Sums plain tile values with no bonuses, so expected scores can be written from the letters
    /// instead of as fixed numbers.
    /// </summary>
    static int Points(string letters) => letters.Sum(c => WordfeudDictionaryHelper.GetTileLetterPoints(c.ToString(), WfDictionary.English_SOWPODS, SolverApp.Wordfeud));

    [Fact]
    public async Task FirstMove_CoversTheCentre_WithLetterAndWordBonuses()
    {
        // Only three bonus squares exist: DW on the centre (7,7), then TL and DL to its right.
        // Only CAT placed across from the centre covers all three.
        var bonusCells = new List<BonusCell> { new(CellTypeEnm.DW, 7, 7), new(CellTypeEnm.TL, 8, 7), new(CellTypeEnm.DL, 9, 7) };

        var solutions = await SolveAsync(["cat"], "TAC", bonusCells);

        // Every first move must cover the centre square.
        Assert.All(solutions, s => Assert.Contains(s.Tiles, t => t.Position.X == 7 && t.Position.Y == 7));
        Assert.Equal(6, solutions.Count); // three places across row 7, three down column 7
        var best = solutions[0];
        Assert.Equal(Direction.Horizontal, best.PrimaryWordDirection);
        Assert.Equal((7, 7), (best.Tiles[0].Position.X, best.Tiles[0].Position.Y));
        // C on the DW, A tripled, T doubled, the whole word doubled.
        Assert.Equal((Points("C") + 3 * Points("A") + 2 * Points("T")) * 2, best.Points);
    }

    [Fact]
    public async Task SevenTilesFromTheRack_ScoreTheBingo()
    {
        // With no bonus squares, every placement of all seven rack tiles scores the letter sum
        // plus the 40-point bonus.
        var solutions = await SolveAsync(["aeginst"], "TSINGAE", []);

        Assert.All(solutions, s => Assert.Equal(Points("AEGINST") + 40, s.Points));
    }

    [Fact]
    public async Task CrossWords_AreScored_AndAnInvalidCrossWordRejectsTheMove()
    {
        // A and T across the centre form AT.
        var boardTiles = new[] { BoardTile('A', 7, 7), BoardTile('T', 8, 7) };

        var withCrossWords = await SolveAsync(["at", "no", "an", "to"], "NO", [], boardTiles);
        // Places NO on row 8 starting at x ≥ 7: N under A and O under T form the cross words AN
        // and TO, and both are scored with the main word.
        var underneath = withCrossWords.Single(s => s.Word == "NO" && s.Tiles.All(t => t.Position.Y == 8 && t.Position.X >= 7));
        Assert.Equal(Points("NO") + Points("AN") + Points("TO"), underneath.Points);

        // Without TO in the word list, the same placement is rejected because the O under T forms
        // a word the trie lacks.
        var withoutTo = await SolveAsync(["at", "no", "an"], "NO", [], boardTiles);
        Assert.DoesNotContain(withoutTo, s => s.Word == "NO" && s.Tiles.All(t => t.Position.Y == 8 && t.Position.X >= 7));
    }

    [Fact]
    public async Task ABlank_IsTriedAsEachLetter_AsTheFirstNewTile_AndBeforeTheRackTilesAfterIt()
    {
        // With the rack "*T", the blank must become A, the first new tile, to make AT.
        var blankFirst = await SolveAsync(["at"], "*T", []);
        Assert.Contains(blankFirst, s => s.Word == "AT" && s.Tiles.Single(t => t.IsBlank).Letter == 'A');

        // With the rack "T*A", TAX needs the blank as X, the last tile, placed after the rack
        // tiles T and A.
        var tileAfterTheBlank = await SolveAsync(["tax"], "T*A", []);
        Assert.Contains(tileAfterTheBlank, s => s.Word == "TAX" && s.Tiles.Single(t => t.IsBlank).Letter == 'X');
    }

    [Fact]
    public void DutchTileScores_InScrabbleGo_RaiseOnlyTheU()
    {
        // In Scrabble Go's Dutch scores, D, R, S and T are worth 2 and U is worth 4.
        Assert.Equal([2, 2, 2, 2, 4], "DRSTU".Select(c => WordfeudDictionaryHelper.GetTileLetterPoints(c.ToString(), WfDictionary.Dutch, SolverApp.ScrabbleGo)));
    }

    [Fact]
    public void LetterPattern_ScaledBelowHalfItsSize_ReadsItsEdgePointsInsideTheLetter()
    {
        // A narrow I: 9 pixels wide against a 20-pixel pattern, black only in its last column.
        var pattern = new LetterPattern('I', 20, 20, [(19, 0), (19, 10)], [(0, 0)]);
        // A 9×9 letter against a 20×20 pattern, a scale below one half. For IsLetter to hold, the
        // pattern's points at x 19 must land in the letter's last column.
        using var letter = new SKBitmap(9, 9);
        letter.Erase(SKColors.White);
        for (int y = 0; y < 9; y++) letter.SetPixel(8, y, SKColors.Black);

        Assert.True(pattern.IsLetter(letter));
    }

    [Fact]
    public async Task EmbeddedTrie_AnswersPrefixesAndWords_AndAMissingDictionaryThrows()
    {
        var trieService = new TrieService();
        // GetTrieAsync throws FileNotFoundException for German, which has no embedded trie.
        var trie = await trieService.GetTrieAsync(WfDictionary.English_SOWPODS);

        Assert.True(trie.IsWord("GAME"));
        Assert.True(trie.IsPrefix("GAM"));
        // GAM is a prefix but not a word, and GAMZ is neither.
        Assert.False(trie.IsWord("GAM"));
        Assert.False(trie.IsPrefix("GAMZ"));
        Assert.True((await trieService.GetTrieAsync(WfDictionary.Dutch)).IsWord("HUIS"));
        await Assert.ThrowsAsync<FileNotFoundException>(() => trieService.GetTrieAsync(WfDictionary.German));
    }

    [Fact]
    public async Task ImageWithoutABoard_GivesBoardNotFound_AndHidesTheResult()
    {
        // A plain sky-blue 1080×2160 PNG, so there is no board to find.
        using var bitmap = new SKBitmap(1080, 2160);
        bitmap.Erase(SKColors.SkyBlue);
        using var stream = new MemoryStream(bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
        var ocrService = new OcrServiceMunchs(new ImageService_Wordfeud(), new LetterPatternService(SolverApp.Wordfeud), new TestAppConfig());

        var ocrResult = await ocrService.GetOcrResultAsync(stream, WfDictionary.English_SOWPODS);

        // The result is invalid with exactly one error, BoardNotFound, and ShowOcrResult is false
        // so the app hides it.
        Assert.False(ocrResult.Valid);
        Assert.Equal(OcrErrorType.BoardNotFound, Assert.Single(ocrResult.OcrErrors).ErrorType);
        Assert.False(ocrResult.ShowOcrResult());
    }
}

/// <summary>
/// Gives the OCR service a Wordfeud config with 11 initial keys, 6 locked solutions for the free
/// version and none for pro, and an empty dictionary list and store link.
/// </summary>
class TestAppConfig : IAppConfig
{
    public Version Version => new(1, 0);
    public int KeysInit => 11;
    public int FreeVersionLockedSolutions => 6;
    public int ProVersionLockedSolutions => 0;
    public bool TestVersion => false;
    public bool SaveDebugImages => false;
    public bool MarketingMode => false;
    public IReadOnlyList<WfDictionary> SupportedDictionaryKeys => [];
    public SolverApp SolverApp => SolverApp.Wordfeud;
    public string SolverAppNiceName => "Wordfeud";
    public string PlayStoreUrl => "";
    public int BoardsToSolveBeforeReviewPopup => 50;
}
