/*
 * Declares async storage keyed by SettingsKeys: a generic get with a fallback value, save and
 * remove, plus helpers for the key balance, the solved-board total, the review counter and the
 * selected dictionary.
 */
using Models.Models;

namespace Models.Interfaces;
public interface ISettingsService
{
    Task<T> Get<T>(SettingsKeys key, T defaultValue);
    Task Save<T>(SettingsKeys key, T value);
    Task RemoveSetting(SettingsKeys key);
    Task AddKeys(int keysToAdd);
    Task<int> RemoveOneKeyReturnKeysLeft();
    Task<int> GetTotalSolvedBoards();
    Task IncrementTotalSolvedBoards();
    Task<WfDictionary> GetSelectedDictionary(WfDictionary defaultDictionary);
    Task IncrementAskForReviewCounter();
}
