// Stand-in for CommunityToolkit.Maui's popup (the package is not served here): showing a popup puts
// it over the page's window, where the host reads and taps it; closing removes it and raises Closed.
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui.Views
{
    public class Popup : ContentView
    {
        static readonly List<Popup> open = new();

        /// <summary>The popups shown over their windows, the newest last.</summary>
        public static IReadOnlyList<Popup> Open { get { lock (open) return open.ToList(); } }

        public bool CanBeDismissedByTappingOutsideOfPopup { get; set; }

        public event EventHandler? Closed;

        internal void Show(Page page)
        {
            Parent = page;
            lock (open) open.Add(this);
        }

        public void Close()
        {
            lock (open) { if (!open.Remove(this)) return; }
            Closed?.Invoke(this, EventArgs.Empty);
        }

        public Task CloseAsync()
        {
            Close();
            return Task.CompletedTask;
        }
    }

    public static class PopupExtensions
    {
        public static void ShowPopup(this Page page, Popup popup) => popup.Show(page);
    }
}

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}
