/*
 * Builds visual resources for the choice entry view: a translucent black shadow color, a solid
 * black outline color, and a Grid style with no margin, padding or spacing. The colors come back
 * typed as object.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Plugin.Maui.Biometric;
using System.ComponentModel.Design;
using System.Reflection.Metadata;

namespace SelvoLio.Views
{
    public partial class UIChoiceEntryView : ContentView
    {
        private object CreateShadowColor()
        {
            // Black at roughly 25% opacity, since the fourth component is alpha.
            return new Color(0f, 0f, 0f, 0.2509804f);
        }

        private object CreateOutlineColor()
        {
            return Colors.Black;
        }

        private Style CreateGridStyle()
        {
            var style = new Style(typeof(Grid));

            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            // With both spacings at zero, adjacent cells touch with no gap.
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });

            return style;
        }
    }
}
