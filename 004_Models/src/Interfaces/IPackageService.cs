/*
 * Declares async listing of installed apps matching a keyword and an attempt to launch one by
 * package name.
 */
namespace Models.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

public interface IPackageService
{
    Task<List<string>> GetInstalledAppsAsync(string keyword);
    Task<bool> TryLaunchAppByPackageNameAsync(string packageName);
}
