/*
 * Maps each SolverApp value to a display label through an extension method, returning "Unknown
 * Solver App" for any value the switch does not list.
 */
using Models.Models;

namespace ServicesWFS8.StaticData;

public static class AppNiceName
{
    public static string NiceName(this SolverApp solverApp)
    {
        return solverApp switch
        {
            SolverApp.Wordfeud => "Wordfeud Solver",
            SolverApp.WordsWithFriends => "Words With Friends Solver",
            SolverApp.ScrabbleGo => "Scrabble Go Cheat",
            SolverApp.None => "None",
            _ => "Unknown Solver App"
        };
    }
}
