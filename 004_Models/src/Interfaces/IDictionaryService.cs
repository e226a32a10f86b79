/*
 * Maps a SolverApp to its default WfDictionary.
 */
using Models.Models;

namespace Models.Interfaces;

public interface IDictionaryService
{
    WfDictionary GetDefaultDictionary(SolverApp solverApp);
}
