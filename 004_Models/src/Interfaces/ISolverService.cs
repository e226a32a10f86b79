/*
 * Declares async move search that takes a Trie, dictionary, game, bonus cells, board and rack
 * tiles and board size and returns Solution lists, plus a test variant that takes cells.
 */
using Models.Models;

namespace Models.Interfaces;
public interface ISolverService
{
    Task<List<Solution>> GetTestSolutionsAsync(List<Cell> cells);
    Task<List<Solution>> GetSolutionsAsync(Trie trie, WfDictionary wfDictionary, SolverApp solverApp, List<BonusCell> bonusCells, List<Tile> boardTiles, List<RackTile> rackTiles, int columns, int rows);
}
