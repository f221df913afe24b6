using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;

#if WINDOWS
using RenriLia.Kiosk.Windows.Views;
#endif

namespace SelvoLio.Views;

/// <summary>
/// Kiosk détail adjectif overlay view
/// </summary>
public partial class KioskDetailAdjectiveOverlayView : ContentView
{
    private void InitializeComponent()
    {
        var rootGrid = new Grid();
        rootGrid.SetAppTheme(VisualElement.BackgroundColorProperty, FindResource("OpacityLight"), FindResource("OpacityDark"));
        rootGrid.GestureRecognizers.Add(new TapGestureRecognizer());

        var cardBorder = new Border
        {
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Center
        };
        cardBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.ProductAdjective.Border.BackColor", converter: (IValueConverter)FindResource("StringToColorConverter")) { FallbackValue = FindResource("White") });
        cardBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("KioskAppearanceConfig.ProductAdjective.Border.HeightOrDefault"));
        cardBorder.SetBinding(Border.StrokeProperty, new Binding("KioskAppearanceConfig.ProductAdjective.Border.BorderColor", converter: (IValueConverter)FindResource("StringToColorConverter")));
        cardBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("KioskAppearanceConfig.ProductAdjective.Border.BorderWidthOrDefault"));
        cardBorder.SetBinding(View.VerticalOptionsProperty, new Binding("KioskContext.OverlayVerticalOrientation", converter: (IValueConverter)FindResource("EVerticalAlignmentToLayoutOptionsConverter")));
        cardBorder.SetBinding(VisualElement.WidthRequestProperty, new Binding("KioskAppearanceConfig.ProductAdjective.Border.WidthOrDefault"));

        var cardShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle();
        cardShape.SetBinding(Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, new Binding("KioskAppearanceConfig.ProductAdjective.Border.CornerRadius", converter: (IValueConverter)FindResource("StringToCornerRadiusConverter")));
        cardBorder.StrokeShape = cardShape;

        var contentGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto))
        };

        // Header: product name and close button
        var headerGrid = new Grid { Padding = new Thickness(20, 10) };
        Grid.SetRow(headerGrid, 0);

        var productNameText = new UITextView { HorizontalOptions = LayoutOptions.Center };
        productNameText.SetBinding(UITextView.TextProperty, new Binding("ProductName"));
        productNameText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductAdjective.TitleProductName"));
        headerGrid.Children.Add(productNameText);

        var closeButton = new ImageButton
        {
            HeightRequest = 60,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Start,
            WidthRequest = 60
        };
        closeButton.SetBinding(ImageButton.CommandProperty, new Binding("CloseCommand"));
        closeButton.SetValue(VisualElement.StyleProperty, FindResource("TransparentImageButton"));

        var closeIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Size = 36
        };
        closeIcon.SetValue(FontImageSource.GlyphProperty, FindResource("IconClose"));
        closeIcon.SetBinding(FontImageSource.ColorProperty, new Binding("KioskAppearanceConfig.General.Palette.OnBackground", converter: (IValueConverter)FindResource("StringToColorConverter")));
        closeButton.Source = closeIcon;
        headerGrid.Children.Add(closeButton);
        contentGrid.Children.Add(headerGrid);

        // Step indicator
        var stepsLayout = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 55
        };
        Grid.SetRow(stepsLayout, 1);
        stepsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("AdjectiveSteps"));
        stepsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("TotalSteps", converter: (IValueConverter)FindResource("IntToPluralBoolConverter")));
        BindableLayout.SetItemTemplate(stepsLayout, CreateAdjectiveStepTemplate());
        contentGrid.Children.Add(stepsLayout);

        // Current category and its items
        var adjectiveGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star))
        };
        Grid.SetRow(adjectiveGrid, 2);

        var categoryText = new UITextView { Margin = new Thickness(0, 12, 0, 8) };
        Grid.SetRow(categoryText, 0);
        categoryText.SetBinding(UITextView.TextProperty, new Binding("SelectedStep.DisplayCategoryName"));
        categoryText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductAdjective.TitleAdjective"));
        adjectiveGrid.Children.Add(categoryText);

        var itemsScrollView = new ScrollView { Margin = new Thickness(16, 0) };
        Grid.SetRow(itemsScrollView, 1);

        var itemsLayout = new VerticalStackLayout { Spacing = 8 };
        itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("CurrentAdjectiveItems"));
        BindableLayout.SetItemTemplate(itemsLayout, CreateAdjectiveItemTemplate());
        itemsScrollView.Content = itemsLayout;
        adjectiveGrid.Children.Add(itemsScrollView);
        contentGrid.Children.Add(adjectiveGrid);

        // Footer buttons
        var footerGrid = new Grid
        {
            Padding = new Thickness(20, 15),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(2, GridUnitType.Star)),
                new ColumnDefinition(GridLength.Star)),
            ColumnSpacing = 15
        };
        Grid.SetRow(footerGrid, 3);

        var cancelButton = new UIVButtonView();
        Grid.SetColumn(cancelButton, 0);
        cancelButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductAdjective.CancelButton"));
        cancelButton.SetBinding(UIVButtonView.CommandProperty, new Binding("CancelCommand"));
        cancelButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFirstStep"));
        cancelButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductAdjective.CancelButton.Text.Text"));
        footerGrid.Children.Add(cancelButton);

        var backButton = new UIVButtonView();
        Grid.SetColumn(backButton, 0);
        backButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductAdjective.BackButton"));
        backButton.SetBinding(UIVButtonView.CommandProperty, new Binding("BackCommand"));
        backButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFirstStep", converter: (IValueConverter)FindResource("InverseBoolConverter")));
        backButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductAdjective.BackButton.Text.Text"));
        footerGrid.Children.Add(backButton);

        var spacer = new BoxView { Color = Colors.Transparent };
        Grid.SetColumn(spacer, 1);
        footerGrid.Children.Add(spacer);

        var nextButton = new UIVButtonView();
        Grid.SetColumn(nextButton, 2);
        nextButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductAdjective.NextButton"));
        nextButton.SetBinding(UIVButtonView.CommandProperty, new Binding("NextCommand"));
        nextButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowManualNextButton"));
        nextButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductAdjective.NextButton.Text.Text"));
        footerGrid.Children.Add(nextButton);

        var confirmButton = new UIVButtonView();
        Grid.SetColumn(confirmButton, 2);
        confirmButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductAdjective.ConfirmButton"));
        confirmButton.SetBinding(UIVButtonView.CommandProperty, new Binding("ValidCommand"));
        confirmButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLastStep"));
        confirmButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductAdjective.ConfirmButton.Text.Text"));
        footerGrid.Children.Add(confirmButton);
        contentGrid.Children.Add(footerGrid);

        cardBorder.Content = contentGrid;
        rootGrid.Children.Add(cardBorder);
        Content = rootGrid;
    }

    private static object FindResource(string key)
    {
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
            return value;
        return null;
    }
}
