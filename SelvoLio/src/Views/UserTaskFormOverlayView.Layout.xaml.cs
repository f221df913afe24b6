/*
 * Builds the overlay in code as a themed, centered card with task details and a signature pad that
 * shows only when IsFinish is true.
 */
using Microsoft.Maui.Controls.Shapes;
using SelvoLio.Converters;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class UserTaskFormOverlayView : ContentView
{
    CommunityToolkit.Maui.Views.DrawingView DrawingView; ContentView RootView;

    private void InitializeComponent()
    {
        var card = new Border
        {
            Padding = 0,
            StrokeThickness = 2,
            StrokeShape = new RoundRectangle { CornerRadius = 12 },
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            WidthRequest = 600
        };
        card.SetBinding(VisualElement.BackgroundColorProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.Surface, BindingMode.OneWay);
        card.SetBinding(Border.StrokeProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.Primary, BindingMode.OneWay);

        var layout = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };
        layout.SetBinding(VisualElement.BackgroundColorProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.Surface, BindingMode.OneWay);

        var header = new Grid
        {
            Padding = new Thickness(16, 12),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        header.SetBinding(VisualElement.BackgroundColorProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.Primary, BindingMode.OneWay);

        var titleLabel = new Label
        {
            FontSize = 20,
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.Center
        };
        titleLabel.SetBinding(Label.TextProperty, static (UserTaskFormOverlayViewModel vm) => vm.Title);
        titleLabel.SetBinding(Label.TextColorProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.OnPrimary, BindingMode.OneWay);

        var titleTap = new TapGestureRecognizer();
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(UserTaskFormOverlayViewModel.DisplayViewModelNameCommand));
        titleLabel.GestureRecognizers.Add(titleTap);

        var closeButton = new Button
        {
            Text = "✕",
            FontSize = 20,
            BackgroundColor = Colors.Transparent,
            VerticalOptions = LayoutOptions.Center
        };
        closeButton.SetBinding(Button.CommandProperty, nameof(UserTaskFormOverlayViewModel.CancelCommand));
        closeButton.SetBinding(Button.TextColorProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.OnPrimary, BindingMode.OneWay);

        header.Add(titleLabel, 0, 0);
        header.Add(closeButton, 1, 0);

        var userCaption = new Label { Text = "User", FontAttributes = FontAttributes.Bold };
        userCaption.SetBinding(Label.TextColorProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);

        var userLabel = new Label();
        userLabel.SetBinding(Label.TextProperty, new Binding("UserTask.AffectedUserLogin"));
        userLabel.SetBinding(Label.TextColorProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);

        var arrivalCaption = new Label { Text = "Arrival", FontAttributes = FontAttributes.Bold };
        arrivalCaption.SetBinding(Label.TextColorProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);

        var arrivalLabel = new Label();
        arrivalLabel.SetBinding(Label.TextProperty, static (UserTaskFormOverlayViewModel vm) => vm.ArrivedDate, stringFormat: "{0:g}");
        arrivalLabel.SetBinding(Label.TextColorProperty, static (UserTaskFormOverlayViewModel vm) => vm.ColorPalette?.OnSurface, BindingMode.OneWay);

        DrawingView = new CommunityToolkit.Maui.Views.DrawingView
        {
            HeightRequest = 200,
            LineColor = Colors.Black,
            LineWidth = 3,
            IsMultiLineModeEnabled = true,
            BackgroundColor = Colors.White
        };

        var signatureSection = new VerticalStackLayout
        {
            Spacing = 8,
            Children = { DrawingView }
        };
        signatureSection.SetBinding(VisualElement.IsVisibleProperty, static (UserTaskFormOverlayViewModel vm) => vm.IsFinish);

        var body = new VerticalStackLayout
        {
            Padding = new Thickness(16),
            Spacing = 8,
            Children =
            {
                userCaption,
                userLabel,
                arrivalCaption,
                arrivalLabel,
                signatureSection
            }
        };

        layout.Add(header, 0, 0);
        layout.Add(body, 0, 1);

        card.Content = layout;

        RootView = new ContentView { Content = card };
        Content = RootView;
    }
}
