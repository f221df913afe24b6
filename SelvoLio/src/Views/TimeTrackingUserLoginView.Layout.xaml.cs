/*
 * Builds this page's whole visual tree in code rather than from markup, binding each control by
 * property name to a TimeTrackingUserLoginViewModel. None of the bindings sets a Source, so they
 * all resolve against the BindingContext that the controls inherit from the page, and they stay
 * empty until that context is set. The page stacks a header (clock, store name, battery and Wi-Fi
 * status) above navigation, a "Select user" action in several placements, and a version footer.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

[XamlFilePath("Views\\TimeTracking\\TimeTrackingUserLoginView.xaml")]
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TimeTrackingUserLoginView : ContentPage
{
    /// <summary>
    /// Replaces Content with a freshly built tree, so calling this again throws away the previous
    /// controls and their bindings.
    /// </summary>
    private void InitializeComponent() => Content = BuildLayout();


    private View BuildLayout()
    {
        var timeLabel = new Label { FontSize = 32, FontAttributes = FontAttributes.Bold };
        // HH:mm uses a 24-hour clock, so a value at 2:05 PM shows 14:05. The label refreshes only
        // when the view model raises a change notification for CurrentDateTime.
        timeLabel.SetBinding(Label.TextProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.CurrentDateTime), stringFormat: "{0:HH:mm}"));

        var dateLabel = new Label { FontSize = 16 };
        // Full weekday name, day without a leading zero, full month name and four-digit year. The
        // names follow the current culture.
        dateLabel.SetBinding(Label.TextProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.CurrentDateTime), stringFormat: "{0:dddd d MMMM yyyy}"));

        var storeNameLabel = new Label { FontSize = 18, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        storeNameLabel.SetBinding(Label.TextProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.StoreName)));

        var batteryLabel = new Label { FontSize = 14, VerticalOptions = LayoutOptions.Center };
        // P0 multiplies by 100 and rounds to a whole percent, so a BatteryLevel of 0.87 shows as
        // 87 with the culture's percent sign. The value is therefore expected as a fraction from 0
        // to 1.
        batteryLabel.SetBinding(Label.TextProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.BatteryLevel), stringFormat: "{0:P0}"));

        var wifiConnectedImage = new Image { Source = "wifi.png", HeightRequest = 24, WidthRequest = 24 };
        wifiConnectedImage.SetBinding(IsVisibleProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.IsWifiConnected)));

        var wifiDisconnectedImage = new Image { Source = "wifi_off.png", HeightRequest = 24, WidthRequest = 24 };
        // Both Wi-Fi images bind to the same flag, with one of them inverted, so exactly one icon
        // shows at any time.
        wifiDisconnectedImage.SetBinding(IsVisibleProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.IsWifiConnected), converter: new InvertedBoolConverter()));

        var statusLayout = new HorizontalStackLayout
        {
            Spacing = 8,
            HorizontalOptions = LayoutOptions.End,
            Children = { batteryLabel, wifiConnectedImage, wifiDisconnectedImage }
        };

        // Three equal star columns split the width into thirds: time and date on the left, store
        // name in the middle, status on the right.
        var header = new Grid
        {
            Padding = 10,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            }
        };
        // Grid.Add takes the column before the row.
        header.Add(new VerticalStackLayout { Children = { timeLabel, dateLabel } }, 0, 0);
        header.Add(storeNameLabel, 1, 0);
        header.Add(statusLayout, 2, 0);

        var backButton = new Button { Text = "Back", HorizontalOptions = LayoutOptions.Start };
        backButton.SetBinding(Button.CommandProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.GoBackwardCommand)));
        // The button is hidden whenever IsCarreTimeTracking is true.
        backButton.SetBinding(IsVisibleProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.IsCarreTimeTracking), converter: new InvertedBoolConverter()));

        var viewModelNameLabel = new Label { FontSize = 12, HorizontalOptions = LayoutOptions.Center };
        viewModelNameLabel.SetBinding(IsVisibleProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.IsViewModelNameVisible)));
        viewModelNameLabel.SetBinding(Label.TextProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.ViewModelName)));

        // This button has no visibility binding, so it shows in every orientation, alongside
        // whichever orientation-specific button is visible.
        var selectUserButton = new Button { Text = "Select user", HorizontalOptions = LayoutOptions.Center };
        selectUserButton.SetBinding(Button.CommandProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.SelectUserCommand)));

        var portraitSelectUserButton = new Button { Text = "Select user", HorizontalOptions = LayoutOptions.Fill };
        portraitSelectUserButton.SetBinding(Button.CommandProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.SelectUserCommand)));

        var portraitLayout = new VerticalStackLayout { Spacing = 10, Padding = 20, Children = { portraitSelectUserButton } };
        // IsPortrait and IsLandscape are separate view-model properties, and this layout reads
        // only IsPortrait.
        portraitLayout.SetBinding(IsVisibleProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.IsPortrait)));

        var landscapeStoreNameLabel = new Label { FontSize = 24, VerticalOptions = LayoutOptions.Center };
        landscapeStoreNameLabel.SetBinding(Label.TextProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.StoreName)));

        var landscapeSelectUserButton = new Button { Text = "Select user", VerticalOptions = LayoutOptions.Center };
        landscapeSelectUserButton.SetBinding(Button.CommandProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.SelectUserCommand)));

        var landscapeLayout = new HorizontalStackLayout
        {
            Spacing = 20,
            Padding = 20,
            HorizontalOptions = LayoutOptions.Center,
            Children = { landscapeStoreNameLabel, landscapeSelectUserButton }
        };
        // Visibility comes only from IsLandscape and does not depend on the portrait layout's
        // state.
        landscapeLayout.SetBinding(IsVisibleProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.IsLandscape)));

        var appVersionLabel = new Label { FontSize = 10, HorizontalOptions = LayoutOptions.Center, Margin = 5 };
        // Puts a "v" in front of the raw AppVersion text.
        appVersionLabel.SetBinding(Label.TextProperty, new Binding(nameof(TimeTrackingUserLoginViewModel.AppVersion), stringFormat: "v{0}"));

        // Children render top to bottom in this order. Hidden children take no space, so the
        // visible rows close up.
        return new VerticalStackLayout
        {
            Children =
            {
                header,
                backButton,
                viewModelNameLabel,
                selectUserButton,
                portraitLayout,
                landscapeLayout,
                appVersionLabel
            }
        };
    }
}
