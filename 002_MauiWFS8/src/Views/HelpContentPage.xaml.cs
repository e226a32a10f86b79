#nullable enable

using System;
using MauiServices.ViewModels;
using Microsoft.Maui.Controls;

namespace MauiWFS8.Views;

public partial class HelpContentPage : ContentPage
{
    private HelpViewModel _helpViewModel;

    public HelpContentPage(HelpViewModel helpViewModel)
    {
        InitializeComponent();
        
        _helpViewModel = helpViewModel;
        // The XAML's HelpScreenshot binding resolves against this view model.
        BindingContext = _helpViewModel;
    }

    /// <summary>
    /// async void so it can be a Clicked handler; any exception escaping it would crash the app, so
    /// the catch shows sending failures in an alert.
    /// </summary>
    private async void OnSendSupportEmailClicked(object sender, EventArgs e)
    {
        try
        {
            await _helpViewModel.SendSupportEmailAsync();
        }
        catch (Exception ex)
        {
            await DisplayAlert(MauiWFS8.Resources.Localization.AppResources.Oops, ex.Message, "OK");
        }
    }
}
