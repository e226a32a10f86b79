/*
 * Application root that wraps a new AppShell in the app's window and, on resume, broadcasts an
 * AppResumedMessage through the default weak-reference messenger.
 */
namespace MauiWFS8;

using CommunityToolkit.Mvvm.Messaging;
using MauiServices.Messages;
using MauiWFS8.Views;

public partial class App : Microsoft.Maui.Controls.Application
{
    public App()
    {
        InitializeComponent();
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnSleep()
    {
        base.OnSleep();
    }

    protected override void OnResume()
    {
        base.OnResume();

        // Recipients registered on the default messenger receive this after the base resume runs,
        // and weak registration does not keep them alive.
        WeakReferenceMessenger.Default.Send(new AppResumedMessage());
    }

    protected override Microsoft.Maui.Controls.Window CreateWindow(Microsoft.Maui.IActivationState? activationState)
    {
        return new Microsoft.Maui.Controls.Window(new AppShell());
    }
}
