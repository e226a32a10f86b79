/*
 * Backs the purchase screen. It asks the billing service which pro products are owned, reads the
 * key count from settings and fetches store prices. From these it derives the headline,
 * description, remaining-keys text and whether the purchase options are visible.
 * GetDataAndUpdateUIAsync runs the steps in that order because UpdateUI reads HasProLifetime,
 * HasProMonthSubscription and Keys, which the earlier steps set. The Buy methods call the billing
 * service and record a successful purchase in settings, but none of them calls UpdateUI.
 */
using System.Resources;
using CommunityToolkit.Mvvm.ComponentModel;
using Models.Interfaces;
using Models.Models;

namespace MauiServices.ViewModels;

public partial class PurchaseViewModel : BaseViewModel
{
    private readonly IBillingService billingService;
    private readonly IAppResources appResources;
    private readonly IAppConfig appConfig;
    private readonly ISettingsService settingsService;
    private readonly ResourceManager resourceManager;

    /// <summary>
    /// The toolkit generates a public property for each marked field, dropping a leading underscore
    /// and capitalising the name, so _hasProLifetime becomes HasProLifetime. Assign the properties
    /// rather than the fields so that change notifications fire.
    /// </summary>
    [ObservableProperty]
    string lifetimeProPrice;
    [ObservableProperty]
    private bool _hasProLifetime;
    [ObservableProperty]
    private string _proLifetimeDescription;
    [ObservableProperty]
    private bool _hasProMonthSubscription;
    [ObservableProperty]
    private string _proMonthSubDescription;
    [ObservableProperty]
    string monthlyProPrice;
    [ObservableProperty]
    int keys;
    [ObservableProperty]
    string keys20Price;
    [ObservableProperty]
    private string _headlineText;
    [ObservableProperty]
    private string _descriptionText;
    [ObservableProperty]
    private string _remainingKeysText;
    [ObservableProperty]
    private bool _isBuyStuffVisible;

    public PurchaseViewModel(
        IBillingService billingService,
        ISettingsService settingsService,
        IAppResources appResources,
        IAppConfig appConfig,
        ResourceManager resourceManager)
    {
        this.billingService = billingService;
        this.appResources = appResources;
        this.appConfig = appConfig;
        this.resourceManager = resourceManager;
        this.settingsService = settingsService;
        // Placeholder values, shown until GetPrices and UpdateUI replace them.
        IsBuyStuffVisible = false;
        Keys20Price = "Loading...";
        LifetimeProPrice = "Loading...";
        MonthlyProPrice = "Loading...";
        HeadlineText = "";
        DescriptionText = "";
        RemainingKeysText = "";
    }

    public async Task GetDataAndUpdateUIAsync()
    {
        try
        {
            // Any exception in these three steps is swallowed. The screen then keeps whatever
            // values were set before the failure.
            await UpdatePurchasesAndKeys();
            await GetPrices();
            await UpdateUI();
        }
        catch (Exception)
        {

        }
    }
    public async Task UpdatePurchasesAndKeys()
    {
        try
        {
            // Lifetime ownership takes precedence. When it is owned, the subscription is not
            // queried and is reported as absent.
            if (await billingService.CheckProductPurchaseAsync(ProductId.pro) == true)
            {
                HasProLifetime = true;
                HasProMonthSubscription = false;
            }
            else
            {
                bool hasSubscription = await billingService.CheckProductPurchaseAsync(ProductId.prosub) == true;
                HasProLifetime = false;
                HasProMonthSubscription = hasSubscription;
            }
        }
        catch (Exception)
        {

        }
        // This call sits outside the try, so keys are still read when the billing checks throw. A
        // failure in the settings read propagates to the caller.
        await UpdateKeysFromSettingsAsync();
    }

    public async Task UpdateKeysFromSettingsAsync()
    {
        // -1 means nothing is stored; otherwise the stored value is one more than the displayed
        // count. A stored 21 gives Keys 20, a stored 1 gives 0, and a missing value gives 0.
        int existingKeys = await settingsService.Get(SettingsKeys.Keys, -1);
        if (existingKeys == -1)
            Keys = 0;
        else
            Keys = existingKeys - 1;
    }

    public async Task GetPrices()
    {
        try
        {
            var lifetime = await billingService.GetMyInAppBillingProduct(ProductId.pro);
            // Fixed fallback prices are used when the store returns no product.
            LifetimeProPrice = lifetime?.LocalizedPrice
                                  ?? "14,99 EUR";
            var sub = await billingService.GetMyInAppBillingProduct(ProductId.prosub);
            MonthlyProPrice = sub?.LocalizedPrice
                                  ?? "3.00 EUR";
        }
        catch (Exception)
        {

        }
    }

    public async Task UpdateUI()
    {
        if (HasProLifetime || HasProMonthSubscription)
        {
            HeadlineText = appResources.FullAccessUnlocked;
            DescriptionText = HasProLifetime ? appResources.YouHaveProLifetime : appResources.YouHaveProMonthlySub;
            RemainingKeysText = "";
            IsBuyStuffVisible = false;
        }
        else
        {
            // With no pro product but keys left, the headline says full access is unlocked and the
            // remaining count is spelled out. For example, Keys 3 puts 3 between KeysRemaining1
            // and KeysRemaining2, and the purchase options stay visible.
            if (Keys > 0)
            {
                HeadlineText = appResources.FullAccessUnlocked;
                RemainingKeysText = $"{appResources.KeysRemaining1} {Keys} {appResources.KeysRemaining2} {appResources.ToTryOutPro}";
                DescriptionText = appResources.ProAdvantages ?? "";
                IsBuyStuffVisible = true;
            }
            else
            {
                HeadlineText = appResources.UnlockFullAccess;
                RemainingKeysText = "";
                DescriptionText = appResources.ProAdvantages ?? "";
                IsBuyStuffVisible = true;
            }
        }
    }

    public async Task BuyProLifetimeAsync()
    {
        bool success = await billingService.PurchaseProductAsync(ProductId.pro);
        if (success == true)
        {
            HasProLifetime = true;
            // The flag is stored in settings as well as on the view model. The headline and
            // description change only once UpdateUI runs.
            await settingsService.Save(SettingsKeys.ProLifeTimeBought, true);
        }
    }

    public async Task BuyProSubscriptionAsync()
    {
        bool success = await billingService.PurchaseProductAsync(ProductId.prosub);
        if (success == true)
        {
            HasProMonthSubscription = true;
            await settingsService.Save(SettingsKeys.ProMontSubBought, true);
        }
    }

    public async Task Buy20KeysAsync()
    {
        bool success = await billingService.PurchaseProductAsync(ProductId.keys20);
        if (success == true)
        {
            // The stored count is read back minus one, so 20 + 1 is written here. Keys itself is
            // not changed, so the displayed count stays the same until UpdateKeysFromSettingsAsync
            // runs again.
            int keysToAdd = 20 + 1;
            await settingsService.AddKeys(keysToAdd);
        }
    }
}
