/*
 * Defines in code the fixed colors, a shared inverse-bool converter and factory methods for the
 * login page's back-button style, zero-spacing grid style and logo control template. The static
 * readonly fields are created once for the type and shared by every instance of the page. Each
 * factory call builds a new object. The logo template only checks the device idiom when it is
 * applied, not when it is created.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TimeTrackingUserLoginView : ContentPage
{
    /// <summary>
    /// Alpha is on a 0–255 scale, so 34 gives white at about 13% opacity.
    /// </summary>
    private static readonly Color TranslucentWhiteColor = Color.FromRgba(255, 255, 255, 34);
    private static readonly Color WhiteColor = Colors.White;
    private static readonly Color LightGrayColor = Color.FromRgba(241, 241, 241, 255);
    private static readonly Color SilverGrayColor = Color.FromRgba(225, 225, 225, 255);
    private static readonly Color MediumGrayColor = Color.FromRgba(128, 128, 128, 255);
    private static readonly Color LightGreenColor = Color.FromRgba(144, 238, 144, 255);
    /// <summary>
    /// One converter instance is reused by every binding that refers to it, instead of creating one
    /// per binding.
    /// </summary>
    private static readonly InverseBoolConverter InverseBool = new InverseBoolConverter();
    private static readonly Color ErrorRedColor = Color.FromRgba(226, 75, 74, 255);
    private static readonly Color OffWhiteColor = Color.FromRgba(248, 248, 248, 255);
    private static readonly Color AccentBlueColor = Color.FromRgba(46, 124, 175, 255);
    private static readonly Color BorderGrayColor = Color.FromRgba(200, 200, 200, 255);
    private static readonly Color DisabledGrayColor = Color.FromRgba(172, 172, 172, 255);
    private static readonly Color DarkGrayColor = Color.FromRgba(64, 64, 64, 255);
    private static readonly Color CharcoalColor = Color.FromRgba(33, 33, 33, 255);
    private static readonly Color BlackColor = Colors.Black;
    private static readonly Color DimGrayColor = Color.FromRgba(110, 110, 110, 255);
    private static readonly Color NearBlackColor = Color.FromRgba(20, 20, 20, 255);
    private static readonly Color SecondaryTextGrayColor = Color.FromRgba(145, 145, 145, 255);
    /// <summary>
    /// Alpha 64 of 255 gives black at about 25% opacity.
    /// </summary>
    private static readonly Color ShadowColor = Color.FromRgba(0, 0, 0, 64);
    private static readonly Color TranslucentWhiteOverlayColor = Color.FromRgba(255, 255, 255, 48);

    /// <summary>
    /// BaseResourceKey looks up "HeaderButtonStyle" in the resources, so that style's setters still
    /// apply and this style only adds the icon.
    /// </summary>
    private static Style CreateBackButtonStyle()
    {
        var icon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Glyph = "\uE5C4",
            Size = 36d
        };
        // Sets the icon to black in the light theme and white in the dark theme, and it follows
        // the theme when it changes.
        icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

        var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
        style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
        return style;
    }

    /// <summary>
    /// Clears margin, padding and both spacings so the grid's children sit flush against each other
    /// and its edges.
    /// </summary>
    private static Style CreateZeroSpacingGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }

    private static ControlTemplate CreateLogoTemplate()
    {
        // The lambda runs each time the template is applied, so each templated control gets its
        // own image and stack.
        return new ControlTemplate(() =>
        {
            // Phones cap the logo at 160 units square, and every other idiom caps it at 200.
            double logoSize = DeviceInfo.Idiom == DeviceIdiom.Phone ? 160d : 200d;

            var logo = new Image
            {
                Margin = new Thickness(10d, 10d, 10d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                MaximumHeightRequest = logoSize,
                MaximumWidthRequest = logoSize,
                Source = ImageSource.FromFile("logo_pointeuse_blanc.png"),
                VerticalOptions = LayoutOptions.Center
            };

            // The 10-unit spacing only matters if more children are added after the logo.
            var layout = new VerticalStackLayout
            {
                Spacing = 10d,
                VerticalOptions = LayoutOptions.Center
            };
            layout.Children.Add(logo);
            return layout;
        });
    }
}
