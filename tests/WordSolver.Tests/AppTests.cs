/*
 * Drives the whole app through the host from a fresh device folder per test and checks what a user
 * sees and what gets stored: solving screenshots on start and resume, selecting solutions,
 * spending keys and locking solutions, purchases, the camera roll, the chosen dictionary and the
 * default dictionary for each culture. StartApp resets the static state the tests share, then
 * installs and starts the app, so it must run first in each test. Service then resolves from the
 * started app's container. Board and BoardRows read the current page's view model and the text
 * screen that the assertions compare against.
 */
using System.Globalization;
using Android.StandIn;
using AndroidHost;
using CommunityToolkit.Maui.Views;
using MauiServices.Services;
using MauiServices.ViewModels;
using MauiWFS8.Views;
using Microsoft.Extensions.DependencyInjection;
using Models.Interfaces;
using Models.Models;
using Plugin.InAppBilling;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The app as Android starts it (MainApplication → MauiProgram → App → AppShell → MainPage), run in
// the Android host stand-in on a fresh device folder.
public class AppTests : IDisposable
{
    /// <summary>
    /// A unique folder per test instance. xUnit creates a new instance for each test, so no test
    /// sees another's settings or images, and Dispose deletes the folder afterwards.
    /// </summary>
    readonly string deviceFolder = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Returns the started host. Service and Board only work after this, because they read the
    /// current MauiApplication and its page.
    /// </summary>
    internal static Host StartApp(string deviceFolder, params string[] screenshots)
    {
        // Closes popups left from the previous test and drops every messenger recipient. The
        // forced collection and the wait for finalizers then clear objects from the previous app
        // before the next one starts.
        foreach (var popup in Popup.Open) popup.Close();
        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Reset();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        ((StoreStandIn)CrossInAppBilling.Current).ForgetOwnedProducts();
        // Permission prompts are answered yes by default; the camera-roll test switches this to
        // refuse. Clearing grants, packages and started apps makes each test begin as a fresh
        // install.
        AndroidDevice.UserGrantsPermission = _ => true;
        AndroidDevice.GrantedPermissions.Clear();
        AndroidDevice.InstalledPackages.Clear();
        AndroidDevice.Started.Clear();
        Directory.CreateDirectory(deviceFolder);
        AndroidDevice.Install(deviceFolder);
        // Screenshots are shot in argument order before start, so the last one is the newest, and
        // it is the one the app solves on start.
        foreach (var screenshot in screenshots) Host.Shot(Path.Combine("TestData", screenshot));
        return Host.Start(deviceFolder);
    }

    /// <summary>
    /// GetRequiredService throws when T is not registered rather than returning null.
    /// </summary>
    internal static T Service<T>() where T : notnull => Microsoft.Maui.MauiApplication.Current.Services.GetRequiredService<T>();

    /// <summary>
    /// The cast throws InvalidCastException if the current page's BindingContext is not a
    /// BoardViewModel.
    /// </summary>
    internal static BoardViewModel Board(Host host) => (BoardViewModel)host.CurrentPage.BindingContext;

    /// <summary>
    /// Skips the first screen line and takes the next 15 as board rows. Each row is cut into
    /// three-character cells, and each cell is trimmed. A single remaining character is kept as a
    /// letter, and anything else becomes a dot. For example, cells " F ", " TL" and "*Q " give
    /// "F..", so bonus squares and starred new tiles read as empty.
    /// </summary>
    internal static string[] BoardRows(string screen) => screen.Split('\n').Skip(1).Take(15)
        .Select(row => string.Concat(row.Trim('\r').Chunk(3).Select(cell => new string(cell).Trim()).Select(cell => cell.Length == 1 ? cell : "."))).ToArray();

    public void Dispose()
    {
        // Only IOException is swallowed, so a file still held open does not fail the test; other
        // exceptions still propagate.
        try { Directory.Delete(deviceFolder, true); } catch (IOException) { }
    }

