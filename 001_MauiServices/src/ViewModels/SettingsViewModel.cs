/*
 * Settings view model that loads stored preferences into bindable properties and writes each
 * change back through the settings service. The constructor builds the option lists from the app
 * config: board sizes per solver app, and supported dictionaries paired with localized names.
 * GetSettingsAsync then reads the stored values and assigns them through the property setters.
 * Each setter's change handler saves the value, and for the dictionary and delete-pic settings it
 * also broadcasts a message through the weak reference messenger. The class also reads and clears
 * the stored key count, and refreshes the stored purchase flags from the billing service.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MauiServices.Messages;
using Models.Interfaces;
using Models.Models;

namespace MauiServices.ViewModels;

public partial class SettingsViewModel : BaseViewModel
{
    private readonly ISettingsService settingsService;
    private readonly IBillingService billingService;
    private readonly IAppResources appResources;
    private readonly IAppConfig appConfig;
    private readonly IPermissionsService permissionsService;
    private readonly System.Resources.ResourceManager resourceManager;
    private readonly IDictionaryService dictionaryService;

    /// <summary>
    /// Chosen per solver app in the constructor; during load it is the fallback when no dictionary
    /// has been stored.
    /// </summary>
    private WfDictionary defaultDictionary;

    [ObservableProperty]
    private List<KeyValuePair<int, string>> rowsAndColumnsOptions;
    /// <summary>
    /// Has a hand-written property rather than a generated one, so that a change can trigger a
    /// save.
    /// </summary>
    private KeyValuePair<int, string> selectedRowsAndColumns;

    [ObservableProperty]
    private string version;

    [ObservableProperty]
    private int keys;

    [ObservableProperty]
    private List<string> availableDictionaries = Enum.GetNames(typeof(WfDictionary)).ToList();

    [ObservableProperty]
    private List<KeyValuePair<string, string>> supportedDictionaries;
    /// <summary>
    /// Key is the dictionary enum name; Value is the localized label shown to the user.
    /// </summary>
    private KeyValuePair<string, string> selectedDictionary;
    private bool useBlanks;
    private bool deletePic;

    public SettingsViewModel(ISettingsService settingsService,
                             IBillingService billingService,
                             IAppResources appResources,
                             IAppConfig appConfig,
                             System.Resources.ResourceManager resourceManager,
                             IPermissionsService permissionsService,
                             IDictionaryService dictionaryService)
    {
        this.settingsService = settingsService;
        this.billingService = billingService;
        this.appResources = appResources;
        this.appConfig = appConfig;
        this.resourceManager = resourceManager;
        this.permissionsService = permissionsService;
        this.dictionaryService = dictionaryService;

        defaultDictionary = dictionaryService.GetDefaultDictionary(appConfig.SolverApp);

        // Must run before any load, because GetSettingsAsync looks up the stored size in
        // RowsAndColumnsOptions.
        SetRowsAndColumnsOptions(appConfig.SolverApp);

        // Runs the same load as InitializeAsync.
        GetSettingCommand = new Command(async () => await GetSettingsAsync());

        Version = appConfig.Version.ToString();
        // Keys are enum names, the same form stored under Dictionary, so the lookup during
        // load matches them by string.
        SupportedDictionaries = appConfig.SupportedDictionaryKeys
                                .Select(e => new KeyValuePair<string, string>(e.ToString(), GetLocalizedDictionaryName(e)))
                                .ToList();
    }

    public KeyValuePair<int, string> SelectedRowsAndColumns
    {
        get => selectedRowsAndColumns;
        set
        {
            // SetProperty returns true only when the value differs, so assigning the same option
            // again does not save.
            if (SetProperty(ref selectedRowsAndColumns, value))
                OnSelectedRowsAndColumnsChanged();
        }
    }

    private void OnSelectedRowsAndColumnsChanged()
    {
        // The task is not awaited, so the setter returns without waiting for the write to finish.
        SaveRowsAndColumnsSettingAsync();
    }

    private async Task SaveRowsAndColumnsSettingAsync()
    {
        await settingsService.Save(SettingsKeys.RowsAndColumns, SelectedRowsAndColumns.Key);
    }

    private void SetRowsAndColumnsOptions(SolverApp solverApp)
    {
        List<KeyValuePair<int, string>> x15Selection = [
            new(15, $"{15} x {15}")
        ];

        // 15 x 15 is offered for every app and is also the fallback size during load; Words With
        // Friends also offers 11 x 11.
        RowsAndColumnsOptions = solverApp switch
        {
            SolverApp.WordsWithFriends => [
                new(11,  $"{11} x {11}"),
                new(15, $"{15} x {15}")
            ],
            _ => x15Selection,
        };        
    }

    private string GetLocalizedDictionaryName(WfDictionary dictionary)
    {
        // The resource key is "Dictionary" followed by the enum name; a missing resource gives an
        // empty label.
        return resourceManager.GetString($"Dictionary{dictionary}") ?? String.Empty;
    }

    public KeyValuePair<string, string> SelectedDictionary
    {
        get => selectedDictionary;
        set
        {
            if (SetProperty(ref selectedDictionary, value))
                OnSelectedDictionaryChanged();
        }
    }

    public bool UseBlanks
    {
        get => useBlanks;
        set
        {
            if (SetProperty(ref useBlanks, value))
                OnSelectedUseBlanksChanged();
        }
    }

    public bool DeletePic
    {
        get => deletePic;
        set
        {
            if (SetProperty(ref deletePic, value))
                OnSelectedDeletePicChanged(deletePic);
        }
    }

    public async Task InitializeAsync()
    {
        await GetSettingsAsync();
    }

    public Command GetSettingCommand { get; set; }    

    private void OnSelectedDictionaryChanged()
    {
        // Saves the enum-name key, not the localized label.
        SaveDictionarySettingAsync(selectedDictionary.Key);
    }

    private void OnSelectedUseBlanksChanged()
    {
        SaveUseBlanksSettingAsync();
    }

    public async void OnSelectedDeletePicChanged(bool deletePic)
    {
        await SaveDeletePicSettingAsync();
    }

    public async Task<int> GetKeys()
    {
        // Returns -1 when no key count is stored.
        return await settingsService.Get<int>(SettingsKeys.Keys, -1);
    }

    public async Task AddKeys(int keys)
    {
        await settingsService.AddKeys(keys);
    }

    public async Task RemoveAllKeys()
    {
        // Deleting the setting makes GetKeys fall back to -1.
        await settingsService.RemoveSetting(SettingsKeys.Keys);
    }

    [RelayCommand]
    async Task GetSettingsAsync()
    {
        // A call made while a load is already running returns at once.
        if (IsBusy)
            return;


        try
        {
            IsBusy = true;

            // Assigning through the properties fires their setters, so every loaded value that
            // differs from the current one is saved again. For DeletePic, a message is also sent.
            // The defaults are true for blanks and false for delete pic.
            UseBlanks = await settingsService.Get<bool>(SettingsKeys.UseBlanks, true);
            DeletePic = await settingsService.Get<bool>(SettingsKeys.DeletePic, false);

            var storedRowsAndColumnsValue = await settingsService.Get<int>(SettingsKeys.RowsAndColumns, 15);
            
            // If the stored size is not offered, FirstOrDefault gives the default pair with key 0,
            // and the setter then saves 0. For example, a stored 11 in an app that offers only 15
            // x 15 takes this path.
            SelectedRowsAndColumns = RowsAndColumnsOptions.FirstOrDefault(option => option.Key == storedRowsAndColumnsValue);
            
            var storedDictionaryKey = await settingsService.Get<string>(SettingsKeys.Dictionary, defaultDictionary.ToString());

            // Only a string that parses as a WfDictionary changes the selection; otherwise the
            // current selection stays. Enum.TryParse also accepts numeric strings, which match no
            // key and fall through to the first supported dictionary.
            if (Enum.TryParse(storedDictionaryKey, out WfDictionary _))
            {                
                var selectedSetting = SupportedDictionaries.FirstOrDefault(d => d.Key == storedDictionaryKey);
                // A default pair means no supported dictionary matched. First throws on an empty
                // list, and the catch below reports that as an alert.
                if (!selectedSetting.Equals(default(KeyValuePair<string, string>)))
                    SelectedDictionary = selectedSetting;
                else
                    SelectedDictionary = SupportedDictionaries.First();
            }           
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Error!", $"Unable to Load Data: {ex.Message}", "OK");
        }
        finally
        {
            // Reset even after a failure, so later loads are not blocked by the guard.
            IsBusy = false;
        }
    }

    [RelayCommand]
    async Task SaveDictionarySettingAsync(string dictionaryKey)
    {
        await settingsService.Save(SettingsKeys.Dictionary, dictionaryKey);
        // Subscribers receive the enum-name key of the newly saved dictionary.
        WeakReferenceMessenger.Default.Send(new DictionaryChangedMessage(dictionaryKey));
    }

    [RelayCommand]
    async Task SaveUseBlanksSettingAsync()
    {
        await settingsService.Save(SettingsKeys.UseBlanks, UseBlanks);
    }

    [RelayCommand]
    async Task SaveDeletePicSettingAsync()
    {
        await settingsService.Save(SettingsKeys.DeletePic, DeletePic);
        // Subscribers receive the new DeletePic value after it has been saved.
        WeakReferenceMessenger.Default.Send(new DeletePicChangedMessage(DeletePic));
    }

    public async Task<bool> RestoreProPurchase()
    {
        // Each flag is written only when the check returns true or false, so any other result
        // leaves the stored flag as it was.
        var proIsBought = await billingService.CheckProductPurchaseAsync(ProductId.pro);
        if (proIsBought == true)
            await settingsService.Save(SettingsKeys.ProLifeTimeBought, true);
        if (proIsBought == false)
            await settingsService.Save(SettingsKeys.ProLifeTimeBought, false);

        var proSubMonthIsBought = await billingService.CheckProductPurchaseAsync(ProductId.prosub);
        if (proSubMonthIsBought == true)
            await settingsService.Save(SettingsKeys.ProMontSubBought, true);
        if (proSubMonthIsBought == false)
            await settingsService.Save(SettingsKeys.ProMontSubBought, false);

        // True if either the lifetime product or the subscription is owned.
        return (proIsBought == true || proSubMonthIsBought == true);
    }
}
