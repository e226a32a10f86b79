/*
 * Stores app settings in MAUI Preferences under each key's enum name, wrapping the synchronous
 * calls in already completed tasks. Counters for keys, solved boards and review prompts are each
 * read with Get, changed, and written back with Save. The chosen dictionary is kept as its enum
 * name and parsed back when read.
 */
using Models.Interfaces;
using Models.Models;

namespace MauiServices.Services
{
    public class SettingsService : ISettingsService
    {
        public Task<T> Get<T>(SettingsKeys key, T defaultValue) 
        {
            // Values are stored by enum name, so renaming a member leaves its earlier stored value
            // unreachable.
            var keyString = key.ToString();

            return Task.FromResult(Preferences.Default.Get<T>(keyString, defaultValue));
        }

        public Task Save<T>(SettingsKeys key, T value)
        {
            var keyString = key.ToString();

            Preferences.Default.Set(keyString, value);
            return Task.CompletedTask;
        }

        public Task RemoveSetting(SettingsKeys key)
        {
            var keyString = key.ToString();

            Preferences.Default.Remove(keyString);
            return Task.CompletedTask;
        }

        public async Task AddKeys(int keysToAdd)
        {
            // A missing count starts from 0: adding 3 to nothing stores 3.
            var currentKeys = await Get(SettingsKeys.Keys, 0);
            await Save(SettingsKeys.Keys, currentKeys + keysToAdd);
        }

        /// <summary>
        /// Returns how many keys there are left AFTER removing the key.
        /// </summary>
        public async Task<int> RemoveOneKeyReturnKeysLeft()
        {
            // Default -1 marks a missing value; it and 0 are returned unchanged, so this method
            // never stores a count below zero.
            int keys = await Get(SettingsKeys.Keys, -1);
            
            if (keys > 0)
            {
                keys--;
                await Save(SettingsKeys.Keys, keys);
            }

            return keys;
        }

        public async Task<WfDictionary> GetSelectedDictionary(WfDictionary defaultDictionary)
		{
            var selectedDictionary = await Get(SettingsKeys.Dictionary, defaultDictionary.ToString());

            // A blank stored name, or one that no longer parses, falls back to the given default.
            if (!string.IsNullOrWhiteSpace(selectedDictionary) && Enum.TryParse(selectedDictionary, out WfDictionary selectedDict))
            {
                return selectedDict;
            }
            else
            {
                return defaultDictionary;
            }
		}

        public async Task<int> GetTotalSolvedBoards()
        {
            return await Get(SettingsKeys.TotalSolvedBoards, 0);
        }

        public async Task IncrementTotalSolvedBoards()
        {
            int current = await Get(SettingsKeys.TotalSolvedBoards, 0);
            await Save(SettingsKeys.TotalSolvedBoards, current + 1);
        }

        public async Task IncrementAskForReviewCounter()
        {
            int current = await Get(SettingsKeys.AskForReviewCounter, 0);
            await Save(SettingsKeys.AskForReviewCounter, current + 1);
        }
    }
}
