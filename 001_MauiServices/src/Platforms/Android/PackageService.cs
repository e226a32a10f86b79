/*
 * Launches another installed Android app by package name through the package manager, reporting
 * with a boolean whether the launch started.
 */
using Android.App;
using MauiServices.Services;
using Models;
using Models.Models;

namespace MauiServices.Platforms.Android
{

    public class PackageService : Models.Interfaces.IPackageService
    {

        public Task<List<string>> GetInstalledAppsAsync(string keyword)
        {
            var installedApps = new List<string>();

            return Task.FromResult(installedApps);
        }

        /// <summary>
        /// A null launch intent means the package is absent or has no launchable activity; that,
        /// and any exception from the package manager or StartActivity, yields false. True means
        /// only that StartActivity returned without throwing.
        /// </summary>
        public async Task<bool> TryLaunchAppByPackageNameAsync(string packageName)
        {
            // get package manager
            try
            {
                var intent = global::Android.App.Application.Context.PackageManager.GetLaunchIntentForPackage(packageName);

                if (intent != null)
                {
                    global::Android.App.Application.Context.StartActivity(intent);
                    return await Task.FromResult(true);
                }
                else
                    return await Task.FromResult(false);
            }
            catch (Exception ex)
            {
                return await Task.FromResult(false);
            }
        }

    }
}
