/*
 * Builds two Label styles in code for field captions: a base style that takes its font family and
 * normal font size from resources and pins the label to the start and bottom of its slot with no
 * margin, and a smaller variant. The variant inherits through BasedOn from whatever style is
 * stored under the key LabelFieldStyle, so that resource must be resolvable before the variant is
 * built. The variant then overrides only the font size.
 */
namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary
    {
        private global::Microsoft.Maui.Controls.Style CreateFieldLabelStyle()
        {
            global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty,
                Value = FindStyleResource("DefaultFontFamily")
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                Value = FindStyleResource("FontSizeNormal")
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty,
                Value = global::Microsoft.Maui.TextAlignment.Start
            });
            // LayoutOptions.End keeps the caption at the bottom of its cell when the cell is
            // taller than the text.
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.VerticalOptionsProperty,
                Value = global::Microsoft.Maui.Controls.LayoutOptions.End
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.View.HorizontalOptionsProperty,
                Value = global::Microsoft.Maui.Controls.LayoutOptions.Start
            });
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                // The zero Thickness is set explicitly, so any spacing around the caption comes
                // from the surrounding layout.
                Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                Value = new global::Microsoft.Maui.Thickness(0, 0, 0, 0)
            });
            return style;
        }

        private global::Microsoft.Maui.Controls.Style CreateSmallFieldLabelStyle()
        {
            global::Microsoft.Maui.Controls.Style style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
            // The direct cast throws InvalidCastException if the resource under that key is not a
            // Style. Setters added to this style take precedence over setters for the same
            // properties in the base style.
            style.BasedOn = (global::Microsoft.Maui.Controls.Style)FindStyleResource("LabelFieldStyle");
            // This is the only difference from the base style, so a change made there also reaches
            // small captions.
            style.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty,
                Value = FindStyleResource("FontSizeSmall")
            });
            return style;
        }

    }
}
