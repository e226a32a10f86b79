/*
 * Answers app queries with fixed results: the installed-app search ignores its keyword and yields
 * an empty list, and launching does nothing.
 */
using Models.Interfaces;

namespace ServicesWFS8.Services
{
    public class PackageService : IPackageService
    {
        public async Task<List<string>> GetInstalledAppsAsync(string keyword)
        {
            // Each call builds a new empty list.
            return await Task.FromResult(new List<string>());
        }

        /// <summary>
        /// Always returns false; no app is launched.
        /// </summary>
        public async Task<bool> TryLaunchAppByPackageNameAsync(string packageName)
        {
            return await Task.FromResult(false);
        }
    }
}
