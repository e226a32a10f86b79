/*
 * Binds the page to an injected purchase view model, reloads its data each time the page appears,
 * and forwards each buy button's click to the matching purchase call on the view model.
 */
using MauiServices.ViewModels;

namespace MauiWFS8.Views;

public partial class PurchaseContentPage : ContentPage
{
    private PurchaseViewModel _purchaseViewModel;

    public PurchaseContentPage(PurchaseViewModel purchaseViewModel)
    {
        InitializeComponent();
        _purchaseViewModel = purchaseViewModel;

        BindingContext = _purchaseViewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // The async lambda runs as a fire-and-forget action on the main thread, so OnAppearing
        // does not wait for the data fetch to finish.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            await _purchaseViewModel.GetDataAndUpdateUIAsync();
        });
    }

    private async void OnBuyProLifetimeClicked(object? sender, EventArgs e)
    {
        await _purchaseViewModel.BuyProLifetimeAsync();
    }

    private async void OnBuyProSubscriptionClicked(object? sender, EventArgs e)
    {
        await _purchaseViewModel.BuyProSubscriptionAsync();
    }

    private async void OnBuyKeysClicked(object? sender, EventArgs e)
    {
        await _purchaseViewModel.Buy20KeysAsync();
    }
}
