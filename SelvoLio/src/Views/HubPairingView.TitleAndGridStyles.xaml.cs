/*
 * Builds three styles for the hub pairing page: a title label style, a content grid style and a
 * page header grid style. Each method returns a new Style on every call and reads its colours,
 * font sizes and base style from this page's Resources by key. Those resources must therefore be
 * loaded before any method runs, or the key lookup or the cast fails.
 */
namespace SelvoLio.Views;

public partial class HubPairingView : Microsoft.Maui.Controls.ContentPage
{
    internal Microsoft.Maui.Controls.Style CreateTitleLabelStyle() => new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Label))
    {
        Setters =
        {
            new Microsoft.Maui.Controls.Setter()
            {
                Property = Microsoft.Maui.Controls.Label.FontFamilyProperty,
                Value = "NunitoRegular"
            },
            new Microsoft.Maui.Controls.Setter()
            {
                Property = Microsoft.Maui.Controls.Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // The light and dark colours are read from Resources once, when the style is
                    // built, so later edits to these resource entries do not reach a style that
                    // already exists.
                    Light = (Microsoft.Maui.Graphics.Color)this.Resources["Gray900"],
                    Dark = (Microsoft.Maui.Graphics.Color)this.Resources["White"]
                })
            },
            new Microsoft.Maui.Controls.Setter()
            {
                Property = Microsoft.Maui.Controls.Label.FontAttributesProperty,
                Value = Microsoft.Maui.Controls.FontAttributes.Bold
            },
            new Microsoft.Maui.Controls.Setter()
            {
                Property = Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
                Value = Microsoft.Maui.TextAlignment.Center
            },
            new Microsoft.Maui.Controls.Setter()
            {
                Property = Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty,
                Value = Microsoft.Maui.TextAlignment.Center
            },
            new Microsoft.Maui.Controls.Setter()
            {
                Property = Microsoft.Maui.Controls.Label.FontSizeProperty,
                Value = (double)new Microsoft.Maui.Controls.OnIdiom<double>()
                {
                    // The cast on the OnIdiom object picks one size for the current device when
                    // the style is built. A phone gets FontSizeMedium, while a tablet or any other
                    // idiom gets FontSizeLarge.
                    Default = (double)this.Resources["FontSizeLarge"],
                    Phone = (double)this.Resources["FontSizeMedium"],
                    Tablet = (double)this.Resources["FontSizeLarge"]
                }
            }
        }
    };

    internal Microsoft.Maui.Controls.Style CreateContentGridStyle() => new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Grid))
    {
        Setters =
        {
            new Microsoft.Maui.Controls.Setter()
            {
                // The background uses Gray025 in the light theme and Gray600 in the dark theme;
                // both are read when the style is created.
                Property = Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Microsoft.Maui.Graphics.Color)this.Resources["Gray025"],
                    Dark = (Microsoft.Maui.Graphics.Color)this.Resources["Gray600"]
                })
            },
            new Microsoft.Maui.Controls.Setter()
            {
                Property = Microsoft.Maui.Controls.View.MarginProperty,
                Value = new Microsoft.Maui.Thickness(0)
            },
            new Microsoft.Maui.Controls.Setter()
            {
                Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new Microsoft.Maui.Thickness(0)
            }
        }
    };

    /// <summary>
    /// Starts from the page's HeaderGridStyle resource, so any base setter for margin or padding is
    /// replaced by the setters below.
    /// </summary>
    internal Microsoft.Maui.Controls.Style CreatePageHeaderGridStyle() => new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Grid))
    {
        BasedOn = (Microsoft.Maui.Controls.Style)this.Resources["HeaderGridStyle"],
        Setters =
        {
            new Microsoft.Maui.Controls.Setter()
            {
                // DynamicResource links margin and padding to these keys, so they follow any later
                // change to the safe-area values instead of keeping the value found when the style
                // was built.
                Property = Microsoft.Maui.Controls.View.MarginProperty,
                Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaMargin")
            },
            new Microsoft.Maui.Controls.Setter()
            {
                Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaPadding")
            }
        }
    };
}
