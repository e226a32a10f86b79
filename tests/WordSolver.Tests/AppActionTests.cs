using Android.StandIn;
using AndroidHost;
using CommunityToolkit.Maui.Views;
using MauiWFS8;
using Models.Interfaces;
using Models.Models;
using Plugin.InAppBilling;
using static AppTests;

// The main page's actions and the other tabs, run from the start in the Android host stand-in.
public class AppActionTests : IDisposable
{
    /// <summary>
    /// A fresh folder per test instance, so the saved settings and device files of one test never
    /// reach another.
    /// </summary>
    readonly string deviceFolder = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        // DirectoryNotFoundException is an IOException, so a test that never created the folder
        // still disposes quietly.
        try { Directory.Delete(deviceFolder, true); } catch (IOException) { }
    }

    /// <summary>
    /// Joins the rack letters in order; a blank rack tile reads as '*', as the blank-rack test
    /// expects.
    /// </summary>
    static string Rack(Host host) => string.Concat(Board(host).RackTiles.Select(t => t.Letter));

    [Fact]
    public void Import_SolvesThePickedPhoto_ACancelledPickChangesNothing_AnUnreadableOneIsReported()
    {
        var host = StartApp(deviceFolder);
        var screen = host.Screen();
        host.Do("tap Import");
        // Import with nothing picked counts as a cancelled pick: the screen must be unchanged
        // character for character.
        Assert.Equal(screen, host.Screen());

        host.Do("pick " + Path.Combine("TestData", "screenshot_english.png"));
        host.Do("tap Import");
        Assert.Equal("QSUEAGM", Rack(host));
        Assert.Equal(ServicesWFS8Tests.EnglishBoard, BoardRows(host.Screen()));

        var unreadable = Path.Combine(deviceFolder, "cut_short.png");
        // The first 60 bytes of a valid PNG give a file that starts like an image but cannot be
        // decoded.
        File.WriteAllBytes(unreadable, File.ReadAllBytes(Path.Combine("TestData", "screenshot_english.png"))[..60]);
        host.Do("pick " + unreadable);
        host.Do("tap Import");
        Assert.Equal($"{Service<IAppResources>().Oops}: Failed to decode the bitmap from the stream. [OK]", host.LastAlert);
        // The failed import keeps the board from the earlier successful one.
        Assert.Equal(ServicesWFS8Tests.EnglishBoard, BoardRows(host.Screen()));
    }

    [Fact]
    public void OpenGame_LaunchesThePackage_ElseTheDeepLink_ElseSaysNotInstalled()
    {
        var host = StartApp(deviceFolder);

        host.Do("tap ToGameBtn");
        // With neither the game package nor a deep-link handler installed, the app only reports
        // that the game is missing.
        Assert.Equal($"{Service<IAppResources>().Info}: {Service<IAppResources>().WFNotInstalled} [OK]", host.LastAlert);

        // An installed handler for the wordfeud scheme lets the app fall back to the deep link.
        host.Do("install com.example.linkhandler wordfeud");
        host.Do("tap ToGameBtn");
        Assert.Contains("== last started: wordfeud://", host.Screen());

        host.Do("install com.hbwares.wordfeud.free");
        host.Do("tap ToGameBtn");
        // Splitting into lines makes this an exact match, so the package launch wins over the
        // still-installed deep link.
        Assert.Contains("== last started: com.hbwares.wordfeud.free", host.Screen().Split('\n'));
    }

    [Fact]
    public void ReadingErrors_ShowThePopup_SendFeedbackMailsTheImage_AndTheBoardStillShows()
    {
        var host = StartApp(deviceFolder);
        // The dictionary is saved before the shot is taken so the feedback mail can report Dutch.
        Service<ISettingsService>().Save(SettingsKeys.Dictionary, WfDictionary.Dutch.ToString()).Wait();
        Host.Shot(Path.Combine("TestData", "screenshot_dutch_1.png"));
        host.Do("resume");
        host.Do("resume");

        var screen = host.Screen();
        Assert.Contains("== popup", screen);
        Assert.Contains("Blank tile on board at 7,2", screen);
        Assert.Contains("image: (picture)", screen);
        // The board is still drawn under the error popup.
        Assert.Equal("...........F...", BoardRows(screen)[0]);

        host.Do("tap Send feedback");
        Assert.Empty(Popup.Open);
        var mail = AndroidDevice.LastMail!;
        Assert.Equal(["support@wordsolver.example"], mail.To);
        Assert.Contains("Device: Pixel 4", mail.Body);
        Assert.Contains("Dictionary: Dutch", mail.Body);
        // The mail carries exactly one attachment, the saved error image.
        Assert.EndsWith("ErrorBoard.png", Assert.Single(mail.Attachments!).FullPath);
    }

    [Fact]
    public void ImageWithoutABoard_ShowsThePopupAndNoBoard_AndCancelClosesIt()
    {
        var photo = Path.Combine(deviceFolder, "photo.png");
        Directory.CreateDirectory(deviceFolder);
        using (var bitmap = new SkiaSharp.SKBitmap(1080, 2160))
        {
            bitmap.Erase(SkiaSharp.SKColors.SkyBlue);
            // A plain sky-blue 1080×2160 image, the size of a phone screenshot, with no board in
            // it.
            File.WriteAllBytes(photo, bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100).ToArray());
        }
        var host = StartApp(deviceFolder);
        Host.Shot(photo);
        host.Do("resume");
        host.Do("resume");

        var screen = host.Screen();
        Assert.Contains("== popup", screen);
        Assert.Empty(Board(host).Cells);
        host.Do("tap Cancel");
        Assert.Empty(Popup.Open);
    }

    [Fact]
    public void ReviewPrompt_ForAProUserPastFiftyBoards_LeaveAReviewOpensTheStore_MaybeLaterHalvesTheCount()
    {
        var host = StartApp(deviceFolder);
        var settings = Service<ISettingsService>();
        ((StoreStandIn)CrossInAppBilling.Current).RecordOwnedProduct(ProductId.pro.ToString(), ItemType.InAppPurchase);
        settings.Save(SettingsKeys.ProLifeTimeBought, true).Wait();
        // A pro user with 60 solved boards, past the fifty-board mark, so the prompt shows on the
        // next return to home.
        settings.Save(SettingsKeys.TotalSolvedBoards, 60).Wait();

        host.Do("tab help");
        host.Do("tab home");
        Assert.Contains(Service<IAppResources>().EnjoyingApp, host.Screen());
        host.Do("tap Maybe later");
        // Maybe later halves the count: 60 becomes 30.
        Assert.Equal(30, settings.GetTotalSolvedBoards().Result);

        settings.Save(SettingsKeys.TotalSolvedBoards, 51).Wait();
        host.Do("tab help");
        host.Do("tab home");
        // At 51 the prompt shows again; Leave a review starts the Play Store address.
        host.Do("tap Leave a review");
        Assert.Equal(Service<IAppConfig>().PlayStoreUrl, AndroidDevice.Started.Last());
        Assert.True(settings.Get(SettingsKeys.HasReviewedApp, false).Result);
        host.Do("tab help");
        host.Do("tab home");
        // Once reviewed, returning to home brings no prompt.
        Assert.Empty(Popup.Open);
    }

    [Fact]
    public void Settings_ListsTheDictionaries_ChoosingOneMovesTheFlag_RestoreSaysNotRestored()
    {
        var host = StartApp(deviceFolder);
        host.Do("tab settings");
        // The brackets mark the chosen entry; English (SOWPODS) is chosen first.
        Assert.Contains("picker: [English (SOWPODS)], Spanish, Swedish, Finnish, English (US, TWL), Danish, Norwegian (Bokmål), Dutch", host.Screen());
        Assert.Contains("v. " + Service<IAppConfig>().Version, host.Screen());
        // The test-only buttons stay hidden outside the test version.
        Assert.DoesNotContain("[Add 10 Keys]", host.Screen());

        // Index 5, counted from zero in the list above, is Danish.
        host.Do("select 5");
        host.Do("tap Restore purchase");
        // StoreStandIn lists no purchases, so the restore finds nothing.
        Assert.Contains(Service<IAppResources>().Info + ": No purchase was found to restore.", host.LastAlert);

        host.Do("tab home");
        Assert.Contains("image: flag_round_denmark_3d_48.png", host.Screen());
    }

    [Fact]
    public void UseBlanksOff_LeavesTheBlankRackTileOutOfSolving()
    {
        var blankRack = Path.Combine(deviceFolder, "blank_rack.png");
        Directory.CreateDirectory(deviceFolder);
        using (var bitmap = SkiaSharp.SKBitmap.Decode(Path.Combine("TestData", "screenshot_english.png")))
        {
            // The Q rack tile painted over with its own background: a blank tile.
            for (int y = 1722; y < 1859; y++)
                for (int x = 14; x < 147; x++) bitmap.SetPixel(x, y, bitmap.GetPixel(12, y));
            // For every row of the Q tile, each pixel takes the colour of column 12 in that row,
            // which erases the letter.
            File.WriteAllBytes(blankRack, bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100).ToArray());
        }
        var host = StartApp(deviceFolder);
        host.Do("pick " + blankRack);
        host.Do("tap Import");
        Assert.Equal("*SUEAGM", Rack(host));
        Assert.Contains(Board(host).Solutions, s => s.Tiles.Any(t => t.IsBlank));
        var bestWithBlanks = Board(host).Solutions.Max(s => s.Points);

        host.Do("tab settings");
        // The first switch on the settings tab, which the test name gives as the use-blanks
        // setting.
        host.Do("toggle 0");
        host.Do("tab home");
        host.Do("pick " + blankRack);
        host.Do("tap Import");
        // Turning blanks off must still leave moves made from the other six tiles.
        Assert.NotEmpty(Board(host).Solutions);
        Assert.DoesNotContain(Board(host).Solutions, s => s.Tiles.Any(t => t.IsBlank));
        // The blank versions of a move push out none of the moves with real tiles.
        Assert.True(bestWithBlanks >= Board(host).Solutions.Max(s => s.Points));
    }

    [Fact]
    public void TestVersion_ShowsTheTestButtons_AndRaisesCameraRollFailures()
    {
        var host = StartApp(deviceFolder);
        ((AppConfig)Service<IAppConfig>()).TestVersion = true;
        var settings = Service<ISettingsService>();
        // Keys read as -1 when none are saved; the same default is used for every read below.
        var keys = settings.Get(SettingsKeys.Keys, -1).Result;

        host.Do("tab settings");
        host.Do("tap Add 10 Keys");
        Assert.Equal("Only in Test: Adds 10 Keys [OK]", host.LastAlert);
        Assert.Equal(keys + 10, settings.Get(SettingsKeys.Keys, -1).Result);
        host.Do("tap Remove all Keys");
        // After Remove all Keys the read gives the -1 default again.
        Assert.Equal(-1, settings.Get(SettingsKeys.Keys, -1).Result);

        AndroidDevice.GrantedPermissions.Clear();
        // With no permission granted and the user refusing, reading the camera roll must throw,
        // not return nothing.
        AndroidDevice.UserGrantsPermission = _ => false;
        var failure = Assert.Throws<InvalidOperationException>(() => Service<ICameraRollService>().GetLastScreenShotFromCameraRoll().GetAwaiter().GetResult());
        Assert.Equal("Permission not granted. Current status: Denied", failure.Message);
    }

    [Fact]
    public void Purchase_ShowsKeysLeftAndPrices_AndBuyingEndsUnpaid()
    {
        // Started with this screenshot, the device holds one image, as the Single call in the help
        // test checks.
        var host = StartApp(deviceFolder, "screenshot_english.png");
        host.Do("tab purchase");
        var screen = host.Screen();
        Assert.Contains("You have 9 keys left.", screen);
        // The price is checked here although StoreStandIn returns no product details.
        Assert.Contains("Price: 14,99 EUR", screen);

        host.Do("tap Buy");
        Assert.False(Service<ISettingsService>().Get(SettingsKeys.ProLifeTimeBought, false).Result);
        // StoreStandIn returns no purchase, so Buy leaves pro unset and the screen unchanged.
        Assert.Equal(screen, host.Screen());
    }

    [Fact]
    public void Help_FillsThePlaceholders_AndEmailSupportAttachesTheNewestScreenshot()
    {
        var host = StartApp(deviceFolder, "screenshot_english.png");
        host.Do("tab help");
        var screen = host.Screen();
        Assert.Contains("Open a game in Wordfeud and take a screenshot of the board.", screen);
        Assert.Contains("Tap Open game to go back to Wordfeud and play the word.", screen);
        Assert.Contains(Service<IAppResources>().HelpScreenshotInstruction_Android, screen);

        host.Do("tap Email support");
        // Email support attaches the device's only image, matched by file name.
        Assert.Equal(Path.GetFileName(AndroidDevice.Images().Single()), Path.GetFileName(Assert.Single(AndroidDevice.LastMail!.Attachments!).FullPath));
    }

    [Fact]
    public void MarketingMode_SolvesTheMarketingBoardInsteadOfTheImage()
    {
        var host = StartApp(deviceFolder, "screenshot_english.png");
        ((AppConfig)Service<IAppConfig>()).MarketingMode = true;
        Host.Shot(Path.Combine("TestData", "screenshot_english.png"));

        host.Do("resume");
        host.Do("resume");

        // The rack differs from the screenshot's QSUEAGM, so the marketing board replaced the
        // image.
        Assert.Equal("VINDMED", Rack(host));
        Assert.Contains("WORDFEUD", BoardRows(host.Screen())[7]);
    }
}
