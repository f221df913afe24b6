/*
 * Builds, in code, one tappable filter chip: a rounded, bordered box holding a label. Its
 * background, text and text color are bound to the item the chip is created for. A tap runs
 * SelectFilterCommand from the nearest ancestor whose binding context is a TechnicalLogsViewModel,
 * and passes the item itself as the parameter.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace SelvoLio.Views;
    public partial class TechnicalLogsView : global::Microsoft.Maui.Controls.ContentPage
    {
        private sealed partial class bri
        {
            /// <summary>
            /// Create a view for each one should be created
            /// </summary>
            internal global::System.Object CreateFilterItem()
            {
                global::Microsoft.Maui.Controls.Border border = new global::Microsoft.Maui.Controls.Border
                {
                    // Two values give 14 on the left and right and 7 on the top and bottom.
                    Padding = new Thickness(14,7),
                };
                // The binding has no source, so it resolves against the chip's own BindingContext,
                // which is the data item.
                border.SetBinding(global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, new global::Microsoft.Maui.Controls.Binding("BackgroundColor"));
                // The chip's stroke uses Gray100 under the light theme and Gray600 under the dark
                // one; the casts throw if either key is missing from __root.Resources or holds
                // something other than a Color.
                border.SetAppThemeColor(global::Microsoft.Maui.Controls.Border.StrokeProperty,
                    (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray100"],
                    (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray600"]);
                // "RoundRectangle 6" converts to a rounded rectangle with a corner radius of 6.
                border.StrokeShape = new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("RoundRectangle 6") as global::Microsoft.Maui.Graphics.IShape;
                border.StrokeThickness = (double)1;
                border.Behaviors.Add(new global::SelvoLio.Behaviors.PressTouchBehavior());
                global::Microsoft.Maui.Controls.TapGestureRecognizer tapGesture = new global::Microsoft.Maui.Controls.TapGestureRecognizer();
                // The command lives on the page's view model rather than on the item, so the
                // binding walks up to the first ancestor (level 1) whose binding context is a
                // TechnicalLogsViewModel.
                tapGesture.SetBinding(global::Microsoft.Maui.Controls.TapGestureRecognizer.CommandProperty, new global::Microsoft.Maui.Controls.Binding(
                    "SelectFilterCommand",
                    source: new global::Microsoft.Maui.Controls.RelativeBindingSource(
                        global::Microsoft.Maui.Controls.RelativeBindingSourceMode.FindAncestorBindingContext,
                        typeof(global::SelvoLio.ViewModels.TechnicalLogsViewModel),
                        1)));
                // "." passes the whole item as the parameter, which tells the command which filter
                // was tapped.
                tapGesture.SetBinding(global::Microsoft.Maui.Controls.TapGestureRecognizer.CommandParameterProperty, new global::Microsoft.Maui.Controls.Binding("."));
                border.GestureRecognizers.Add(tapGesture);
                global::Microsoft.Maui.Controls.Label label = new global::Microsoft.Maui.Controls.Label
                {
                    FontSize = double0,
                };
                label.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("Label"));
                label.SetBinding(global::Microsoft.Maui.Controls.Label.TextColorProperty, new global::Microsoft.Maui.Controls.Binding("TextColor"));
                border.Content = label;
                // Every call builds a fresh tree, behavior and gesture included, so no chips share
                // instances.
                return border;
            }
        }
    }
