using Models.Interfaces;
using Models.Models;
using Models.StaticData;

namespace ServicesWFS8.Services
{
    /// <summary>
    /// Lists legal moves by trying every row and column of the board. GetSolutionsAsync stores the
    /// board, rack, dictionary and dimensions in fields that every search method reads, so each
    /// call replaces the state of the previous one.
    /// </summary>
    public class SolverService : ISolverService
    {
        private char[,] _board;
        private string _rack;
        WfDictionary _wfDictionary;
        SolverApp _solverApp;
        string _dictionaryWhiteList;
        List<BonusCell> _bonusCells;
        int _columns;
        int _rows;
        int _centerXIndex;
        int _centerYIndex;

        /// <summary>
        /// Returns three fixed solutions worth 100, 90 and 80 points; the cells argument is not
        /// used.
        /// </summary>
        public Task<List<Solution>> GetTestSolutionsAsync(List<Cell> cells)
        {
            return CreateTestSolutions();
        }
        private async Task<List<Solution>> CreateTestSolutions()
        {

            List<Solution> solutions = new List<Solution>();

            List<Tile> tilesBarackDown = new List<Tile>
            {
                new Tile('H', new Position(5, 6), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS),
                new Tile('I', new Position(5, 7), false, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS),
                new Tile('G', new Position(5, 8), false, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS),
                new Tile('E', new Position(5, 9), false, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS)
            };
            solutions.Add(new Solution(tilesBarackDown, 100, Direction.Vertical));

            List<Tile> tilesAagLong = new List<Tile>
            {
                new Tile('A', new Position(8, 8), false, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS),
                new Tile('L', new Position(9, 8), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS),
                new Tile('G', new Position(10, 8), false, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS),
                new Tile('O', new Position(11, 8), false, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS)
            }; ;
            solutions.Add(new Solution(tilesAagLong, 90, Direction.Horizontal));


            List<Tile> tilesGoode = new List<Tile>
            {
                new Tile('G', new Position(7, 9), false, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS),
                new Tile('O', new Position(8, 9), false, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS),
                new Tile('D', new Position(9, 9), true, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS),
                new Tile('E', new Position(10, 9), false, false, SolverApp.Wordfeud, WfDictionary.English_SOWPODS)
            };
            solutions.Add(new Solution(tilesGoode, 80, Direction.Horizontal));

            return solutions;
        }



        // Get All Possible Solutions as List of Solutions - includes point.
        // These return the full solution, including tiles already on the board.
        public async Task<List<Solution>> GetSolutionsAsync(Trie trie, WfDictionary wfDictionary, SolverApp solverApp, List<BonusCell> bonusCells, List<Tile> boardTiles, List<RackTile> rackTiles, int columns, int rows)
        {
            // board, rack, trie, for use in solver methods
            _wfDictionary = wfDictionary;
            _solverApp = solverApp;
            _dictionaryWhiteList = WordfeudDictionaryHelper.GetCharacterWhiteList(wfDictionary);
            _bonusCells = bonusCells;
            // Integer division gives the centre for odd sizes, e.g. 15 columns gives (15 - 1) / 2
            // = 7; 14 columns would give 6.
            _centerXIndex = (columns - 1) / 2; // Calculate once
            _centerYIndex = (rows - 1) / 2;    // Calculate once
            _columns = columns;
            _rows = rows;

            // Board and rack must be set before the search, which reads them only from fields.
            _board = CreateBoard(bonusCells, boardTiles, columns, rows);
            PopulateRack(rackTiles);

            // At most 50 of the highest-scoring solutions are returned.
            return GetValidSolutions(trie, 50);
        }
        private void PopulateRack(List<RackTile> rackTiles)
        {
            // One character per rack tile, in rack order; a '*' stands for a blank and is expanded
            // during the search.
            _rack = string.Join("", rackTiles.Select(rt => rt.Letter));
        }

        /// <summary>
        /// The board is indexed [row, column], that is [Y, X], with ' ' in every empty cell;
        /// bonusCells is not read. A tile whose Letter is null makes the cast throw, and a position
        /// off the board throws IndexOutOfRangeException. When two tiles share a cell, the later
        /// one wins.
        /// </summary>
        public char[,] CreateBoard(List<BonusCell> bonusCells, List<Tile> boardTiles, int columns, int rows)
        {
            // Since we need to remove bonus cells after the first play, this isn't actually helpful at all.
            // Would have been useful if we had a visual display.

            // convert bonus cells to char[,] board
            char[,] cellBoard = new char[rows, columns];

            // Initialize the array with a space character
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    cellBoard[row, column] = ' ';
                }
            }


