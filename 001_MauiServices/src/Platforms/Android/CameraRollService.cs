/*
 * Finds the most recently added image in Android's MediaStore whose stored path matches any of a
 * list of screenshot-like LIKE patterns, and can also delete a file and open a bundled placeholder
 * image. Permission checks go through the injected permissions service, which yields only Granted
 * or Denied here. The app config chooses the placeholder file and decides whether failures throw
 * (test builds) or are swallowed. GetLastScreenShotFromCameraRoll checks, and if needed requests,
 * photo permission before querying and then opens a read stream on the winning file;
 * GetLastScreenShotPathFromCameraRollAsync runs the same kind of query with no permission step and
 * returns only the path.
 */
using Android.Database;
using Android.Provider;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui;
using Microsoft.Maui.Storage;
using Microsoft.Maui.ApplicationModel;
using System.Collections.Generic;
using Models;
using Models.Interfaces;
using Models.Models;

namespace MauiServices.Platforms.Android
{
    public class CameraRollService : ICameraRollService
    {
        /// <summary>
        /// Both dependencies are dereferenced directly by the members below, so they must be
        /// non-null by the time any public method runs.
        /// </summary>
        IPermissionsService? _permissionsService;
        IAppConfig? _appConfig;

        public CameraRollService(IPermissionsService? permissionsService, IAppConfig? appConfig)
        {
            _permissionsService = permissionsService;
            _appConfig = appConfig;
        }
        /// <summary>
        /// Collapses the service's boolean check into Granted or Denied, so Restricted or Unknown
        /// never come out of this class.
        /// </summary>
        private async Task<PermissionStatus> GetPermissionStatusToGetPicture()
        {

            return await _permissionsService.CheckPhotoPermissionGrantedAsync() ? PermissionStatus.Granted : PermissionStatus.Denied;
        }
        /// <summary>
        /// Asks the service to request permission and maps its boolean answer the same way as the
        /// check.
        /// </summary>
        private async Task<PermissionStatus> RequestPermissionStatusToGetPicture()
        {
            return await _permissionsService.RequestPhotoPermissionAsync() ? PermissionStatus.Granted : PermissionStatus.Denied;
        }

        /// <summary>
        /// Opens the chosen file from the app package; the caller owns the returned stream and must
        /// dispose it.
        /// </summary>
        public async Task<Stream?> GetPlaceholderImageForWindows()
        {
            var filename = "Empty_Pixel4_Standard.png";
            // Only the Words With Friends solver app gets the 1080x2280 image; every other app falls back to the
            // Pixel 4 placeholder.
            if (_appConfig.SolverApp == SolverApp.WordsWithFriends)
                filename = "Android_1080x2280_EMPTY.jpg";

            return await FileSystem.OpenAppPackageFileAsync(filename);
        }

        /// <summary>
        /// Both log helpers write a level-prefixed line to the console.
        /// </summary>
        private void LogDebug(string message)
        {
            Console.WriteLine($"DEBUG: {message}");
        }

        private void LogWarning(string message)
        {
            Console.WriteLine($"WARNING: {message}");
        }

        private void HandlePermissionDeniedOrRestricted(PermissionStatus status)
        {
        }

        /// <summary>
        /// Returns true only when the file existed, delete permission was reported granted and
        /// File.Delete did not throw; every other handled outcome returns false.
        /// </summary>
        public async Task<bool> DeleteScreenShot(string path)
        {
            // An empty path or a file that is already gone is rejected before any permission
            // check, so no service call happens for it.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                LogWarning($"File does not exist: {path}");
                return false;
            }

            // This await sits outside the try, so an exception from the permissions service
            // reaches the caller instead of becoming false.
            var status = await GetPermissionStatusToDeleteFile();
            try
            {
                if (status == PermissionStatus.Granted)
                {
                    File.Delete(path);
                    LogDebug($"File deleted: {path}");
                    return true;
                }
                else
                {
                    // Given the mapping in GetPermissionStatusToDeleteFile, status here is always
                    // Denied.
                    HandlePermissionDeniedOrRestricted(status);
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogWarning($"Error deleting file: {ex.Message}");
                return false;
            }
        }

