/*
 * Target word game; Solution picks its bingo bonus from this value.
 */
namespace Models.Models;
public enum SolverApp
{
    None,
    Wordfeud,
    WordsWithFriends,
    ScrabbleGo
}
