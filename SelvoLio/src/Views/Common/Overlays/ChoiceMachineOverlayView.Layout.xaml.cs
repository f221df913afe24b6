/*
 * Builds the overlay's resources, styles and card in code, binding a header, message, spinner,
 * empty state and selectable item list to the view model.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views.Common.Overlays;

public partial class ChoiceMachineOverlayView : ContentView
{
    /// <summary>
    /// Resources are added before any later code reads them by key, so adding a new key after its
    /// first read throws. Palette colors bind OneTime, so later palette changes are not shown.
    /// </summary>
    private void InitializeComponent()
    {
        global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey) =>
            AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources[lightKey], Dark = (Color)Resources[darkKey] });

        RelativeBindingSource ViewModelSource() =>
            new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceMachineOverlayViewModel), 1);

        Binding PaletteBinding(string path, IValueConverter converter = null) =>
            new Binding(path, BindingMode.OneTime, converter, source: ViewModelSource());

        Resources.Add("StringToBrushConverter", new StringToBrushConverter());
        Resources.Add("FontSizeLarge", 22d);
        Resources.Add("FontSizeSmall", 12d);
        Resources.Add("InverseBoolConverter", new InverseBoolConverter());
        Resources.Add("FontSizeMedium", 18d);
        Resources.Add("DefaultFontFamily", "OpenSansRegular");
        Resources.Add("FontSizeNormal", 14d);
        Resources.Add("Gray300", Color.FromRgb(172, 172, 172));
        Resources.Add("Gray600", Color.FromRgb(64, 64, 64));
        Resources.Add("Gray900", Color.FromRgb(33, 33, 33));
        Resources.Add("White", Colors.White);
        Resources.Add("Gray200", Color.FromRgb(200, 200, 200));
        Resources.Add("Gray500", Color.FromRgb(110, 110, 110));
        Resources.Add("Black", Colors.Black);
        Resources.Add("Gray100", Color.FromRgb(225, 225, 225));
        Resources.Add("Gray400", Color.FromRgb(145, 145, 145));
        Resources.Add("Gray950", Color.FromRgb(20, 20, 20));
        Resources.Add("Ripple", Color.FromRgba(0, 0, 0, 64));
        Resources.Add("Primary", Color.FromRgb(64, 64, 64));
        Resources.Add("IconClose", "\uE5CD");

        var closeIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = (string)Resources["IconClose"],
            Size = 36
        };
        closeIcon.SetBinding(FontImageSource.ColorProperty, AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Colors.Black, Dark = Colors.White }));
        var headerCloseButtonStyle = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        headerCloseButtonStyle.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = closeIcon });
        Resources.Add("HeaderCloseButtonStyle", headerCloseButtonStyle);

        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeColor("Gray900", "White") });
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        var labelDisabled = new VisualState { Name = "Disabled" };
        labelDisabled.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = ThemeColor("Gray300", "Gray600") });
        var labelStates = new VisualStateGroup { Name = "CommonStates" };
        labelStates.States.Add(new VisualState { Name = "Normal" });
        labelStates.States.Add(labelDisabled);
        labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList { labelStates } });
        Resources.Add(labelStyle);

        var gridStyle = new Style(typeof(Grid));
        gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
        gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        Resources.Add(gridStyle);

        var borderStyle = new Style(typeof(Border));
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = ThemeColor("Gray200", "Gray500") });
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() });
        borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
        Resources.Add(borderStyle);

        var buttonStyle = new Style(typeof(Button));
        buttonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Black", "White") });
        buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
        buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
        buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10) });
        buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        var buttonDisabled = new VisualState { Name = "Disabled" };
        buttonDisabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
        buttonDisabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
        var buttonPressed = new VisualState { Name = "Pressed" };
        buttonPressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
        buttonPressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
        var buttonStates = new VisualStateGroup { Name = "CommonStates" };
        buttonStates.States.Add(new VisualState { Name = "Normal" });
        buttonStates.States.Add(buttonDisabled);
        buttonStates.States.Add(buttonPressed);
        buttonStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = new VisualStateGroupList { buttonStates } });
        Resources.Add(buttonStyle);

        var activityIndicatorStyle = new Style(typeof(ActivityIndicator));
        activityIndicatorStyle.Setters.Add(new Setter { Property = ActivityIndicator.ColorProperty, Value = ThemeColor("Primary", "White") });
        Resources.Add(activityIndicatorStyle);

        Resources.Add("MachineTemplate", new DataTemplate(() =>
        {
            var itemBorder = new Border
            {
                Padding = new Thickness(0),
                Margin = new Thickness(8),
                StrokeThickness = 1.5,
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(12) }
            };
            itemBorder.SetBinding(VisualElement.BackgroundColorProperty, PaletteBinding("ColorPalette.Surface"));
            itemBorder.SetBinding(Border.StrokeProperty, PaletteBinding("ColorPalette.Outline", (IValueConverter)Resources["StringToBrushConverter"]));

            var normalState = new VisualState { Name = "Normal" };
            normalState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1d });
            normalState.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
            var selectedState = new VisualState { Name = "Selected" };
            selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = PaletteBinding("ColorPalette.SurfaceVariant") });
            selectedState.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = PaletteBinding("ColorPalette.Primary") });
            selectedState.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 3d });
            selectedState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1.03 });
            var itemStates = new VisualStateGroup { Name = "CommonStates" };
            itemStates.States.Add(normalState);
            itemStates.States.Add(selectedState);
            VisualStateManager.GetVisualStateGroups(itemBorder).Add(itemStates);

            var itemGrid = new Grid
            {
                Padding = new Thickness(16, 14),
                RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
                RowSpacing = 4
            };
            itemGrid.Behaviors.Add(new PressTouchBehavior());

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectedCommand", source: ViewModelSource()));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            itemGrid.GestureRecognizers.Add(tap);

            var nameLabel = new Label
            {
                FontSize = (double)Resources["FontSizeLarge"],
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            nameLabel.SetBinding(Label.TextColorProperty, PaletteBinding("ColorPalette.OnSurface"));
            itemGrid.Children.Add(nameLabel);

            var descriptionLabel = new Label
            {
                FontSize = (double)Resources["FontSizeSmall"],
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0.7
            };
            Grid.SetRow(descriptionLabel, 1);
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            descriptionLabel.SetBinding(Label.TextColorProperty, PaletteBinding("ColorPalette.Success"));
            itemGrid.Children.Add(descriptionLabel);

            itemBorder.Content = itemGrid;
            return itemBorder;
        }));

        var card = new Border
        {
            StrokeThickness = 0,
            WidthRequest = new OnIdiom<double> { Default = 420, Phone = 340 },
            HeightRequest = new OnIdiom<double> { Default = 520, Phone = 440 },
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(16) }
        };
        card.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background", BindingMode.OneTime));

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(56)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };

        var header = new Grid
        {
            Padding = new Thickness(12, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60))
            }
        };
        Grid.SetRow(header, 0);
        header.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));

        var titleLabel = new Label
        {
            FontSize = 18,
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(titleLabel, 1);
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.OneTime));
        titleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
        header.Children.Add(titleLabel);

        var closeButton = new Button
        {
            BackgroundColor = Colors.Transparent,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(closeButton, 2);
        closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
        closeButton.Style = (Style)Resources["HeaderCloseButtonStyle"];
        header.Children.Add(closeButton);
        rootGrid.Children.Add(header);

        var messageLabel = new Label
        {
            FontSize = 15,
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(16, 12, 16, 8)
        };
        Grid.SetRow(messageLabel, 1);
        messageLabel.SetBinding(Label.TextProperty, new Binding("Message", BindingMode.OneTime));
        messageLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
        messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasMessage", BindingMode.OneTime));
        rootGrid.Children.Add(messageLabel);

        var body = new Grid { Margin = new Thickness(12, 8) };
        Grid.SetRow(body, 2);

        var loadingIndicator = new ActivityIndicator
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            Scale = 1.2
        };
        loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsRefreshing"));
        loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRefreshing"));
        loadingIndicator.SetBinding(ActivityIndicator.ColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
        body.Children.Add(loadingIndicator);

        var emptyState = new VerticalStackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            Padding = new Thickness(16, 0),
            Spacing = 12
        };
        emptyState.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItems", converter: (IValueConverter)Resources["InverseBoolConverter"]));

        var emptyIcon = new Label
        {
            FontFamily = "MaterialIcons",
            Text = "\uE8B2",
            FontSize = 44,
            HorizontalOptions = LayoutOptions.Center
        };
        emptyIcon.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.Outline", BindingMode.OneTime));
        emptyState.Children.Add(emptyIcon);

        var emptyTitle = new Label
        {
            FontSize = (double)Resources["FontSizeMedium"],
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center
        };
        emptyTitle.SetBinding(Label.TextProperty, new Binding("EmptyStateTitle"));
        emptyTitle.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface", BindingMode.OneTime));
        emptyState.Children.Add(emptyTitle);

        var emptySubtitle = new Label
        {
            FontSize = (double)Resources["FontSizeSmall"],
            HorizontalTextAlignment = TextAlignment.Center
        };
        emptySubtitle.SetBinding(Label.TextProperty, new Binding("EmptyStateSubtitle"));
        emptySubtitle.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnBackground", BindingMode.OneTime));
        emptyState.Children.Add(emptySubtitle);

        var refreshButton = new Button
        {
            Text = "Rafraîchir",
            CornerRadius = 8,
            FontSize = (double)Resources["FontSizeMedium"],
            HeightRequest = 56,
            Margin = new Thickness(0, 8, 0, 0)
        };
        refreshButton.SetBinding(Button.CommandProperty, new Binding("RefreshCommand"));
        refreshButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Primary", BindingMode.OneTime));
        refreshButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnPrimary", BindingMode.OneTime));
        emptyState.Children.Add(refreshButton);
        body.Children.Add(emptyState);

        var machineList = new CollectionView
        {
            SelectionMode = SelectionMode.Single,
            VerticalScrollBarVisibility = ScrollBarVisibility.Default,
            ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 8 },
            ItemTemplate = (DataTemplate)Resources["MachineTemplate"]
        };
        machineList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ChoiceItems"));
        machineList.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("Value"));
        machineList.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasItems"));
        body.Children.Add(machineList);
        rootGrid.Children.Add(body);

        card.Content = rootGrid;
        Content = card;
    }
}
