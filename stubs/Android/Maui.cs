// Stand-in for MAUI's Android application and activity classes, absent from MAUI's net10.0 build.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application
    {
        protected MauiApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownership) : base(handle, ownership) { }

        public static MauiApplication Current { get; private set; } = null!;
        public IServiceProvider Services { get; private set; } = null!;
        public IApplication Application { get; private set; } = null!;

        protected abstract MauiApp CreateMauiApp();

        /// <summary>As Android's OnCreate: builds the MAUI app and resolves its IApplication.</summary>
        public override void OnCreate()
        {
            Current = this;
            var mauiApp = CreateMauiApp();
            Services = mauiApp.Services;
            Application = Services.GetRequiredService<IApplication>();
        }
    }

    public class MauiAppCompatActivity : Android.App.Activity
    {
        public static MauiAppCompatActivity? Current { get; private set; }

        /// <summary>As Android's OnCreate: this activity becomes the current one.</summary>
        public virtual void OnCreate() => Current = this;
    }
}
