/*
 * Checks and requests Android's photo-reading permission, choosing the permission name by OS
 * version once at construction. A request shows the system dialog, then waits until
 * CompletePermissionRequest is called from outside, so that call must follow every request or the
 * wait never ends.
 */
using Android;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Microsoft.Maui.ApplicationModel;
using Models.Interfaces;

namespace MauiServices.Platforms.Android
{
    public class AndroidPermissionsService : IPermissionsService
    {
        string photoPermissionString = "";
        string photoDeletePermissionString = "";

        /// <summary>
        /// Replaced at the start of each request; CompletePermissionRequest completes whichever
        /// instance is current.
        /// </summary>
        TaskCompletionSource<bool> _tcsPermission = new TaskCompletionSource<bool>();

        public AndroidPermissionsService()
        {
            // API level 33 and above use ReadMediaImages; lower levels, e.g. 32, use
            // ReadExternalStorage.
            if ((int)Build.VERSION.SdkInt >= 33)
            {
                photoPermissionString = Manifest.Permission.ReadMediaImages;
            }
            else
            {
                photoPermissionString = Manifest.Permission.ReadExternalStorage;
            }
        }

        public async Task<bool> RequestPhotoPermissionAsync()
        {
            _tcsPermission = new TaskCompletionSource<bool>();

            Permission permissionStatus = ContextCompat.CheckSelfPermission(Platform.CurrentActivity, photoPermissionString);

            if (permissionStatus != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(Platform.CurrentActivity, new string[] { photoPermissionString }, 1);
                await _tcsPermission.Task;

                // Re-checks the real status rather than trusting the value passed to
                // CompletePermissionRequest.
                permissionStatus = ContextCompat.CheckSelfPermission(Platform.CurrentActivity, photoPermissionString);
            }
            return permissionStatus == Permission.Granted;
        }

        public async Task<bool> CheckPhotoPermissionGrantedAsync()
        {
            return ContextCompat.CheckSelfPermission(Platform.CurrentActivity, photoPermissionString) == Permission.Granted;
        }

        public async Task<bool> RequestDeleteFilePermissionAsync()
        {
            return false;
        }

        public async Task<bool> CheckDeleteFilePermissionGrantedAsync()
        {
            return false;
        }

        public void CompletePermissionRequest(bool isGranted)
        {
            // TrySetResult ignores calls after the first, so duplicate callbacks for one request
            // change nothing.
            _tcsPermission.TrySetResult(isGranted);
        }
    }
}
