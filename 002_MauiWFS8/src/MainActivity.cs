/*
 * Android launcher activity that passes the result of the image permission request to the
 * registered AndroidPermissionsService, so the service's pending request can complete.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using MauiServices.Platforms.Android;
using Microsoft.Maui.Controls;
using Models.Interfaces;

namespace MauiWFS8
{ 
    /// <summary>
    /// The activity is not recreated when any of the listed configuration changes occurs.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : Microsoft.Maui.MauiAppCompatActivity
    {
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {   
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            const int READ_MEDIA_IMAGES_CODE = 1;
            if (requestCode == READ_MEDIA_IMAGES_CODE)
            {
                // Treated as granted when any entry is granted; an empty result array gives false.
                var granted = grantResults.Any(p => p == Permission.Granted);
                // If the registered service is not an AndroidPermissionsService, the cast gives
                // null and the result is dropped.
                var androidPermissionsService = Microsoft.Maui.MauiApplication.Current.Services.GetService<IPermissionsService>() as AndroidPermissionsService;
                androidPermissionsService?.CompletePermissionRequest(granted);
            }

        }
    }
}
