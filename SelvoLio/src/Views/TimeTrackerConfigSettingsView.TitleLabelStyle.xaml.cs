/*
 * Builds one shared bold, centered label style for the time tracker settings page, choosing text
 * color by light or dark theme and font size by device, with phones getting the medium size.
 */
using SelvoLio.Services;

namespace SelvoLio.Views;

public partial class TimeTrackerConfigSettingsView : ContentPage
{
/// <summary>
/// Built once, when the type is first used, so the White, Gray900, FontSizeLarge and FontSizeMedium
/// resources must already be in Application.Current.Resources; a missing key or wrong type throws
/// at that point.
/// </summary>
static Style LabelStyle = new Style(typeof(Label))
{
Setters =
{
new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular"},
new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {Dark = (Color)Application.Current.Resources["White"] , Light = (Color)Application.Current.Resources["Gray900"] })},
new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold},
new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center},
new Setter { Property = Label.FontSizeProperty, Value = new OnIdiom<double>{Default = (double)Application.Current.Resources["FontSizeLarge"] , Phone = (double)Application.Current.Resources["FontSizeMedium"] , Tablet = (double)Application.Current.Resources["FontSizeLarge"] }},
}
};
}
