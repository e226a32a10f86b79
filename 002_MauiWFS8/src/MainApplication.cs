/*
 * Android application entry that hands MAUI startup to MauiProgram.CreateMauiApp. The runtime
 * needs the handle constructor to create it.
 */
using Android.App;
using Android.Runtime;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Hosting;

namespace MauiWFS8
{
    [Application]
    public class MainApplication : Microsoft.Maui.MauiApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
                : base(handle, ownership)
        { }

        protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
