/*
 * Builds the style for NavigationPage, setting the bar background, bar text and icon colors
 * through AppThemeValue.Binding with a pair of color resources each. Keys resolve from this
 * dictionary first, then from the application's resources.
 */
namespace SelvoLio.Resources.Styles;

public partial class StylesDictionary : ResourceDictionary
{
    private Style CreateNavigationPageStyle()
    {
        // A key in this dictionary wins over the application's resource of the same name; a key
        // found in neither throws, so style creation fails.
        object FindResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources.TryGetValue(key, out value) == true)
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        var style = new Style(typeof(NavigationPage));

        style.Setters.Add(new Setter
        {
            Property = NavigationPage.BarBackgroundColorProperty,
            Value = AppThemeValue.Binding(FindResource("Primary"), FindResource("Gray900"))
        });

        // Both arguments use White, so the text and icon colors stay the same whichever value is
        // chosen.
        style.Setters.Add(new Setter
        {
            Property = NavigationPage.BarTextColorProperty,
            Value = AppThemeValue.Binding(FindResource("White"), FindResource("White"))
        });

        style.Setters.Add(new Setter
        {
            Property = NavigationPage.IconColorProperty,
            Value = AppThemeValue.Binding(FindResource("White"), FindResource("White"))
        });

        return style;
    }
}
