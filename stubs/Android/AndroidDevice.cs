// Stand-in for an Android phone: its storage folder, granted permissions, the user who answers
// permission requests, installed packages, its UI thread, and the device side of MAUI Essentials
// (which MAUI's net10.0 build leaves unimplemented). Not a device and not MAUI's platform layer.
using System.Collections.Concurrent;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace Android.StandIn
{
    public static class AndroidDevice
    {
        static readonly BlockingCollection<Action> uiQueue = new();
        static Thread? uiThread;

        public static string Folder { get; private set; } = "";
        public static string ScreenshotsFolder => Path.Combine(Folder, "storage", "emulated", "0", "Pictures", "Screenshots");
        public static int SdkInt { get; set; } = 34;
        public static HashSet<string> GrantedPermissions { get; } = new();
        /// <summary>The stand-in user's answer to a permission request; by default it grants.</summary>
        public static Func<string, bool> UserGrantsPermission { get; set; } = _ => true;
        /// <summary>Installed packages and the URL schemes each one opens.</summary>
        public static Dictionary<string, string[]> InstalledPackages { get; } = new();
        /// <summary>What was started or opened: package names, URLs, composed mails.</summary>
        public static List<string> Started { get; } = new();
        public static EmailMessage? LastMail { get; private set; }
        /// <summary>The photo the picker returns next; null is a cancelled pick.</summary>
        public static string? NextPickedPhoto { get; set; }

        /// <summary>
        /// Makes the folder this device's storage, sets the phone's language (the process culture,
        /// as Android sets it) and installs MAUI Essentials' device side.
        /// </summary>
        public static void Install(string folder, string language = "en-US")
        {
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = new(language);
            Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(ScreenshotsFolder);
            Directory.CreateDirectory(Path.Combine(Folder, "cache"));
            Directory.CreateDirectory(Path.Combine(Folder, "files"));
            StartUiThread();
            var dispatcher = new UiDispatcher();
            DispatcherProvider.SetCurrent(new UiDispatcherProvider(dispatcher));
            SetInternal(typeof(MainThread), "SetCustomImplementation", (Func<bool>)(() => Thread.CurrentThread == uiThread), (Action<Action>)Post);
            SetInternal(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(Folder, "shared_prefs.json")));
            SetInternal(typeof(DeviceInfo), "SetCurrent", new PhoneInfo());
            SetInternal(typeof(DeviceDisplay), "SetCurrent", new PhoneDisplay());
            SetInternal(typeof(FileSystem), "SetCurrent", new PhoneFileSystem());
            SetInternal(typeof(MediaPicker), "SetDefault", new PhotoPicker());
            SetInternal(typeof(Email), "SetDefault", new MailComposer());
            SetInternal(typeof(Launcher), "SetDefault", new PhoneLauncher());
            Microsoft.Maui.Controls.DependencyService.Register<Microsoft.Maui.Controls.Internals.IFontNamedSizeService, NamedFontSizes>();
        }

        static void SetInternal(Type type, string method, params object[] args) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)!.Invoke(null, args);

        static void StartUiThread()
        {
            if (uiThread != null) return;
            uiThread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
                foreach (var action in uiQueue.GetConsumingEnumerable())
                {
                    try { action(); }
                    catch (Exception ex) { Console.Error.WriteLine($"UI thread: {ex}"); }
                }
            }) { IsBackground = true, Name = "UI thread" };
            uiThread.Start();
        }

        public static bool IsUiThread => Thread.CurrentThread == uiThread;

        public static void Post(Action action) => uiQueue.Add(action);

        /// <summary>Runs the function on the UI thread and waits for its task to finish.</summary>
        public static T Run<T>(Func<Task<T>> function)
        {
            if (IsUiThread) throw new InvalidOperationException("Run would block the UI thread");
            var done = new TaskCompletionSource<Task<T>>();
            Post(() => done.SetResult(function()));
            return done.Task.Result.GetAwaiter().GetResult();
        }

        public static void Run(Func<Task> function) => Run(async () => { await function(); return true; });

        /// <summary>Image files in the storage folder, as MediaStore lists them.</summary>
        public static IEnumerable<string> Images() =>
            Directory.EnumerateFiles(Folder, "*", SearchOption.AllDirectories)
                .Where(path => Path.GetExtension(path).ToLowerInvariant() is ".png" or ".jpg" or ".jpeg")
                .Where(path => !path.StartsWith(Path.Combine(Folder, "cache")) && !path.StartsWith(Path.Combine(Folder, "files")));

        /// <summary>Starts an activity for the intent: an installed package's launcher.</summary>
        public static void Start(Content.Intent intent) => Started.Add(intent.Package ?? intent.Data ?? intent.Action);

        sealed class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object? state) => AndroidDevice.Post(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        sealed class UiDispatcher : IDispatcher
        {
            public bool IsDispatchRequired => !IsUiThread;
            public bool Dispatch(Action action) { Post(action); return true; }
            public bool DispatchDelayed(TimeSpan delay, Action action) { Task.Delay(delay).ContinueWith(_ => Post(action)); return true; }
            public IDispatcherTimer CreateTimer() => new UiTimer();
        }

        sealed class UiDispatcherProvider(UiDispatcher dispatcher) : IDispatcherProvider
        {
            public IDispatcher? GetForCurrentThread() => dispatcher;
        }

        sealed class UiTimer : IDispatcherTimer
        {
            Timer? timer;
            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning => timer != null;
            public event EventHandler? Tick;
            public void Start() => timer ??= new Timer(_ => Post(() => { if (!IsRepeating) Stop(); Tick?.Invoke(this, EventArgs.Empty); }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
            public void Stop() { timer?.Dispose(); timer = null; }
        }

        /// <summary>Shared preferences, kept as JSON in the device folder.</summary>
        sealed class FilePreferences(string path) : IPreferences
        {
            readonly object gate = new();

            Dictionary<string, JsonElement> Load() =>
                File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))! : new();

            /// <summary>
            /// Every member ignores sharedName, so all keys share one JSON file, whereas MAUI keeps
            /// each shared name as a separate store.
            /// </summary>
            public bool ContainsKey(string key, string? sharedName = null) { lock (gate) return Load().ContainsKey(key); }
            public void Remove(string key, string? sharedName = null) { lock (gate) { var all = Load(); all.Remove(key); File.WriteAllText(path, JsonSerializer.Serialize(all)); } }
            public void Clear(string? sharedName = null) { lock (gate) File.Delete(path); }
            public void Set<T>(string key, T value, string? sharedName = null)
            {
                lock (gate) { var all = Load(); all[key] = JsonSerializer.SerializeToElement(value); File.WriteAllText(path, JsonSerializer.Serialize(all)); }
            }
            public T Get<T>(string key, T defaultValue, string? sharedName = null)
            {
                lock (gate) return Load().TryGetValue(key, out var value) ? value.Deserialize<T>()! : defaultValue;
            }
        }

        /// <summary>Android's sizes, in sp, for the named font sizes.</summary>
        sealed class NamedFontSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
        {
            public double GetNamedSize(Microsoft.Maui.Controls.NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                Microsoft.Maui.Controls.NamedSize.Micro => 10,
                Microsoft.Maui.Controls.NamedSize.Small => 14,
                Microsoft.Maui.Controls.NamedSize.Medium => 17,
                Microsoft.Maui.Controls.NamedSize.Large => 22,
                Microsoft.Maui.Controls.NamedSize.Title => 24,
                Microsoft.Maui.Controls.NamedSize.Header => 14,
                _ => 14,
            };
        }

        sealed class PhoneInfo : IDeviceInfo
        {
            public string Model => "Pixel 4";
            public string Manufacturer => "Google";
            public string Name => "Android host stand-in";
            /// <summary>
            /// The version is only 14 or 13, chosen from SdkInt alone, and model, maker and name
            /// are fixed, where MAUI reports the real device's values.
            /// </summary>
            public string VersionString => SdkInt >= 34 ? "14" : "13";
            public Version Version => new(VersionString + ".0");
            public DevicePlatform Platform => DevicePlatform.Android;
            public DeviceIdiom Idiom => DeviceIdiom.Phone;
            public DeviceType DeviceType => DeviceType.Virtual;
        }

        sealed class PhoneDisplay : IDeviceDisplay
        {
            public bool KeepScreenOn { get; set; }
            /// <summary>
            /// The display is a fixed 1080 by 2280 portrait screen at density 2.75, and the change
            /// event below drops its handlers. So no rotation or resize is ever reported, unlike
            /// MAUI on a device.
            /// </summary>
            public DisplayInfo MainDisplayInfo { get; } = new(1080, 2280, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);
            public event EventHandler<DisplayInfoChangedEventArgs>? MainDisplayInfoChanged { add { } remove { } }
        }

        sealed class PhoneFileSystem : IFileSystem
        {
            public string CacheDirectory => Path.Combine(Folder, "cache");
            public string AppDataDirectory => Path.Combine(Folder, "files");
            /// <summary>
            /// Package files are read from the host's output folder (AppContext.BaseDirectory), not
            /// from the APK assets MAUI reads on Android.
            /// </summary>
            public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Path.Combine(AppContext.BaseDirectory, filename)));
            public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
        }

        sealed class PhotoPicker : IMediaPicker
        {
            public bool IsCaptureSupported => true;
            public Task<FileResult?> PickPhotoAsync(MediaPickerOptions? options = null)
            {
                var picked = NextPickedPhoto;
                NextPickedPhoto = null;
                return Task.FromResult(picked == null ? null : (FileResult)Activator.CreateInstance(PickedFileType.Value, picked)!);
            }

            // Android hands back a FileResult whose platform part reads the picked content. MAUI's
            // net10.0 build leaves that part (the internal virtual FileBase.PlatformOpenReadAsync)
            // throwing, so the device's own subclass overrides it, made at run time with access to
            // MAUI's internals: it opens the file at FullPath.
            static readonly Lazy<Type> PickedFileType = new(() =>
            {
                var assembly = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Android.StandIn.PickedFiles"), AssemblyBuilderAccess.Run);
                assembly.SetCustomAttribute(new CustomAttributeBuilder(typeof(System.Runtime.CompilerServices.IgnoresAccessChecksToAttribute).GetConstructors()[0], new object[] { typeof(FileBase).Assembly.GetName().Name! }));
                var type = assembly.DefineDynamicModule("PickedFiles").DefineType("PickedFile", TypeAttributes.Sealed, typeof(FileResult));
                var constructor = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, new[] { typeof(string) }).GetILGenerator();
                constructor.Emit(OpCodes.Ldarg_0);
                constructor.Emit(OpCodes.Ldarg_1);
                constructor.Emit(OpCodes.Call, typeof(FileResult).GetConstructor(new[] { typeof(string) })!);
                constructor.Emit(OpCodes.Ret);
                var platformOpenRead = typeof(FileBase).GetMethod("PlatformOpenReadAsync", BindingFlags.Instance | BindingFlags.NonPublic)!;
                var openRead = type.DefineMethod(platformOpenRead.Name, MethodAttributes.Assembly | MethodAttributes.Virtual | MethodAttributes.HideBySig, typeof(Task<Stream>), Type.EmptyTypes);
                var code = openRead.GetILGenerator();
                code.Emit(OpCodes.Ldarg_0);
                code.Emit(OpCodes.Call, typeof(FileBase).GetProperty(nameof(FileBase.FullPath))!.GetMethod!);
                code.Emit(OpCodes.Call, typeof(File).GetMethod(nameof(File.OpenRead), new[] { typeof(string) })!);
                code.Emit(OpCodes.Call, typeof(Task).GetMethod(nameof(Task.FromResult))!.MakeGenericMethod(typeof(Stream)));
                code.Emit(OpCodes.Ret);
                type.DefineMethodOverride(openRead, platformOpenRead);
                return type.CreateType();
            });
            /// <summary>
            /// Only PickPhotoAsync works. The multi-pick, video and capture calls throw
            /// NotSupportedException even though IsCaptureSupported says true, while MAUI would
            /// open the picker or the camera.
            /// </summary>
            public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
            public Task<FileResult?> CapturePhotoAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
            public Task<FileResult?> PickVideoAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
            public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
            public Task<FileResult?> CaptureVideoAsync(MediaPickerOptions? options = null) => throw new NotSupportedException();
        }

        sealed class MailComposer : IEmail
        {
            public bool IsComposeSupported => true;
            /// <summary>
            /// No mail app opens. The message is kept as LastMail, a mailto entry with its
            /// recipients is added to Started, and the task completes at once.
            /// </summary>
            public Task ComposeAsync(EmailMessage? message)
            {
                LastMail = message;
                Started.Add("mailto:" + string.Join(",", message?.To ?? []));
                return Task.CompletedTask;
            }
        }

        /// <summary>Opens what an installed app's scheme handles, or a web address in the browser.</summary>
        sealed class PhoneLauncher : ILauncher
        {
            /// <summary>
            /// A scheme counts as handled when it is http or https or when any installed package
            /// lists it; MAUI asks Android which apps can open it.
            /// </summary>
            static bool Handled(Uri uri) => uri.Scheme is "http" or "https" || InstalledPackages.Values.Any(schemes => schemes.Contains(uri.Scheme));
            public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(Handled(uri));
            public Task<bool> OpenAsync(Uri uri) { if (Handled(uri)) Started.Add(uri.ToString()); return Task.FromResult(Handled(uri)); }
            /// <summary>
            /// Opening a file always answers false, where MAUI hands the file to an app that can
            /// show it.
            /// </summary>
            public Task<bool> OpenAsync(OpenFileRequest request) => Task.FromResult(false);
            public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Read by the runtime: the assembly that carries it may use the named assembly's internals.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    sealed class IgnoresAccessChecksToAttribute(string assemblyName) : Attribute
    {
        public string AssemblyName => assemblyName;
    }
}
