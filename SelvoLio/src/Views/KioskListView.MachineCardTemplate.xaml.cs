/*
 * Builds the card that a machine list shows for each item: a bordered grid with a themed image,
 * name and server header, licence and profile lines, and an active-state label on the right. The
 * template factory binds each label to the item's properties, while tapping the card sends the
 * item to the page view model's edit command. Font sizes come from resources chosen by
 * IdiomFontSize for the current device type.
 */
using Brimera.Objects.Services;
using SelvoLio.ViewModels;
using SelvoLio.Behaviors;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.Logging;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using System.Windows.Input;


namespace SelvoLio.Views;

public partial class KioskListView : ContentPage
{
    public KioskListView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The factory lambda runs once for each item the list creates, so every card gets its own
    /// controls, and the bindings resolve against that item's binding context.
    /// </summary>
    private DataTemplate CreateMachineItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var border = new Border
            {
                Style = (Style)GetResource("CardBorder")
            };

            // The outer columns are fixed at 100 units for the image and the status, and the star
            // column takes all remaining width for the text.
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
            // The relative source walks up to the first ancestor whose binding context is a
            // KioskListViewModel, so the command comes from the page view model and not from the
            // item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("EditMachineCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(KioskListViewModel))));
            // The "." path passes the bound item itself as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tap);

            var image = new Image
            {
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // Spanning all four rows keeps the image centred against the whole text block.
            Grid.SetRowSpan(image, 4);
            // The first source is used in the light theme and the second in the dark theme.
            image.SetAppTheme<ImageSource>(Image.SourceProperty,
                ImageSource.FromFile("kiosk_face_noir.png"),
                ImageSource.FromFile("kiosk_face_blanc.png"));
            grid.Children.Add(image);

            var header = new HorizontalStackLayout { Spacing = 10 };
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
            // When EndDateAsString is X, the label reads "Fin licence : X".
            licenceLabel.SetBinding(Label.TextProperty, new Binding("LicenceReader.EndDateAsString", stringFormat: "Fin licence : {0}"));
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
            // Spanning every row in the right column centres the status vertically on the card.
            Grid.SetRowSpan(activeLabel, 4);
            Grid.SetColumn(activeLabel, 2);
            // The converter resource turns the boolean IsActive into display text.
            activeLabel.SetBinding(Label.TextProperty,
                new Binding("PosMachine.IsActive", converter: (IValueConverter)GetResource("BoolToActiveStringConverter")));
            grid.Children.Add(activeLabel);

            border.Content = grid;
            return border;
        });
    }

    /// <summary>
    /// Phones use phoneKey and tablets use tabletKey; any other idiom, such as desktop, TV, watch
    /// or unknown, falls through to defaultKey.
    /// </summary>
    private double IdiomFontSize(string defaultKey, string phoneKey, string tabletKey)
    {
        var idiom = DeviceInfo.Idiom;
        if (idiom == DeviceIdiom.Phone)
            return (double)GetResource(phoneKey);
        if (idiom == DeviceIdiom.Tablet)
            return (double)GetResource(tabletKey);
        return (double)GetResource(defaultKey);
    }

}
