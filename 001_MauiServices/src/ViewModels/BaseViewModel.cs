using CommunityToolkit.Mvvm.ComponentModel;

namespace MauiServices.ViewModels;

/// <summary>
/// Busy state and title shared by the view models; IsNotBusy follows IsBusy.
/// </summary>
public partial class BaseViewModel : ObservableObject
{
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNotBusy))]
    bool isBusy;

    [ObservableProperty]
    string title;

    public bool IsNotBusy => !IsBusy;
}