        private async Task<PermissionStatus> GetPermissionStatusToDeleteFile()
        {
            return await _permissionsService.CheckDeleteFilePermissionGrantedAsync() ? PermissionStatus.Granted : PermissionStatus.Denied;
        }

        /// <summary>
        /// Returns a LastScreenShot on every non-throwing path, never null; only test builds throw,
        /// on denied permission or on any failure in the query or the file open.
        /// </summary>
        public async Task<LastScreenShot?> GetLastScreenShotFromCameraRoll()
        {
            // Date starts at DateTime.MinValue so the first row read from any cursor replaces it;
            // if nothing matches, the caller gets this object with Path untouched and no stream.
            LastScreenShot returnValue = new LastScreenShot();
            returnValue.Date = DateTime.MinValue;

            LogDebug("Checking permission status...");
            PermissionStatus status = await GetPermissionStatusToGetPicture();
            LogDebug($"Current permission status: {status}");

            // A request is made only when the check fails, so a user who already granted access
            // sees no prompt.
            if (status != PermissionStatus.Granted)
            {
                LogDebug("Requesting storage read permission...");
                status = await RequestPermissionStatusToGetPicture(); 
                LogDebug($"Updated permission status after request: {status}");
            }

            if (status == PermissionStatus.Granted)
            {
                // Define the columns to retrieve
                string[] projection = { MediaStore.Images.Media.InterfaceConsts.Id, MediaStore.Images.Media.InterfaceConsts.Data, MediaStore.Images.Media.InterfaceConsts.DateAdded };

                // List of possible screenshot paths
                List<string> screenshotPaths = new List<string> {
                        "/storage/emulated/0/Pictures/Screenshots%",
                        "%storage/emulated/0/Pictures/Screenshots%",
                        "%/Pictures/Screenshots%",
                        "%/DCIM/Screenshots%",
                        "%/Screenshots%",
                        "%/Pictures%",
                        "%/DCIM%"
                    };
                // Any failure below, including a null current activity or a path that cannot be
                // opened, lands in the catch; in release builds the partly filled result is
                // returned, so Path and Date may be set while ImageStream was never assigned.
                try
                {


                    // Loop through each possible screenshot path
                    foreach (string path in screenshotPaths)
                    {
                        // Create the URI for the external content (images)
                        global::Android.Net.Uri externalContent = MediaStore.Images.Media.ExternalContentUri;

                        // Each pattern is a SQL LIKE filter on the stored file path, newest first.
                        // The patterns overlap (the Pictures and DCIM ones also cover their
                        // Screenshots subfolders), so one row can appear under several patterns;
                        // the running maximum makes the winner the newest image across all of
                        // them, not the first pattern that matches.
                        using (ICursor cursor = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity!.ContentResolver.Query(externalContent, projection, MediaStore.Images.Media.InterfaceConsts.Data + " LIKE ? ", new String[] { path }, MediaStore.Images.Media.InterfaceConsts.DateAdded + " DESC"))
                        {
                            // A null cursor or an empty result skips this pattern and moves on to
                            // the next.
                            if (cursor != null && cursor.MoveToFirst())
                            {
                                do
                                {
                                    int dateAddedColumnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.DateAdded);
                                    // The value is read as Unix seconds, as MediaStore stores it. For
                                    // example, 1700000000 becomes a date in November 2023, and the
                                    // strict '>' keeps the first row on equal dates.
                                    DateTime date = DateTimeOffset.FromUnixTimeSeconds(cursor.GetLong(dateAddedColumnIndex)).DateTime;

                                    // Path is re-read only when the date improves, so Date and
                                    // Path always describe the same row.
                                    if (date > returnValue.Date)
                                    {
                                        returnValue.Date = date;
                                        int dataColumnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
                                        returnValue.Path = cursor.GetString(dataColumnIndex);
                                    }
                                } while (cursor.MoveToNext());

                            }
                        }

                    }
                    // A set Path means some row matched; the read stream opened here travels with
                    // the result and the caller must dispose it.
                    if (returnValue.Path != null)
                    {
                        returnValue.ImageStream = File.OpenRead(returnValue.Path);
                        return returnValue;
                    }
                    else
                        return returnValue;
                }
                catch (Exception ex)
                {
                    // Test builds log and replace the original exception with a permission-worded
                    // one, whatever the real cause; release builds return the result silently.
                    if (_appConfig.TestVersion)
                    {
                        LogWarning($"Error accessing media store: {ex.Message}");
                        throw new InvalidOperationException($"Permission to access photos not granted - Please make sure permissions for the Wordfeud Solver App are granted.");
                    }
                    else
                        return returnValue;
                }
            }
            else
            {
                // Reached when the check and the request both returned Denied.
                LogWarning($"Permission not granted. Current status: {status}");
                HandlePermissionDeniedOrRestricted(status);
                if (_appConfig.TestVersion)
                    throw new InvalidOperationException($"Permission not granted. Current status: {status}");
                else
                    return returnValue;
            }
        }

