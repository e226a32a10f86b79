/*
 * Builds a popup asking the user to review the app, with every text and the store link supplied by
 * the caller. Accepting records that the app was reviewed, opens the link and closes; declining
 * halves the saved solved-board count and closes. Tapping outside dismisses it without touching
 * any setting.
 */
using CommunityToolkit.Maui.Views;
using Models.Interfaces;
using Models.Models;

namespace MauiServices.Popups
{
    public class ReviewPopup : Popup
    {
        public ReviewPopup(ISettingsService settingsService, string enjoying, string wedLove, string leaveAReview, string playStoreUrl, string maybeLater)
        {
            Label enjoyingTextLabel = new Label { Text = enjoying, FontSize = 20 };
            enjoyingTextLabel.HorizontalOptions = LayoutOptions.Center;

            Label wedLoveYourInputTextLabel = new Label { Text = wedLove };
            wedLoveYourInputTextLabel.HorizontalOptions = LayoutOptions.Center;
            wedLoveYourInputTextLabel.HorizontalTextAlignment = TextAlignment.Center;
            wedLoveYourInputTextLabel.Margin = new Thickness(10);

            Button reviewButton = new Button { Text = leaveAReview, BackgroundColor = Colors.Green, TextColor = Colors.White };
            reviewButton.HorizontalOptions = LayoutOptions.Center;
            reviewButton.Clicked += async (s, e) =>
            {
                // The flag is saved before the link opens, so it stays set even if OpenAsync
                // throws and the popup is not closed.
                await settingsService.Save(SettingsKeys.HasReviewedApp, true);
                await Launcher.OpenAsync(playStoreUrl);
                Close();
            };

            Button noButton = new Button { Text = maybeLater, BackgroundColor = Colors.Gray, TextColor = Colors.White };
            noButton.HorizontalOptions = LayoutOptions.Center;
            noButton.Clicked += async (s, e) =>
            {
                // The await applies before the division, and integer division rounds down: 7
                // solved boards become 3, and 1 becomes 0.
                int totalBoards = await settingsService.GetTotalSolvedBoards() / 2;
                await settingsService.Save(SettingsKeys.TotalSolvedBoards, totalBoards);
                Close();
            };

            // Wrapping the stack in a scroll view lets long texts scroll instead of overflowing
            // the popup.
            var scrollView = new ScrollView();
            VerticalStackLayout layout = new VerticalStackLayout 
            {
                Padding = new Thickness(10),
                Spacing = 15,
                Children = { enjoyingTextLabel, wedLoveYourInputTextLabel, reviewButton, noButton }
            };

            scrollView.Content = layout;
            Content = scrollView;

            CanBeDismissedByTappingOutsideOfPopup = true;
        }
    }
}
