/*
 * Builds MAUI Style objects for Label and Entry controls. Font family and sizes come from the
 * dictionary's resources through FindResource, and SelectByIdiom picks the size for the running
 * device. Both styles set start-aligned text and a 50-unit height request.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary
    {
        private sealed partial class StyleBuilder
        {
            /// <summary>
            /// Returns the Style typed as object with six setters; font values are looked up once,
            /// when the style is built.
            /// </summary>
            internal object CreateLabelStyle()
            {
                Style labelStyle = new Style(typeof(Label));
                labelStyle.Setters.Add(new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = FindResource("DefaultFontFamily"),
                });
                // All three FindResource arguments are evaluated before selection, so every lookup
                // runs whatever the idiom. Phones get FontSizeNormal; tablets and every other
                // idiom get FontSizeMedium.
                labelStyle.Setters.Add(new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = SelectByIdiom(FindResource("FontSizeMedium"), FindResource("FontSizeNormal"), FindResource("FontSizeMedium")),
                });
                labelStyle.Setters.Add(new Setter
                {
                    Property = Label.HorizontalTextAlignmentProperty,
                    Value = TextAlignment.Start,
                });
                // Combined with the fixed height below, this centres the text inside the 50-unit
                // box.
                labelStyle.Setters.Add(new Setter
                {
                    Property = Label.VerticalTextAlignmentProperty,
                    Value = TextAlignment.Center,
                });
                labelStyle.Setters.Add(new Setter
                {
                    Property = VisualElement.HeightRequestProperty,
                    Value = 50d,
                });
                // Thickness(4, 0, 0, 0) is a 4-unit left inset only.
                labelStyle.Setters.Add(new Setter
                {
                    Property = Label.PaddingProperty,
                    Value = new Thickness(4, 0, 0, 0),
                });
                return labelStyle;
            }

            /// <summary>
            /// Same font and height rules as the label style, but with no vertical alignment or
            /// padding; instead the margin is zero on every side.
            /// </summary>
            internal object CreateEntryStyle()
            {
                Style entryStyle = new Style(typeof(Entry));
                entryStyle.Setters.Add(new Setter
                {
                    Property = Entry.FontFamilyProperty,
                    Value = FindResource("DefaultFontFamily"),
                });
                entryStyle.Setters.Add(new Setter
                {
                    Property = Entry.FontSizeProperty,
                    Value = SelectByIdiom(FindResource("FontSizeMedium"), FindResource("FontSizeNormal"), FindResource("FontSizeMedium")),
                });
                entryStyle.Setters.Add(new Setter
                {
                    Property = Entry.HorizontalTextAlignmentProperty,
                    Value = TextAlignment.Start,
                });
                entryStyle.Setters.Add(new Setter
                {
                    Property = VisualElement.HeightRequestProperty,
                    Value = 50d,
                });
                entryStyle.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new Thickness(0, 0, 0, 0),
                });
                return entryStyle;
            }


            /// <summary>
            /// Reads DeviceInfo.Idiom on each call. SelectByIdiom(a, b, c) returns b on a phone, c
            /// on a tablet, and a for desktop, TV, watch or unknown.
            /// </summary>
            private static object SelectByIdiom(object defaultValue, object phoneValue, object tabletValue)
            {
                DeviceIdiom idiom = DeviceInfo.Idiom;
                if (idiom == DeviceIdiom.Phone)
                    return phoneValue;
                if (idiom == DeviceIdiom.Tablet)
                    return tabletValue;
                return defaultValue;
            }
        }
    }
}
