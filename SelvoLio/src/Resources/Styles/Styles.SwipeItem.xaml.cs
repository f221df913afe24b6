/*
 * Builds an implicit-style Style that sets each SwipeItem's background from the "White" and
 * "Black" resources.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            internal Style CreateSwipeItemStyle()
            {
                object white;
                // The builder's own dictionary is checked first, so a key defined there shadows
                // the application's resources.
                if (!__root.TryGetValue("White", out white))
                {
                    // The null-conditional skips this fallback when no Application exists yet.
                    Application.Current?.Resources.TryGetValue("White", out white);
                }

                object black;
                if (!__root.TryGetValue("Black", out black))
                {
                    Application.Current?.Resources.TryGetValue("Black", out black);
                }


                var style = new Style(typeof(SwipeItem));
                // White is passed before black to AppThemeValue.Binding, so swapping them swaps
                // which color each argument slot receives.
                style.Setters.Add(new Setter
                {
                    Property = SwipeItem.BackgroundColorProperty,
                    Value = AppThemeValue.Binding(white, black)
                });
                return style;
            }
        }
    }
}
