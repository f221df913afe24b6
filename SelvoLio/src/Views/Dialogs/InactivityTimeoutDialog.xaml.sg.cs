/*
 * Builds a Border style for a popup in code and resolves its theme colours by resource key,
 * looking first in the popup's own resources and then in the application's, and failing if neither
 * has the key.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views.Dialogs
{
    public partial class InactivityTimeoutDialog : global::CommunityToolkit.Maui.Views.Popup
    {
        /// <summary>
        ///  Default style for borders inside the dialog: themed grey stroke, rectangular shape,
        ///  no margin and a stroke of one unit.
        /// </summary>
        private Style CreateBorderStyle()
        {
            var style = new Style(typeof(Border));

            // Both colour keys are resolved once, when the style is built, and a missing key
            // throws here; AppThemeBinding then switches between the two stored values as the app
            // theme changes.
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = new AppThemeBinding
                {
                    Light = FindStaticResource("Gray200"),
                    Dark = FindStaticResource("Gray500"),
                },
            });

            // The converter turns the text "Rectangle" into a shape; the as-cast gives null if the
            // result is not an IShape.
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle")
                    as global::Microsoft.Maui.Graphics.IShape,
            });

            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0d),
            });

            style.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1d,
            });

            return style;
        }

        private object FindStaticResource(string key)
        {
            // Popup-level resources take precedence over application resources that use the same
            // key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            // Throwing instead of returning null makes a missing key fail while the style is being
            // created.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
