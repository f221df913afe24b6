/*
 * Builds a new Style for title labels with a fixed font family, bold centered text, a text color
 * that follows the light or dark app theme, and a font size chosen by device idiom.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class DeviceDiagnosticsView : ContentPage
{
    private sealed partial class bou
    {
        internal Style CreateTitleLabelStyle()
        {
            var style = new Style(typeof(Label));

            style.Setters.Add(new Setter
            {
                Property = Label.FontFamilyProperty,
                Value = "NunitoRegular",
            });

            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Both colors are read from the root's resources by key, so a missing key
                    // throws and a non-Color entry fails the cast.
                    Light = (Color)__root.Resources["Gray900"],
                    Dark = (Color)__root.Resources["White"],
                }),
            });

            style.Setters.Add(new Setter
            {
                Property = Label.FontAttributesProperty,
                Value = FontAttributes.Bold,
            });

            style.Setters.Add(new Setter
            {
                Property = Label.HorizontalTextAlignmentProperty,
                Value = TextAlignment.Center,
            });

            style.Setters.Add(new Setter
            {
                Property = Label.VerticalTextAlignmentProperty,
                Value = TextAlignment.Center,
            });

            // Assigning OnIdiom to a double resolves it once, for the current device, so idioms
            // other than phone or tablet get Default.
            double fontSize = new OnIdiom<double>
            {
                Default = double3,
                Phone = double0,
                Tablet = double3,
            };
            style.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = fontSize,
            });

            // Each call returns a separate Style.
            return style;
        }
    }
}