            // now add the tiles letters
            foreach (Tile tile in boardTiles)
            {
                char? letter = tile.Letter;

                int col = tile.Position.X;
                int row = tile.Position.Y;

                cellBoard[row, col] = (char)letter;
            }
            return cellBoard;
        }

        // Find all possible solutions.
        // These return the full solution, including tiles already on the board.
        public List<Solution> GetValidSolutions(Trie trie, int maxSolutions)
        {
            // Rows are searched first, then columns, and Parallel.For returns only after all its
            // iterations finish. Both loops write into one list under a lock, since List<T> is not
            // thread-safe, so the order of entries before sorting varies between runs.
            List<Solution> validSolutions = new List<Solution>();

            // Rows
            System.Threading.Tasks.Parallel.For(0, _rows, rowIndex =>
            {
                if (!SkipLine(rowIndex, _board, Direction.Horizontal))
                {
                    char[] line = GetLine(rowIndex, _board, Direction.Horizontal);
                    List<Solution> validSolutionsRow = GetValidLineSolutions(trie, line, rowIndex, Direction.Horizontal);

                    lock (validSolutions)
                    {
                        validSolutions.AddRange(validSolutionsRow);
                    }
                }
            });



            // Columns
            System.Threading.Tasks.Parallel.For(0, _columns, columnIndex =>
            {
                if (!SkipLine(columnIndex, _board, Direction.Vertical))
                {
                    char[] line = GetLine(columnIndex, _board, Direction.Vertical);
                    List<Solution> validSolutionsRow = GetValidLineSolutions(trie, line, columnIndex, Direction.Vertical);

                    lock (validSolutions)
                    {
                        validSolutions.AddRange(validSolutionsRow);
                    }
                }
            });


            // sort and then pitch off the bottom, leaving only maxSolutions highest scoring
            validSolutions.Sort((s1, s2) => s2.Points.CompareTo(s1.Points));

            return validSolutions.Take(maxSolutions).ToList();

        }

        // get the line we are processing
        private char[] GetLine(int index, char[,] board, Direction direction)
        {
            int lineLength = direction == Direction.Horizontal ? _columns : _rows;
            char[] line = new char[lineLength];
            for (int position = 0; position < lineLength; position++)
            {
                line[position] = direction == Direction.Horizontal
                    ? board[index, position]
                    : board[position, index];
            }
            return line;
        }

        /// <summary>
        /// A line is skipped only when it and its neighbouring lines are all empty. The centre row
        /// and column are always searched, so on an empty 15 by 15 board only row 7 and column 7
        /// are.
        /// </summary>
        private bool SkipLine(int index, char[,] board, Direction direction)
        {
            // Always process the critical lines
            if ((direction == Direction.Horizontal && index == _centerYIndex) ||
                (direction == Direction.Vertical && index == _centerXIndex))
            {
                return false;
            }

            // Fast check for empty line
            int lineLength = (direction == Direction.Horizontal) ? _columns : _rows;
            bool isCurrentLineEmpty = true;
            for (int position = 0; position < lineLength; position++)
            {
                if ((direction == Direction.Horizontal ? board[index, position] : board[position, index]) != ' ')
                {
                    isCurrentLineEmpty = false;
                    break;
                }
            }

            if (!isCurrentLineEmpty)
            {
                return false;
            }

            // Check both adjacent lines
            if (direction == Direction.Horizontal)
            {
                if (index > 0 && !IsRowEmpty(index - 1, board)) return false;
                if (index < _rows - 1 && !IsRowEmpty(index + 1, board)) return false;
            }
            else
            {
                if (index > 0 && !IsColumnEmpty(index - 1, board)) return false;
                if (index < _columns - 1 && !IsColumnEmpty(index + 1, board)) return false;
            }

            return true;
        }

        private bool IsRowEmpty(int rowIndex, char[,] board)
        {
            for (int col = 0; col < _columns; col++)
            {
                if (board[rowIndex, col] != ' ')
                {
                    return false;
                }
            }
            return true;
        }

        private bool IsColumnEmpty(int columnIndex, char[,] board)
        {
            for (int row = 0; row < _rows; row++)
            {
                if (board[row, columnIndex] != ' ')
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Tries every position on the line as the first cell of a word. An empty cell gets each
        /// rack character in turn, a blank as each letter; an occupied cell starts from the board
        /// letter. Each rack character is taken out before the search and put back at the same
        /// index afterwards, so modifiedRack equals the full rack again between attempts.
        /// </summary>
        public List<Solution> GetValidLineSolutions(Trie trie, char[] line, int lineIndex, Direction direction)
        {
            // valid solutions for this line, or "" if at the end of the iterations
            List<Solution> validLineSolutions = new List<Solution>();

            // use a copy of the rack as we change it
            string modifiedRack = _rack;

            for (int position = 0; position < line.Length; position++)
            {

                // if primary word grows out it away from the initial letter
                string usedFromRack = "";

                // this will track the characters we've used thus far
                Solution primarySolutionTrack = new Solution(_solverApp, _wfDictionary, direction);

                if (line[position] == ' ')
                {   // this position on the line is empty (not a letter on the board)
                    for (int rackIndex = 0; rackIndex < modifiedRack.Length; rackIndex++)
                    {
                        // take the letter out of the rack
                        char letter = modifiedRack[rackIndex];
                        // Removing the tile keeps it from being placed again deeper in the search.
                        modifiedRack = modifiedRack.Remove(rackIndex, 1);

                        // a blank is tried as each letter of the dictionary, as deeper in the search
                        bool isBlank = letter == '*';
                        foreach (char placedLetter in isBlank ? _dictionaryWhiteList : letter.ToString())
                        {
                            // add in the word
                            usedFromRack += placedLetter;
                            AddTileToSolution(primarySolutionTrack, placedLetter, position, lineIndex, direction, false, isBlank);

                            // now check the subsequent letters
                            DepthFirstSearchAddValidWords(trie, primarySolutionTrack, line, position, lineIndex, direction, modifiedRack, usedFromRack, validLineSolutions);

                            usedFromRack = usedFromRack.Remove(usedFromRack.Length - 1);

                            // remove tile from primary solution track
                            if (direction == Direction.Horizontal)
                            {
                                // RemoveTile takes (x, y), so the line position is x for a row and y
                                // for a column.
                                primarySolutionTrack.RemoveTile(position, lineIndex);
                            }
                            else
                            {
                                primarySolutionTrack.RemoveTile(lineIndex, position);
                            }
                        }

                        // replace the letter in the rack
                        modifiedRack = modifiedRack.Insert(rackIndex, letter.ToString());
                    }

                }
                else
                {   // this position already has a tile on the board

                    // by setting 'existingBoardTile' = true we mean don't award any points for this tile.
                    // Solution.GetWord() will check for existing tiles as well.

                    bool isBlank = false;
                    AddTileToSolution(primarySolutionTrack, line[position], position, lineIndex, direction, true, isBlank);

                    DepthFirstSearchAddValidWords(trie, primarySolutionTrack, line, position, lineIndex, direction, modifiedRack, usedFromRack, validLineSolutions);
                }
            }

            return validLineSolutions;
        }


        /// <summary>
        /// Maps a line position to board coordinates. For a row, x is the position and y the line
        /// index; for a column it is the other way round.
        /// </summary>
        private void AddTileToSolution(Solution solution, char letter, int pos, int lineIndex, Direction direction, bool existingTile, bool isBlank)
        {
            // Calculate position and add tile in one step
            if (direction == Direction.Horizontal)
            {
                solution.AddPrimaryWordTile(letter.ToString(), pos, lineIndex, existingTile, isBlank);
            }
            else
            {
                solution.AddPrimaryWordTile(letter.ToString(), lineIndex, pos, existingTile, isBlank);
            }
        }


        // This is the DFS method
        void DepthFirstSearchAddValidWords(Trie trie, Solution testSolution, char[] line, int firstLetterPosition, int lineIndex, Direction direction, string rack, string usedFromRack, List<Solution> validLineSolutions)
        {
            // Extends the word in testSolution to the right from firstLetterPosition. A word is
            // recorded when all of these hold: it is in the dictionary, it uses at least one rack
            // tile, and no board letter sits directly before or after it. It must also touch the
            // board or the centre, not already be listed, and have only valid cross words. The
            // search then continues while the word is still a prefix.
            if (IsOutOfBounds(firstLetterPosition, line))
            {
                return;
            }

            // Works on a copy because the rack loops remove the tile they added from testSolution
            // after this returns.
            Solution primarySolutionTrack = new Solution(testSolution);

            // Example: a word of 3 letters starting at 4 makes the next position 7.
            int nextPosition = GetPositionAfterSolution(firstLetterPosition, primarySolutionTrack);

            // Add any existing board letters to end of word
            AddBoardCharactersToSolutionIncrementNextPosition(primarySolutionTrack, ref nextPosition, line, lineIndex, direction);


            if ((trie.IsPrefix(primarySolutionTrack.Word)))
            {
                // An empty usedFromRack means every letter was already on the board, which is not
                // a move.
                if (trie.IsWord(primarySolutionTrack.Word) && usedFromRack != "")
                {
                    // make sure we don't keep going, or are about to hit a character at the beginning or end of the line.
                    // also we need to check the secondary words at this point.
                    // if any secondary solution fails IsWord(), flag the whole solution as invalid.

                    // we don't need to continue at this point if word is already invalid (adjoining letter or invalid secondary word)
                    bool noMoreCharsAtTheRight = (nextPosition + 1 >= line.Length || line[nextPosition] == ' ');
                    bool noMoreCharsAtTheLeft = (firstLetterPosition - 1 < 0 || line[firstLetterPosition - 1] == ' ');

                    if (noMoreCharsAtTheRight && noMoreCharsAtTheLeft &&
                        SolutionHasValidPosition(primarySolutionTrack))
                    {
                        // The same placement can be reached from more than one start position, so
                        // the duplicate test runs before the cross words are built.
                        if (!SolutionIsRedundant(primarySolutionTrack, validLineSolutions))
                        {
                            List<Solution> secondarySolutions = GetSecondarySolutions(primarySolutionTrack);

                            // One invalid cross word rejects the whole move; a move with no cross
                            // words passes.
                            if (ValidateWords(trie, secondarySolutions))
                            {
                                primarySolutionTrack.AddSecondarySolutions(secondarySolutions);
                                primarySolutionTrack.SetPoints(_bonusCells);
                                validLineSolutions.Add(primarySolutionTrack);
                            }

                        }

                    }
                }

                // no subsequent characters, use rack letters
                // append rack letters, or if rack is finished, tally solution.
                ProcessNextPositionInPrefix(trie, line, primarySolutionTrack, rack, usedFromRack, validLineSolutions, nextPosition, lineIndex, firstLetterPosition, direction);
            }


        }

        /// <summary>
        /// Linear scan over the solutions already found on this line only.
        /// </summary>
        private bool SolutionIsRedundant(Solution solution, List<Solution> validSolutions)
        {
            Solution thisSolution = new Solution(solution);

            foreach (Solution otherSolution in validSolutions)
            {
                if (thisSolution.IsRedundant(otherSolution))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsOutOfBounds(int position, char[] line)
        {
            return position < 0 || position >= line.Length;
        }

        private int GetPositionAfterSolution(int firstLetterPosition, Solution solution)
        {
            return firstLetterPosition + solution.Word.Length;
        }

        /// <summary>
        /// Appends the run of board letters starting at nextPosition, marked as existing tiles, and
        /// leaves nextPosition on the first empty cell or past the end. Example: a word ending just
        /// before a board "ED" grows by those two letters, and nextPosition moves on by 2.
        /// </summary>
        private void AddBoardCharactersToSolutionIncrementNextPosition(Solution solution, ref int nextPosition, char[] line, int lineIndex, Direction direction)
        {
            bool isBlank = false;
            while (nextPosition < line.Length && line[nextPosition] != ' ')
            {
                char letter = line[nextPosition];
                if (direction == Direction.Horizontal)
                {
                    solution.AddPrimaryWordTile(letter.ToString(), nextPosition, lineIndex, true, isBlank);
                }
                else
                {
                    solution.AddPrimaryWordTile(letter.ToString(), lineIndex, nextPosition, true, isBlank);
                }
                nextPosition++;
            }
        }

        /// <summary>
        /// Returns true for an empty list.
        /// </summary>
        private bool ValidateWords(Trie trie, List<Solution> solutions)
        {
            foreach (Solution solution in solutions)
            {
                if (!trie.IsWord(solution.Word))
                {
                    return false;
                }
            }
            return true;
        }

        private void ProcessNextPositionInPrefix(Trie trie, char[] line, Solution solution, string rack, string usedFromRack, List<Solution> validLineSolutions, int positionAfterSolution, int lineIndex, int firstLetterPosition, Direction direction)
        {
            // True when the next cell is past the end of the line or empty, so a rack tile can go
            // there.
            bool endOfLine = (positionAfterSolution >= line.Length || line[positionAfterSolution] == ' ');
            Solution solutionCopy = new Solution(solution);

            if (endOfLine)
            {
                TestRackTilesIncludingBlanks(trie, line, solutionCopy, rack, usedFromRack, validLineSolutions, positionAfterSolution, lineIndex, firstLetterPosition, direction);
            }
            else
            {
                char nextLetter = line[positionAfterSolution];
                bool isBlank = false;
                bool existingBoardTile = true;
                if (direction == Direction.Horizontal)
                {
                    solution.AddPrimaryWordTile(nextLetter.ToString(), positionAfterSolution, lineIndex, existingBoardTile, isBlank);
                }
                else
                {
                    solution.AddPrimaryWordTile(nextLetter.ToString(), lineIndex, positionAfterSolution, existingBoardTile, isBlank);
                }
                DepthFirstSearchAddValidWords(trie, solutionCopy, line, positionAfterSolution, lineIndex, direction, rack, usedFromRack, validLineSolutions);
            }


        }


        /// <summary>
        /// Places each rack tile in the cell at positionAfterSolution and searches again from the
        /// same first letter, so the word grows one letter to the right per level. A blank is tried
        /// as every whitelisted letter and flagged as blank; the rack tiles after it are tried too.
        /// </summary>
        private void TestRackTilesIncludingBlanks(Trie trie, char[] line, Solution solution, string rack, string usedFromRack, List<Solution> validSolutions, int positionAfterSolution, int lineIndex, int firstLetterPosition, Direction direction)
        {
            // reached end of line
            // no more line characters, but we need to verify primary words length > 1 before we use up all rack letters
            if (IsOutOfBounds(positionAfterSolution, line))
            {
                return;
            }

            // One copy serves the whole loop. Each tile added is removed again after the recursive
            // call, which works on its own copy.
            Solution solutionCopy = new Solution(solution);
            // use rack letters, or if rack is finished, tally solution
            for (int rackIndex = 0; rackIndex < rack.Length; rackIndex++)
            {
                char rackLetter = rack[rackIndex];

                bool isBlank;

                string rackLetters;
                if (rackLetter == '*')
                {
                    isBlank = true;
                    // if blank, use any other letter on rack
                    rackLetters = _dictionaryWhiteList;
                }
                else
                {
                    isBlank = false;
                    rackLetters = rackLetter.ToString();
                }

                // this loops once for a letter, 31 times for a blank (with standard dictionary)
                for (int wordIndex = 0; wordIndex < rackLetters.Length; wordIndex++)
                {
                    char letter = rackLetters[wordIndex];

                    // For a blank, the '*' is what leaves the rack, whichever letter it stands
                    // for; usedFromRack records the chosen letter.
                    string modifiedRack = rack.Remove(rackIndex, 1);
                    string modifiedUsedFromRack = usedFromRack + letter;

                    if (direction == Direction.Horizontal)
                    {
                        solutionCopy.AddPrimaryWordTile(letter.ToString(), positionAfterSolution, lineIndex, false, isBlank);
                    }
                    else
                    {
                        solutionCopy.AddPrimaryWordTile(letter.ToString(), lineIndex, positionAfterSolution, false, isBlank);
                    }

                    DepthFirstSearchAddValidWords(trie, solutionCopy, line, firstLetterPosition, lineIndex, direction, modifiedRack, modifiedUsedFromRack, validSolutions);

                    if (direction == Direction.Horizontal)
                    {
                        solutionCopy.RemoveTile(positionAfterSolution, lineIndex);
                    }
                    else
                    {
                        solutionCopy.RemoveTile(lineIndex, positionAfterSolution);
                    }
                }
            }
        }


        /// <summary>
        /// A move is legal in position when at least one newly placed tile sits on the centre cell
        /// or next to a letter already on the board. _board holds only letters placed before this
        /// move, so lying next to another new tile does not count.
        /// </summary>
        private bool SolutionHasValidPosition(Solution solution)
        {
            foreach (Tile tile in solution.Tiles)
            {
                // Skip tiles that are already on the permanent board
                if (!tile.ExistingBoardTile)
                {
                    // Check if the tile is in the center (assuming it's the first word ever placed)
                    if (tile.Position.X == _centerXIndex && tile.Position.Y == _centerYIndex)
                    {
                        return true;
                    }
                    if (IsAdjacentTileOccupied(tile.Position))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        private bool IsAdjacentTileOccupied(Position position)
        {
            // Up, down, left and right only; diagonal neighbours do not count, and neighbours off
            // the board are ignored.
            int[] dx = { 0, 0, -1, 1 };
            int[] dy = { -1, 1, 0, 0 };

            for (int i = 0; i < 4; i++)
            {
                int x = position.X + dx[i];
                int y = position.Y + dy[i];

                if (x >= 0 && x < _columns && y >= 0 && y < _rows)
                {
                    if (_board[y, x] != ' ')
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Builds one cross word for each new tile that has board letters next to it in the other
        /// direction; tiles already on the board are skipped.
        /// </summary>
        private List<Solution> GetSecondarySolutions(Solution primarySolution)
        {
            // Note that Solution.GetWord() will include letters on the permanent board
            List<Solution> returnSecondarySolutions = new List<Solution>();

            foreach (Tile newTile in primarySolution.Tiles)
            {
                // skip tiles that were already on the permanent board
                if (newTile.ExistingBoardTile)
                {
                    continue;
                }

                Solution? secondarySolution = GetSecondarySolution(newTile, GetSecondaryDirection(primarySolution));
                if (secondarySolution != null)
                {
                    returnSecondarySolutions.Add(secondarySolution);
                }

            }
            return returnSecondarySolutions;
        }

        private bool TileOutOfBounds(Tile tile)
        {
            // Accessing properties via local variables for better performance
            int? posX = tile.Position?.X;
            int? posY = tile.Position?.Y;

            // A tile with no Position fails every comparison and so counts as out of bounds.
            return !(posX >= 0 && posX < _columns && posY >= 0 && posY < _rows);
        }

        /// <summary>
        /// Walks back from the new tile while the previous cell holds a letter, and forward while
        /// the next one does. When neither neighbour holds a letter, startIndex equals endIndex and
        /// null is returned, since a single letter is no cross word. Example: a new tile at row 5
        /// under letters at rows 3 and 4 gives a three-letter word from row 3 to row 5.
        /// </summary>
        private Solution? GetSecondarySolution(Tile newTile, Direction secondaryDirection)
        {
            if (TileOutOfBounds(newTile))
            {
                return null;
            }

            bool isVertical = secondaryDirection == Direction.Vertical;
            int startIndex = isVertical ? newTile.Position.Y : newTile.Position.X;
            int endIndex = isVertical ? newTile.Position.Y : newTile.Position.X;

            // Ternary operators for directional checks
            for (; startIndex > 0; startIndex--)
            {
                if (!(isVertical ? _board[startIndex - 1, newTile.Position.X] != ' '
                                 : _board[newTile.Position.Y, startIndex - 1] != ' '))
                {
                    break;
                }
            }
            for (; endIndex < (isVertical ? _rows - 1 : _columns - 1); endIndex++)
            {

                if (!(isVertical ? _board[endIndex + 1, newTile.Position.X] != ' '
                                 : _board[newTile.Position.Y, endIndex + 1] != ' '))
                {
                    break;
                }
            }


            if (startIndex != endIndex)
            {
                Solution secondarySolution = new Solution(_solverApp, _wfDictionary, secondaryDirection);
                for (int index = startIndex; index <= endIndex; index++)
                {
                    int col = isVertical ? newTile.Position.X : index;
                    int row = isVertical ? index : newTile.Position.Y;
                    // Only the new tile's own cell is read from the tile; that cell is still ' '
                    // on _board.
                    bool existingBoardTile = col != newTile.Position.X || row != newTile.Position.Y;
                    string letter = existingBoardTile ? _board[row, col].ToString() : newTile.Letter?.ToString();
                    bool isBlank = false;
                    secondarySolution.AddPrimaryWordTile(letter, col, row, existingBoardTile, isBlank);
                }
                return secondarySolution;
            }

            return null;
        }

        private Direction GetSecondaryDirection(Solution primarySolution)
        {
            return primarySolution.PrimaryWordDirection == Direction.Horizontal ? Direction.Vertical : Direction.Horizontal;
        }

    }
}