    [Fact]
    public void Start_SolvesTheNewestScreenshot_IntoBoardRackAndSolutions()
    {
        // The Dutch screenshot is shot first and the English one last, so the board, rack and
        // solutions must come from the English image.
        var host = StartApp(deviceFolder, "screenshot_dutch_1.png", "screenshot_english.png");
        var board = Board(host);
        var screen = host.Screen();

        Assert.IsType<MainPage>(host.CurrentPage);
        Assert.Equal(ServicesWFS8Tests.EnglishBoard.Length, BoardRows(screen).Length);
        var grid = (Grid)host.CurrentPage.FindByName("wordFeudBoard");
        Assert.Equal((15, 15), (grid.RowDefinitions.Count, grid.ColumnDefinitions.Count));
        // A bonus square shows its two-letter code in the cell's Chars.
        Assert.Contains(board.Cells, c => c.X == 0 && c.Y == 0 && c.Chars == "TL");
        Assert.Equal("QSUEAGM", string.Concat(board.RackTiles.Select(t => t.Letter)));
        Assert.InRange(board.Solutions.Count, 10, 50);
        Assert.All(board.Solutions, s => Assert.False(s.IsLocked));
        Assert.Same(board.Solutions[0], board.SelectedSolution);
        // The selected solution's line is marked with '>'. Double spaces are collapsed before
        // matching.
        Assert.Contains($"> 0. {board.Solutions[0].Word} {board.Solutions[0].Points} points", screen.Replace("  ", " "));
        var drawn = board.SelectedSolution.Tiles.Where(t => !t.ExistingBoardTile).ToList();
        Assert.All(drawn, t => Assert.Contains($"*{t.Letter}", screen.Split('\n')[1 + t.Position.Y]));
        // The first solve stores the initial 11 keys and spends one, leaving 10. It also counts
        // one solved board.
        Assert.Equal(10, Service<ISettingsService>().Get(SettingsKeys.Keys, -1).Result);
        Assert.Equal(1, Service<ISettingsService>().GetTotalSolvedBoards().Result);
    }

    [Fact]
    public void Resume_SkipsTheFirstAfterStart_ThenSolvesANewerScreenshot()
    {
        // Only the English screenshot exists at start, so start solves it. The Dutch one is shot
        // afterwards, and Dutch is chosen so that a later resume can read it.
        var host = StartApp(deviceFolder, "screenshot_english.png");
        var settings = Service<ISettingsService>();
        settings.Save(SettingsKeys.Dictionary, WfDictionary.Dutch.ToString()).Wait();
        Host.Shot(Path.Combine("TestData", "screenshot_dutch_1.png"));

        // The first resume after start does not solve again: the count stays 1 and the rack is
        // still the English one.
        host.Do("resume");
        Assert.Equal(1, settings.GetTotalSolvedBoards().Result);
        Assert.Equal("QSUEAGM", string.Concat(Board(host).RackTiles.Select(t => t.Letter)));

        // The second resume solves the newer Dutch screenshot and raises the count to 2.
        host.Do("resume");
        Assert.Equal(2, settings.GetTotalSolvedBoards().Result);
        Assert.Equal("ONFEIEE", string.Concat(Board(host).RackTiles.Select(t => t.Letter)));
        Assert.Equal("...........F...", BoardRows(host.Screen())[0]);
    }

    [Fact]
    public void SelectingASolution_ErasesTheLastWord_AndDrawsTheNewOne()
    {
        var host = StartApp(deviceFolder, "screenshot_english.png");
        var board = Board(host);
        var first = board.Solutions[0];
        // Picks the first solution whose new tiles share no square with any tile of the first
        // solution. A star left over from the first word would then show up as an extra star.
        var second = board.Solutions.First(s => s.Tiles.Where(t => !t.ExistingBoardTile).All(t => !first.Tiles.Any(f => f.Position.Equals(t.Position))));
        var index = board.Solutions.IndexOf(second);

        host.Do($"select {index}");

        var lines = host.Screen().Split('\n');
        Assert.Same(second, board.SelectedSolution);
        foreach (var tile in second.Tiles.Where(t => !t.ExistingBoardTile))
            Assert.Contains($"*{tile.Letter}", lines[1 + tile.Position.Y]);
        // Counting stars over the 15 board lines checks that the first word's stars were erased,
        // not only that the new ones were drawn.
        var stars = lines.Skip(1).Take(15).Sum(line => line.Count(c => c == '*'));
        Assert.Equal(second.Tiles.Count(t => !t.ExistingBoardTile), stars);
    }

