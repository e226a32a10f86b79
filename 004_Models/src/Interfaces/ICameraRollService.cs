/*
 * Declares async access to the newest camera roll screenshot, either as an object or as a path,
 * and deletion of a screenshot by path.
 */
using System.Threading.Tasks;
using Models.Models;

namespace Models.Interfaces;
public interface ICameraRollService
{
    Task<LastScreenShot> GetLastScreenShotFromCameraRoll();
    Task<string> GetLastScreenShotPathFromCameraRollAsync();
    Task<bool> DeleteScreenShot(string path);
}
