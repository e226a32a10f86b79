/*
 * Settings page that binds to the injected settings view model, shows test-only buttons when the
 * config marks a test build, and passes button clicks on to the view model's key and purchase
 * operations. The view model is initialized once from the constructor, and its Keys value is
 * reloaded every time the page appears.
 */
namespace MauiWFS8.Views;

public partial class SettingsContentPage : ContentPage
{
    private MauiServices.ViewModels.SettingsViewModel? _settingsViewModel;
    private Models.Interfaces.IAppConfig? _appConfig;

    public SettingsContentPage(MauiServices.ViewModels.SettingsViewModel settingsViewModel, Models.Interfaces.IAppConfig appConfig    )
    {
        InitializeComponent();                
        _settingsViewModel = settingsViewModel;
        _appConfig = appConfig;
        BindingContext = _settingsViewModel;
        // Only a true TestVersion changes testbuttons here; otherwise this constructor leaves its
        // visibility as it is.
        if (_appConfig.TestVersion)
        {
            testbuttons.IsVisible = true;
        }

        // These three visibility settings apply whatever the config says.
        KeysLabel.IsVisible = false;
        DeletePicSwitch.IsVisible = false;
        RestorePurchaseFrame.IsVisible = true;

        // InitializeViewModel is async void, so the constructor returns without waiting for
        // InitializeAsync to finish.
        InitializeViewModel();
    }

    async void InitializeViewModel()
    {
        await _settingsViewModel.InitializeAsync();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Keys is reloaded on every appearance, not only once, so it is fetched again each time
        // the page is shown.
        GetKeysAsync();
    }

    async void GetKeysAsync()
    {
        _settingsViewModel.Keys = await _settingsViewModel.GetKeys();
    }

    async void OnLockBtnClicked(object sender, EventArgs e)
    {
        try
        {
            await DisplayAlert("Only in Test", $"Locks {_appConfig.FreeVersionLockedSolutions} Solutions", "OK");
            await LockSolutionsAsync();
        }
        catch (Exception ex)
        {
        };
    }

    async Task LockSolutionsAsync()
    {
        DisplayAlert("Only in Test", "No Implementation", "OK");
    }

    async void OnUnLockBtnClicked(object sender, EventArgs e)
    {
        DisplayAlert("Only in Test", "No Implementation", "OK");
    }

    async void OnAdd10KeysBtnClicked(object sender, EventArgs e)
    {
        DisplayAlert("Only in Test", "Adds 10 Keys", "OK");
        await _settingsViewModel.AddKeys(10);
    }

    async void OnRemoveAllKeysBtnClicked(object sender, EventArgs e)
    {
        DisplayAlert("Only in Test", "Removes all Keys", "OK");
        await _settingsViewModel.RemoveAllKeys();
    }

    async void OnRestorePurchaseBtnClicked(object sender, EventArgs e)
    {
        // The alert text depends on the boolean that RestoreProPurchase returns: restored or not
        // restored.
        if (await _settingsViewModel.RestoreProPurchase())
        {
            await DisplayAlert(MauiWFS8.Resources.Localization.AppResources.Info, MauiWFS8.Resources.Localization.AppResources.ProPurchaseRestored, "OK");
        }
        else
        {
            await DisplayAlert(MauiWFS8.Resources.Localization.AppResources.Info, MauiWFS8.Resources.Localization.AppResources.ProPurchaseNotRestored, "OK");
        }
    }
}
