// Stand-in for Android and MAUI's Android platform layer (no device and no renderer here): it does
// what they do to start and run this app, and no more. It creates MainApplication through its JNI
// constructor, then MainActivity, opens the app's window with a MauiContext over the app's
// services, realizes the Shell tab being shown, answers page alerts, raises lifecycle calls, and
// reads the screen out as text.
using System.Collections;
using System.Reflection;
using System.Text;
using Android.StandIn;
using CommunityToolkit.Maui.Views;
using MauiWFS8;
using Microsoft.Maui.Controls.Internals;

namespace AndroidHost;

public sealed class Host
{
    public MainApplication AndroidApplication { get; private set; } = null!;
    public MainActivity Activity { get; private set; } = null!;
    public Microsoft.Maui.Controls.Application App { get; private set; } = null!;
    public Window Window { get; private set; } = null!;
    public Shell Shell => (Shell)Window.Page!;
    public string? LastAlert { get; private set; }
    Page? shownPage;

    public static Host Start(string deviceFolder, string language = "en-US")
    {
        AndroidDevice.Install(deviceFolder, language);
        var host = new Host();
        AndroidDevice.Run(() =>
        {
            host.AndroidApplication = new MainApplication(IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            host.AndroidApplication.OnCreate();
            host.Activity = new MainActivity();
            host.Activity.OnCreate();
            host.App = (Microsoft.Maui.Controls.Application)host.AndroidApplication.Application;
            var services = host.AndroidApplication.Services;
            host.App.Handler = new HostHandler(new MauiContext(services));
            var windowContext = new MauiContext(new WindowServices(services, AlertSubscription.Create(host)));
            host.Window = (Window)((IApplication)host.App).CreateWindow(new ActivationState(windowContext));
            host.Window.Handler = new HostHandler(windowContext);
            // As the window's platform handler does once connected: its alert manager subscribes.
            Invoke(typeof(Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(host.Window)!, "Subscribe");
            ((IWindow)host.Window).Created();
            ((IWindow)host.Window).Activated();
            host.ShowCurrentPage();
            return Task.CompletedTask;
        });
        host.Settle();
        return host;
    }

    /// <summary>Makes the page of the Shell's current tab and raises its appearing, as the platform does.</summary>
    void ShowCurrentPage()
    {
        // Only the page of the current ShellContent is shown, and appearing and disappearing are
        // raised only when that page changes. Pages pushed onto a navigation stack are never
        // shown.
        var content = Shell.CurrentItem?.CurrentItem?.CurrentItem;
        if (content == null) return;
        var page = ((IShellContentController)content).GetOrCreateContent();
        if (page == shownPage) return;
        // The platform enables the shell and the page it shows; alerts wait until then.
        foreach (var shown in new VisualElement[] { Shell, page })
            typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)!.SetValue(shown, true);
        if (shownPage != null) Invoke(shownPage, "SendDisappearing");
        shownPage = page;
        Invoke(page, "SendAppearing");
    }

    static object? Invoke(object target, string method, params object?[] args) =>
        target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);

    public Page CurrentPage => shownPage!;

    /// <summary>One user action: screen, tap, toggle, select, tab, resume, shot, pick, install.</summary>
    public string Do(string line)
    {
        var space = line.IndexOf(' ');
        var command = space < 0 ? line : line[..space];
        var argument = space < 0 ? "" : line[(space + 1)..].Trim();
        switch (command)
        {
            case "screen":
                return Screen();
            case "tap":
                AndroidDevice.Run(() => { Tap(argument); return Task.CompletedTask; });
                break;
            case "toggle":
                AndroidDevice.Run(() => { Toggle(int.Parse(argument)); return Task.CompletedTask; });
                break;
            case "select":
                AndroidDevice.Run(() => { Select(int.Parse(argument)); return Task.CompletedTask; });
                break;
            case "tab":
                AndroidDevice.Run(() => Shell.GoToAsync("//" + argument));
                break;
            case "resume":
                // Only Stopped and Resumed are raised here, while MAUI on Android also raises
                // Deactivated before Stopped and Activated after Resumed.
                AndroidDevice.Run(() => { ((IWindow)Window).Stopped(); ((IWindow)Window).Resumed(); return Task.CompletedTask; });
                break;
            case "shot":
                Shot(argument);
                return $"screenshot saved";
            case "pick":
                AndroidDevice.NextPickedPhoto = Path.GetFullPath(argument);
                return $"the picker returns {argument} next";
            case "install":
                var names = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                AndroidDevice.InstalledPackages[names[0]] = names[1..];
                return $"{names[0]} installed";
            default:
                return $"unknown action: {command}";
        }
        Settle();
        return "ok";
    }

