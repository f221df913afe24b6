/*
 * Shows each palette in the inherited binding context as a named card of colored labels. Each
 * label binds its background and text color to hex strings on the palette through one shared
 * converter. The Success, Danger, Warning and Info swatches all take their text color from
 * OnPrimary.
 */
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace SelvoLio.Views.Kiosk.Admin.Config;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ColorPalettePreview : ContentView
{
    /// <summary>
    /// One stateless converter instance serves every swatch binding.
    /// </summary>
    private static readonly IValueConverter HexColors = new HexColorConverter();

    public ColorPalettePreview()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        Root = this;

        var palettes = new CollectionView
        {
            ItemTemplate = new DataTemplate(() =>
            {
                var name = new Label { FontAttributes = FontAttributes.Bold };
                name.SetBinding(Label.TextProperty, new Binding(nameof(ColorPalette.Name)));

                return new VerticalStackLayout
                {
                    Spacing = 4,
                    Padding = 8,
                    Children =
                    {
                        name,
                        CreateSwatch("Primary", nameof(ColorPalette.Primary), nameof(ColorPalette.OnPrimary)),
                        CreateSwatch("Secondary", nameof(ColorPalette.Secondary), nameof(ColorPalette.OnSecondary)),
                        CreateSwatch("Surface", nameof(ColorPalette.Surface), nameof(ColorPalette.OnSurface)),
                        CreateSwatch("Background", nameof(ColorPalette.Background), nameof(ColorPalette.OnBackground)),
                        CreateSwatch("Success", nameof(ColorPalette.Success), nameof(ColorPalette.OnPrimary)),
                        CreateSwatch("Danger", nameof(ColorPalette.Danger), nameof(ColorPalette.OnPrimary)),
                        CreateSwatch("Warning", nameof(ColorPalette.Warning), nameof(ColorPalette.OnPrimary)),
                        CreateSwatch("Info", nameof(ColorPalette.Info), nameof(ColorPalette.OnPrimary))
                    }
                };
            })
        };
        // The context is inherited from the parent; while it is null the "." ItemsSource binding
        // sees an empty collection, which shows no palettes.
        palettes.SetBinding(ItemsView.ItemsSourceProperty, new Binding(".") { TargetNullValue = new ObservableCollection<ColorPalette>() });

        Content = palettes;
    }

    /// <summary>
    /// Both bound paths must name string properties holding color text for the converter to produce
    /// a color.
    /// </summary>
    private static Label CreateSwatch(string text, string backgroundPath, string textPath)
    {
        var swatch = new Label
        {
            Text = text,
            Padding = 8,
            HorizontalTextAlignment = TextAlignment.Center
        };
        swatch.SetBinding(VisualElement.BackgroundColorProperty, new Binding(backgroundPath, converter: HexColors));
        swatch.SetBinding(Label.TextColorProperty, new Binding(textPath, converter: HexColors));
        return swatch;
    }

    private sealed class HexColorConverter : IValueConverter
    {
        /// <summary>
        /// Gives null for non-string values and for text that Color.TryParse rejects.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is string text && Color.TryParse(text, out var color) ? color : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => value is Color color ? color.ToArgbHex() : null;
    }
}