        /// <summary>
        /// Repeats the newest-match search but does not check or request permission and opens no
        /// stream; it contains no await, so the query runs synchronously on the calling thread. Its
        /// pattern list has six entries, one fewer than the other method's.
        /// </summary>
        public async Task<string?> GetLastScreenShotPathFromCameraRollAsync()
        {
            string? returnValue = null;

            // Define the columns to retrieve
            string[] projection = { MediaStore.Images.Media.InterfaceConsts.Id, MediaStore.Images.Media.InterfaceConsts.Data, MediaStore.Images.Media.InterfaceConsts.DateAdded };

            // List of possible screenshot paths
            List<string> screenshotPaths = new List<string> {
                        "/storage/emulated/0/Pictures/Screenshots%",
                        "%/Pictures/Screenshots%",
                        "%/DCIM/Screenshots%",
                        "%/Screenshots%",
                        "%/Pictures%",
                        "%/DCIM%"
                    };
            // Running maximum for this search, kept as a local because only the path is returned.
            DateTime date = DateTime.MinValue;
            try
            {


                // Loop through each possible screenshot path
                foreach (string path in screenshotPaths)
                {
                    // Create the URI for the external content (images)
                    global::Android.Net.Uri externalContent = MediaStore.Images.Media.ExternalContentUri;

                    using (ICursor cursor = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity!.ContentResolver.Query(externalContent, projection, MediaStore.Images.Media.InterfaceConsts.Data + " LIKE ? ", new String[] { path }, MediaStore.Images.Media.InterfaceConsts.DateAdded + " DESC"))
                    {
                        if (cursor != null && cursor.MoveToFirst())
                        {
                            do
                            {
                                int dateAddedColumnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.DateAdded);
                                DateTime newDate = DateTimeOffset.FromUnixTimeSeconds(cursor.GetLong(dateAddedColumnIndex)).DateTime;

                                if (newDate > date)
                                {
                                    date = newDate;
                                    int dataColumnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
                                    returnValue = cursor.GetString(dataColumnIndex);
                                }
                            } while (cursor.MoveToNext());

                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // In release builds the exception is swallowed and whatever path was found before
                // the failure, or null, is returned.
                if (_appConfig.TestVersion)
                {
                    LogWarning($"Error accessing media store: {ex.Message}");
                    throw new InvalidOperationException($"Permission to access photos not granted - Please make sure permissions for the Wordfeud Solver App are granted.");
                }
            }
            return returnValue;
        }
    }
}