    /// <summary>A new screenshot lands in Pictures/Screenshots, newer than every image there.</summary>
    public static void Shot(string imagePath)
    {
        var newest = AndroidDevice.Images().Select(File.GetLastWriteTimeUtc).DefaultIfEmpty(DateTime.MinValue).Max();
        var time = DateTime.UtcNow > newest.AddSeconds(1) ? DateTime.UtcNow : newest.AddSeconds(1);
        var target = Path.Combine(AndroidDevice.ScreenshotsFolder, $"Screenshot_{time:yyyyMMdd-HHmmss}{Path.GetExtension(imagePath)}");
        File.Copy(imagePath, target, true);
        File.SetLastWriteTimeUtc(target, time);
    }

    /// <summary>Waits until the app is idle: no page busy and the UI thread quiet.</summary>
    public void Settle(int timeoutSeconds = 120)
    {
        var deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);
        var quietSince = DateTime.UtcNow;
        while (DateTime.UtcNow < deadline)
        {
            Thread.Sleep(100);
            var busy = AndroidDevice.Run(() =>
            {
                ShowCurrentPage();
                return Task.FromResult(shownPage?.BindingContext is MauiServices.ViewModels.BaseViewModel { IsBusy: true });
            });
            if (busy) quietSince = DateTime.UtcNow;
            else if (DateTime.UtcNow - quietSince > TimeSpan.FromMilliseconds(800)) return;
        }
    }

    void Tap(string target)
    {
        var roots = Popup.Open.Count > 0 ? new Element[] { Popup.Open[^1] } : [CurrentPage];
        foreach (var root in roots)
        {
            foreach (var element in Visible(root).SelectMany(e => e is CollectionView list ? ItemViews(list).SelectMany(Visible) : [e]))
            {
                if (element is Button button && (button.Text == target || Named(root, target) == button))
                {
                    ((IButtonController)button).SendClicked();
                    return;
                }
                if (element is View view && (Named(root, target) == view || Texts(view).Contains(target)))
                {
                    var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (tap != null)
                    {
                        Invoke(tap, "SendTapped", view, null);
                        return;
                    }
                }
            }
        }
        throw new InvalidOperationException($"nothing to tap named '{target}'");
    }

    static object? Named(Element root, string name) => root is Page page ? page.FindByName(name) : null;

    /// <summary>Flips the n-th visible switch of the page, as a finger does; its binding saves it.</summary>
    void Toggle(int index)
    {
        var toggle = Visible(CurrentPage).OfType<Switch>().ElementAtOrDefault(index)
            ?? throw new InvalidOperationException($"no switch {index} on this page");
        toggle.IsToggled = !toggle.IsToggled;
    }

    void Select(int index)
    {
        var element = Visible(CurrentPage).FirstOrDefault(e => e is CollectionView or Picker)
            ?? throw new InvalidOperationException("nothing to select on this page");
        if (element is Picker picker) picker.SelectedIndex = index;
        else if (element is CollectionView list) list.SelectedItem = Items(list)[index];
    }

    /// <summary>The views the list shows, one an item, made from its item template.</summary>
    static IEnumerable<Element> ItemViews(CollectionView list) => Items(list).Select(item =>
    {
        // A fresh view is built from the template for every item on each call, with no recycling
        // and regardless of scrolling, where the platform list realizes only the rows on screen.
        var view = (Element)list.ItemTemplate.CreateContent();
        ((BindableObject)view).BindingContext = item;
        view.Parent = list;
        return view;
    });

    static List<object> Items(ItemsView list) => list.ItemsSource is IEnumerable items ? items.Cast<object>().ToList() : [];

    /// <summary>The element and its visible descendants, as the screen shows them.</summary>
    static IEnumerable<Element> Visible(Element element)
    {
        // Visibility here means only IsVisible. Size, clipping and scroll position are ignored, so
        // elements scrolled out of view still count as shown.
        if (element is VisualElement { IsVisible: false }) yield break;
        yield return element;
        IEnumerable<Element> children = element switch
        {
            Popup popup => popup.Content is { } c ? [c] : [],
            ContentPage page => page.Content is { } c ? [c] : [],
            ScrollView scroll => scroll.Content is { } c ? [c] : [],
            Border border => border.Content is { } c ? [c] : [],
            ContentView view => view.Content is { } c ? [c] : [],
            Layout layout => layout.Children.OfType<Element>(),
            _ => [],
        };
        foreach (var child in children)
            foreach (var descendant in Visible(child))
                yield return descendant;
    }

    static List<string> Texts(Element element) => Visible(element).Select(Text).Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => t!).ToList();

    static string? Text(Element element) => element switch
    {
        Label { FormattedText: { } formatted } => string.Concat(formatted.Spans.Select(s => s.Text)),
        Label label => label.Text,
        _ => null,
    };

    public string Screen() => AndroidDevice.Run(() => Task.FromResult(ScreenText()));

    string ScreenText()
    {
        var screen = new StringBuilder();
        var route = Shell.CurrentItem?.CurrentItem?.Route;
        screen.AppendLine($"== {route}: {CurrentPage.GetType().Name}");
        Describe(CurrentPage, screen, "");
        foreach (var popup in Popup.Open)
        {
            screen.AppendLine("== popup");
            Describe(popup, screen, "  ");
        }
        if (LastAlert != null) screen.AppendLine($"== last alert: {LastAlert}");
        if (AndroidDevice.Started.Count > 0) screen.AppendLine($"== last started: {AndroidDevice.Started[^1]}");
        if (AndroidDevice.LastMail is { } mail)
            screen.AppendLine($"== last mail: to {string.Join(", ", mail.To ?? [])}; {mail.Subject}; attachments {string.Join(", ", mail.Attachments?.Select(a => a.FileName) ?? [])}");
        return screen.ToString().TrimEnd();
    }

    void Describe(Element root, StringBuilder screen, string indent)
    {
        var skip = new HashSet<Element>();
        foreach (var element in Visible(root))
        {
            if (skip.Contains(element)) continue;
            switch (element)
            {
                case Grid grid when grid.Children.OfType<Border>().Any(b => b.AutomationId?.StartsWith("idx") == true):
                    screen.Append(Board(grid, indent));
                    foreach (var child in Visible(grid)) skip.Add(child);
                    break;
                case HorizontalStackLayout stack when BindableLayout.GetItemsSource(stack) != null:
                    screen.AppendLine($"{indent}rack: {string.Join(" ", Texts(stack))}");
                    foreach (var child in Visible(stack)) skip.Add(child);
                    break;
                case CollectionView list:
                    var items = Items(list);
                    screen.AppendLine($"{indent}list ({items.Count}):");
                    var views = ItemViews(list).ToList();
                    for (int i = 0; i < items.Count; i++)
                    {
                        var view = views[i];
                        var selected = ReferenceEquals(items[i], list.SelectedItem) ? ">" : " ";
                        screen.AppendLine($"{indent}{selected}{i,3}. {string.Join(" | ", Texts(view).Select(t => t.Trim()))}");
                    }
                    break;
                case Picker picker:
                    var entries = picker.ItemsSource?.Cast<object>().Select(item => picker.ItemDisplayBinding is Binding b
                        ? item.GetType().GetProperty(b.Path)?.GetValue(item)?.ToString() : item.ToString()).ToList() ?? [];
                    screen.AppendLine($"{indent}picker: {string.Join(", ", entries.Select((e, i) => i == picker.SelectedIndex ? $"[{e}]" : e))}");
                    break;
                case Switch toggle:
                    screen.AppendLine($"{indent}switch: {(toggle.IsToggled ? "on" : "off")}");
                    break;
                case Button button:
                    screen.AppendLine($"{indent}[{button.Text}]");
                    break;
                case Image image when image.Source is FileImageSource file:
                    screen.AppendLine($"{indent}image: {file.File}");
                    break;
                case Image image when image.Source != null:
                    screen.AppendLine($"{indent}image: (picture)");
                    break;
                case Label when Text(element) is { } text && !string.IsNullOrWhiteSpace(text):
                    screen.AppendLine($"{indent}{text}");
                    break;
            }
        }
    }

    /// <summary>The board as rows: a letter for a tile, * before a tile of the drawn solution,
    /// the bonus code on a bonus square, '.' on an empty one.</summary>
    static string Board(Grid grid, string indent)
    {
        var cells = new Dictionary<(int, int), string>();
        int columns = 0, rows = 0;
        foreach (var border in grid.Children.OfType<Border>())
        {
            var parts = border.AutomationId[3..].Split('y');
            int x = int.Parse(parts[0]), y = int.Parse(parts[1]);
            columns = Math.Max(columns, x + 1);
            rows = Math.Max(rows, y + 1);
            var label = (Label)border.Content!;
            var text = string.IsNullOrEmpty(label.Text) ? "." : label.Text;
            var solution = label.Style == (Style)Microsoft.Maui.Controls.Application.Current!.Resources["SolutionTileCell"];
            cells[(x, y)] = (solution ? "*" : "") + text;
        }
        var board = new StringBuilder();
        for (int y = 0; y < rows; y++)
            board.AppendLine(indent + string.Concat(Enumerable.Range(0, columns).Select(x => cells.GetValueOrDefault((x, y), "?").PadLeft(3))));
        return board.ToString();
    }

    internal void RecordAlert(string text) => LastAlert = text;

    /// <summary>A handler with no platform view: it carries the MauiContext, as the platform's does.</summary>
    sealed class HostHandler(IMauiContext mauiContext) : IElementHandler
    {
        public object? PlatformView => null;
        public IElement? VirtualView { get; private set; }
        public IMauiContext? MauiContext { get; private set; } = mauiContext;
        public void SetMauiContext(IMauiContext context) => MauiContext = context;
        public void SetVirtualView(IElement view) => VirtualView = view;
        /// <summary>
        /// With no platform view, UpdateValue and Invoke do nothing, so property changes and
        /// commands reach no native control; only the MauiContext this handler carries is used.
        /// </summary>
        public void UpdateValue(string property) { }
        public void Invoke(string command, object? args = null) { }
        public void DisconnectHandler() { }
    }

    /// <summary>The window's services: the app's, plus the subscriber that shows page alerts.</summary>
    sealed class WindowServices(IServiceProvider services, object alertSubscription) : IServiceProvider
    {
        public object? GetService(Type serviceType) =>
            serviceType.Name == "IAlertManagerSubscription" ? alertSubscription : services.GetService(serviceType);
    }

    /// <summary>MAUI's alert subscriber interface is internal; a DispatchProxy implements it at run time.</summary>
    public class AlertSubscription : DispatchProxy
    {
        Host host = null!;

        public static object Create(Host host)
        {
            var type = typeof(Window).Assembly.GetTypes().First(t => t.Name == "IAlertManagerSubscription");
            var proxy = (AlertSubscription)DispatchProxy.Create(type, typeof(AlertSubscription));
            proxy.host = host;
            return proxy;
        }

        protected override object? Invoke(MethodInfo? method, object?[]? args)
        {
            // No dialog is shown and nothing waits for a user. An alert is recorded and answered
            // with its cancel choice (false), an action sheet is answered with Cancel, and a
            // prompt with null.
            switch (args?[1])
            {
                case AlertArguments alert:
                    host.RecordAlert($"{alert.Title}: {alert.Message} [{alert.Cancel}]");
                    alert.SetResult(false);
                    break;
                case ActionSheetArguments sheet:
                    sheet.SetResult(sheet.Cancel);
                    break;
                case PromptArguments prompt:
                    prompt.SetResult(null);
                    break;
            }
            return null;
        }
    }
}
