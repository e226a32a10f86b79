// Stand-in for MAUI's Android Platform class: compiled into MauiServices (MAUI's net10.0 build has
// an empty Microsoft.Maui.ApplicationModel.Platform). The current activity is the stand-in's.
namespace Microsoft.Maui.ApplicationModel
{
    internal static class Platform
    {
        public static Android.App.Activity? CurrentActivity => Microsoft.Maui.MauiAppCompatActivity.Current;
    }
}
