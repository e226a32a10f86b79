// Stand-in for the Android and AndroidX members this app calls (Mono.Android is not available off
// a device). The state behind them is the stand-in device, Android.StandIn.AndroidDevice.
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.StandIn;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.OS
{
    /// <summary>
    /// Only these two levels are defined here, and SdkInt casts whatever AndroidDevice.SdkInt
    /// holds, so a level such as 32 gives an unnamed value. Android's enum names every API level.
    /// </summary>
    public enum BuildVersionCodes { Tiramisu = 33, UpsideDownCake = 34 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)AndroidDevice.SdkInt;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Net
{
    public sealed class Uri
    {
        public Uri(string value) => Value = value;
        public string Value { get; }
        public override string ToString() => Value;
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndexOrThrow(string columnName);
        long GetLong(int columnIndex);
        string GetString(int columnIndex);
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri { get; } = new("content://media/external/images/media");

                public static class InterfaceConsts
                {
                    public const string Id = "_id";
                    public const string Data = "_data";
                    public const string DateAdded = "date_added";
                }
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800, Density = 0x1000 }

    public class PackageManager
    {
        /// <summary>The launch intent of an installed package, null when it is not installed.</summary>
        public Intent? GetLaunchIntentForPackage(string packageName) =>
            AndroidDevice.InstalledPackages.ContainsKey(packageName) ? new Intent(Intent.ActionMain) { Package = packageName } : null;
    }
}

namespace Android.Content
{
    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public Intent(string action) => Action = action;
        public string Action { get; }
        public string? Package { get; set; }
        public string? Data { get; set; }
    }

    public class Context
    {
        public ContentResolver ContentResolver { get; } = new();
        public PackageManager PackageManager { get; } = new();

        /// <summary>
        /// Nothing is launched here: the intent is only recorded through AndroidDevice.Start, where
        /// Android would start the matching activity.
        /// </summary>
        public virtual void StartActivity(Intent intent) => AndroidDevice.Start(intent);
    }

    /// <summary>
    /// MediaStore's images table over the device's storage folder: one row an image, with _data
    /// (the path) and date_added (seconds since 1970, as Android stores it).
    /// </summary>
    public class ContentResolver
    {
        public ICursor? Query(Android.Net.Uri uri, string[] projection, string? selection, string[]? selectionArgs, string? sortOrder)
        {
            // This is a reference check, because this Uri has no equality override. Only the
            // ExternalContentUri object itself gets rows, and an equal Uri built anew gives null,
            // whereas Android's Uri compares by value.
            if (uri != Android.Provider.MediaStore.Images.Media.ExternalContentUri) return null;
            // _id is the image's position in the folder listing and date_added is the file's last
            // write time, not a stored row id or the time the image was indexed.
            var rows = AndroidDevice.Images().Select((path, index) => new Dictionary<string, object>
            {
                ["_id"] = (long)index + 1,
                ["_data"] = path,
                ["date_added"] = new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds(),
            });
            if (selection != null)
            {
                var match = Regex.Match(selection.Trim(), @"^(\w+)\s+LIKE\s+\?$", RegexOptions.IgnoreCase);
                // Only a single "column LIKE ?" selection is understood and any other clause
                // throws, where Android accepts a full SQL WHERE clause.
                if (!match.Success) throw new ArgumentException($"unsupported selection: {selection}");
                var pattern = "^" + Regex.Escape(selectionArgs![0]).Replace("%", ".*").Replace("_", ".") + "$";
                rows = rows.Where(row => Regex.IsMatch((string)row[match.Groups[1].Value], pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline));
            }
            if (!string.IsNullOrEmpty(sortOrder))
            {
                var parts = sortOrder.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                rows = parts.Length > 1 && parts[1].Equals("DESC", StringComparison.OrdinalIgnoreCase)
                    ? rows.OrderByDescending(row => row[parts[0]])
                    : rows.OrderBy(row => row[parts[0]]);
            }
            return new Cursor(projection, rows.ToList());
        }

        sealed class Cursor(string[] projection, List<Dictionary<string, object>> rows) : ICursor
        {
            int position = -1;
            public bool MoveToFirst() { position = 0; return rows.Count > 0; }
            public bool MoveToNext() => ++position < rows.Count;
            public int GetColumnIndexOrThrow(string columnName) =>
                Array.IndexOf(projection, columnName) is var index and >= 0 ? index : throw new ArgumentException($"column '{columnName}' does not exist");
            public long GetLong(int columnIndex) => Convert.ToInt64(rows[position][projection[columnIndex]]);
            public string GetString(int columnIndex) => Convert.ToString(rows[position][projection[columnIndex]])!;
            public void Dispose() { }
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    public class Application : Context
    {
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { Context = this; }

        /// <summary>The application context (Application.Context in Android).</summary>
        public static new Context Context { get; private set; } = new();

        public virtual void OnCreate() { }
    }

    public class Activity : Context
    {
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) =>
            AndroidDevice.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>
        /// Asks the stand-in user; the answer is delivered later on the UI thread to the
        /// activity's OnRequestPermissionsResult, as Android does.
        /// </summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            var results = permissions.Select(permission =>
            {
                if (AndroidDevice.UserGrantsPermission(permission)) AndroidDevice.GrantedPermissions.Add(permission);
                return AndroidDevice.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
            }).ToArray();
            AndroidDevice.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    public abstract class ResourceConstant { }
}

namespace Android.Views
{
    // The namespace is imported by the app's Android code; none of its members are called.
    internal static class NamespaceMarker { }
}

namespace Android.Widget
{
    // The namespace is imported by the app's Android code; none of its members are called.
    internal static class NamespaceMarker { }
}
