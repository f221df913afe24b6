/*
 * Builds, in code, the card shown for each cash register item in this page's list. The card is a
 * bordered grid: a theme-dependent image on the left, name and server with the licence end date
 * and profile in the middle, and the converted active flag on the right. Each label's font size is
 * looked up in the application resources by device idiom. A single tap sends the bound item to the
 * list view model's edit command.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class CashRegisterListView : ContentPage
{
    /// <summary>
    /// Static, so every page instance shares one template; the factory runs once per realized item,
    /// giving each card its own controls that bind to that item.
    /// </summary>
    private static readonly DataTemplate PosMachineTemplate = new DataTemplate(CreatePosMachineCard);

    private static object GetResource(string key)
    {
        // A missing key yields null rather than throwing, so each caller's cast decides what
        // happens next.
        return Application.Current.Resources.TryGetValue(key, out var value) ? value : null;
    }

    private static double IdiomFontSize(string defaultKey, string phoneKey, string tabletKey)
    {
        // Phones and tablets pick their own key; any other idiom, such as desktop, falls back to
        // the default key.
        var key = DeviceInfo.Idiom == DeviceIdiom.Phone ? phoneKey
            : DeviceInfo.Idiom == DeviceIdiom.Tablet ? tabletKey
            : defaultKey;
        // The unboxing cast throws if the key is missing or holds no double, so all three keys
        // must exist as doubles.
        return (double)GetResource(key);
    }

    private static Border CreatePosMachineCard()
    {
        var border = new Border
        {
            Style = (Style)GetResource("CardBorder")
        };

        // Fixed 100-unit side columns frame a star middle column that takes the remaining width;
        // the four Auto rows size to their content.
        var grid = new Grid
        {
            Margin = new Thickness(20),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(100)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(100))
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            }
        };
        grid.Behaviors.Add(new PressTouchBehavior());

        var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        // The binding climbs the visual tree to the nearest ancestor whose binding context is a
        // CashRegisterListViewModel, because the card's own context is the list item.
        tap.SetBinding(TapGestureRecognizer.CommandProperty,
            new Binding("EditMachineCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CashRegisterListViewModel))));
        // The item itself is the command parameter, telling the edit command which machine was
        // tapped.
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        grid.GestureRecognizers.Add(tap);

        var image = new Image
        {
            HeightRequest = 60,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center
        };
        // Spanning all four rows in the default column 0 lets the image centre vertically against
        // the text stack.
        Grid.SetRowSpan(image, 4);
        // The first image is used in the light theme, the second in the dark theme.
        image.SetAppTheme<ImageSource>(Image.SourceProperty, "caisse_noir.png", "caisse_blanc.png");
        grid.Children.Add(image);

        var header = new HorizontalStackLayout { Spacing = 10 };
        // Left in the default row 0, so the name and server sit on the top line of the middle
        // column.
        Grid.SetColumn(header, 1);

        var nameLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = IdiomFontSize("FontSizeLarge", "FontSizeMedium", "FontSizeLarge")
        };
        nameLabel.SetBinding(Label.TextProperty, new Binding("PosMachine.Name"));
        header.Children.Add(nameLabel);

        var serverLabel = new Label
        {
            VerticalOptions = LayoutOptions.Center,
            FontSize = IdiomFontSize("FontSizeMedium", "FontSizeNormal", "FontSizeMedium")
        };
        serverLabel.SetBinding(Label.TextProperty, new Binding("ServerMachineName"));
        header.Children.Add(serverLabel);

        grid.Children.Add(header);

        var licenceLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            FontSize = IdiomFontSize("FontSizeMedium", "FontSizeNormal", "FontSizeMedium")
        };
        Grid.SetRow(licenceLabel, 2);
        Grid.SetColumn(licenceLabel, 1);
        licenceLabel.SetBinding(Label.TextProperty, new Binding("LicenceReader.EndDateAsString", stringFormat: "Fin licence : {0}"));
        // Gray500 applies in the light theme and Gray200 in the dark theme.
        licenceLabel.SetAppThemeColor(Label.TextColorProperty, (Color)GetResource("Gray500"), (Color)GetResource("Gray200"));
        grid.Children.Add(licenceLabel);

        var profileLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            FontSize = IdiomFontSize("FontSizeMedium", "FontSizeNormal", "FontSizeMedium")
        };
        Grid.SetRow(profileLabel, 3);
        Grid.SetColumn(profileLabel, 1);
        profileLabel.SetBinding(Label.TextProperty, new Binding("PosMachineProfil.Name", stringFormat: "Profil : {0}"));
        profileLabel.SetAppThemeColor(Label.TextColorProperty, (Color)GetResource("Gray500"), (Color)GetResource("Gray200"));
        grid.Children.Add(profileLabel);

        var activeLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Center,
            FontSize = IdiomFontSize("FontSizeMedium", "FontSizeNormal", "FontSizeMedium")
        };
        Grid.SetRowSpan(activeLabel, 4);
        Grid.SetColumn(activeLabel, 2);
        // The converter comes from the application resources by key; a missing key gives a null
        // converter rather than an exception.
        activeLabel.SetBinding(Label.TextProperty,
            new Binding("PosMachine.IsActive", converter: (IValueConverter)GetResource("BoolToActiveStringConverter")));
        grid.Children.Add(activeLabel);

        border.Content = grid;
        return border;
    }
}