    [Fact]
    public void WhenTheKeysRunOut_TheFirstSixAreLocked_AndTheUnlockBadgeOpensThePurchaseTab()
    {
        var host = StartApp(deviceFolder, "screenshot_english.png");
        // One key is stored and the same screenshot is shot again. The first resume after start is
        // skipped, and the second one solves and spends the last key.
        Service<ISettingsService>().Save(SettingsKeys.Keys, 1).Wait();
        Host.Shot(Path.Combine("TestData", "screenshot_english.png"));

        host.Do("resume");
        host.Do("resume");

        var board = Board(host);
        Assert.Equal(0, Service<ISettingsService>().Get(SettingsKeys.Keys, -1).Result);
        // With no keys left, solutions 0 to 5 are locked and the selection moves to index 6, the
        // first unlocked one.
        Assert.Equal(Enumerable.Range(0, board.Solutions.Count).Select(i => i < 6), board.Solutions.Select(s => s.IsLocked));
        Assert.Same(board.Solutions[6], board.SelectedSolution);
        var screen = host.Screen();
        // A locked solution shows its word as question marks of the same length, then its points
        // and an Unlock badge, and its line has no '>' marker.
        Assert.Contains($"  0. {new string('?', board.Solutions[0].Word.Length)} {board.Solutions[0].Points} points | Unlock", screen);

        host.Do("tap Unlock");
        Assert.IsType<PurchaseContentPage>(host.CurrentPage);
    }

    [Fact]
    public void Keys_FirstRunStoresElevenAndOpensAll_NoKeysLocksSix_AnOwnedProductOpensAll()
    {
        var host = StartApp(deviceFolder, "screenshot_english.png");
        var settings = Service<ISettingsService>();
        // A board view model from the container is filled with the started page's solutions. The
        // key setting is then removed so the next call behaves as a first run.
        var board = Service<BoardViewModel>();
        board.Solutions.AddRange(Board(host).Solutions);
        settings.RemoveSetting(SettingsKeys.Keys).Wait();

        // With no stored key count, 11 is stored and nothing is locked.
        board.GetLockedSettingsSetLockedSolutionsAsync().Wait();
        Assert.Equal(11, settings.Get(SettingsKeys.Keys, -1).Result);
        Assert.DoesNotContain(board.Solutions, s => s.IsLocked);

        settings.Save(SettingsKeys.Keys, 0).Wait();
        // At zero keys, six solutions are locked.
        board.GetLockedSettingsSetLockedSolutionsAsync().Wait();
        Assert.Equal(6, board.Solutions.Count(s => s.IsLocked));

        ((StoreStandIn)CrossInAppBilling.Current).RecordOwnedProduct(ProductId.pro.ToString(), ItemType.InAppPurchase);
        // Once the pro product is recorded as owned, a new view model unlocks everything and
        // stores the lifetime flag.
        var another = Service<BoardViewModel>();
        another.Solutions.AddRange(board.Solutions);
        another.GetLockedSettingsSetLockedSolutionsAsync().Wait();
        Assert.DoesNotContain(another.Solutions, s => s.IsLocked);
        Assert.True(settings.Get(SettingsKeys.ProLifeTimeBought, false).Result);
    }

    [Fact]
    public void CameraRoll_GivesTheNewestImageWithItsStream_AndNothingWhenThePermissionIsRefused()
    {
        // The Dutch screenshot is shot last, so it is the newest image, and its stream length must
        // equal that test file's size.
        var host = StartApp(deviceFolder, "screenshot_english.png", "screenshot_dutch_1.png");
        var cameraRoll = Service<ICameraRollService>();

        using (var newest = cameraRoll.GetLastScreenShotFromCameraRoll().Result)
        {
            Assert.EndsWith(".png", newest.Path);
            // The date must match the file's UTC write time to within one second.
            Assert.Equal(File.GetLastWriteTimeUtc(newest.Path), newest.Date, TimeSpan.FromSeconds(1));
            Assert.Equal(new FileInfo(Path.Combine("TestData", "screenshot_dutch_1.png")).Length, newest.ImageStream!.Length);
        }

        // Clearing grants and refusing the prompt makes the lookup return a result with a null
        // path and a null stream instead of throwing.
        AndroidDevice.GrantedPermissions.Clear();
        AndroidDevice.UserGrantsPermission = _ => false;
        using var refused = cameraRoll.GetLastScreenShotFromCameraRoll().Result;
        Assert.Null(refused.Path);
        Assert.Null(refused.ImageStream);
    }

