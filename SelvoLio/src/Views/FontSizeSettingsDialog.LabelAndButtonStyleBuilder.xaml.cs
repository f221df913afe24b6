/*
 * Builds three MAUI styles in code and returns each as an object: a centred bold title label, a
 * centred body label and a bordered button. The title's font size depends on device idiom, and the
 * button's text and background colours follow the light or dark theme. The button style reads
 * colour keys from __root.Resources, so those entries must exist before adsp runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

/// <summary>
/// View - Dialogue de réglage de la taille des polices
/// </summary>
public partial class FontSizeSettingsDialog : ContentPage
{
    private sealed partial class bpl
    {
        internal object adsn()
        {
            var titleStyle = new Style(typeof(Label));
            titleStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
            // The cast to double picks the idiom's value once, when this method runs: Phone gets
            // double2, while Tablet and any other idiom get double1.
            titleStyle.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = (double)new OnIdiom<double> { Default = double1, Phone = double2, Tablet = double1 }
            });
            titleStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            titleStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            titleStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            return titleStyle;
        }

        internal object adso()
        {
            var textStyle = new Style(typeof(Label));
            textStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            textStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double2 });
            // Thickness(0, 10) means no side margin and 10 above and below.
            textStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10) });
            textStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            textStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            return textStyle;
        }

        internal object adsp()
        {
            var buttonStyle = new Style(typeof(Button));
            // The d suffix makes the boxed value a double, the type of BorderWidthProperty.
            buttonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
            buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0) });
            buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });

            // The indexer throws if the key is missing, and the cast throws if the entry is not a
            // Color.
            var gray200 = (Color)__root.Resources["Gray200"];
            buttonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = gray200 });

            // With these entries, the light theme shows Gray900 text on a White background, and
            // the dark theme shows White text on Gray900.
            var textLight = (Color)__root.Resources["Gray900"];
            var textDark = (Color)__root.Resources["White"];
            buttonStyle.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = textLight, Dark = textDark })
            });

            var backgroundLight = (Color)__root.Resources["White"];
            var backgroundDark = (Color)__root.Resources["Gray900"];
            buttonStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = backgroundLight, Dark = backgroundDark })
            });
            // The returned Style targets Button, so it can only be applied to Button elements.
            return buttonStyle;
        }
    }
}