    [Fact]
    public void TheDictionaryChosenInSettings_IsTheOneTheBoardLoads()
    {
        var host = StartApp(deviceFolder);
        var settingsPage = Service<SettingsViewModel>();
        settingsPage.InitializeAsync().Wait();

        // Setting SelectedDictionary alone stores the choice: both the board's flag and the stored
        // selection follow it with no other call.
        settingsPage.SelectedDictionary = settingsPage.SupportedDictionaries.Single(d => d.Key == WfDictionary.Danish.ToString());

        Assert.Equal("Danish", settingsPage.SelectedDictionary.Value);
        var board = Service<BoardViewModel>();
        board.LoadCurrentDictionaryFlagAsync().Wait();
        Assert.Equal("flag_round_denmark_3d_48.png", board.FlagImagePath);
        // English_SOWPODS is only the fallback returned when no dictionary is stored.
        Assert.Equal(WfDictionary.Danish, Service<ISettingsService>().GetSelectedDictionary(WfDictionary.English_SOWPODS).Result);
    }

    [Fact]
    public void PurchaseTexts_ForNoKeys_KeysLeft_AndLifetimeOwned()
    {
        StartApp(deviceFolder);
        var settings = Service<ISettingsService>();
        var resources = Service<IAppResources>();

        // With zero keys, the headline asks to unlock, there is no remaining-keys text, and both
        // prices come from the store.
        settings.Save(SettingsKeys.Keys, 0).Wait();
        var purchase = Service<PurchaseViewModel>();
        purchase.GetDataAndUpdateUIAsync().Wait();
        Assert.Equal((resources.UnlockFullAccess, ""), (purchase.HeadlineText, purchase.RemainingKeysText));
        Assert.Equal(("14,99 EUR", "3.00 EUR"), (purchase.LifetimeProPrice, purchase.MonthlyProPrice));

        // Eight stored keys are shown as 7 remaining.
        settings.Save(SettingsKeys.Keys, 8).Wait();
        purchase.GetDataAndUpdateUIAsync().Wait();
        Assert.Equal(resources.FullAccessUnlocked, purchase.HeadlineText);
        Assert.Contains(" 7 ", purchase.RemainingKeysText);
        Assert.True(purchase.IsBuyStuffVisible);

        ((StoreStandIn)CrossInAppBilling.Current).RecordOwnedProduct(ProductId.pro.ToString(), ItemType.InAppPurchase);
        // Owning the lifetime product changes the description and hides the buy controls.
        purchase.GetDataAndUpdateUIAsync().Wait();
        Assert.Equal((resources.FullAccessUnlocked, resources.YouHaveProLifetime, false), (purchase.HeadlineText, purchase.DescriptionText, purchase.IsBuyStuffVisible));
    }

    [Theory]
    [InlineData("da-DK", SolverApp.Wordfeud, WfDictionary.Danish)]
    [InlineData("en-GB", SolverApp.Wordfeud, WfDictionary.English_SOWPODS)]
    [InlineData("nb-NO", SolverApp.Wordfeud, WfDictionary.Dutch)]
    [InlineData("de-DE", SolverApp.Wordfeud, WfDictionary.Dutch)]
    [InlineData("da-DK", SolverApp.WordsWithFriends, WfDictionary.ENABLE)]
    [InlineData("da-DK", SolverApp.ScrabbleGo, WfDictionary.French)]
    public void DefaultDictionary_FollowsThePhoneLanguageForWordfeudOnly(string language, SolverApp solverApp, WfDictionary expected)
    {
        // CurrentCulture is process-wide. It is swapped here and restored in finally so that later
        // tests see the original culture, and the assembly attribute keeps tests from running in
        // parallel.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(language);
        try
        {
            // Per the data rows, only Wordfeud follows the culture: Danish gives Danish, British
            // English gives SOWPODS, and both Norwegian and German give Dutch. The other apps get
            // their own dictionary whatever the culture.
            Assert.Equal(expected, new DictionaryService().GetDefaultDictionary(solverApp));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
