/*
 * Builds, in code, the visual tree for one product tile of the kiosk order page: a bordered,
 * tappable card with the product image above its name, followed by a thin spacer row. Every visual
 * setting comes from bindings to the tile's binding context, so one tree shape serves every item.
 * The converters are looked up in the application resources while the tree is built. A tap runs
 * the context's ItemTouchCommand with the context itself as the parameter.
 */
using SelvoLio.Views;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Maui.Markup;
namespace SelvoLio.Views;

public partial class KioskOrderMainVerticalView : ContentPage
{
    sealed partial class ProductTileTemplate
    {
        /// <summary>
        /// Returns a new Grid on each call, so every tile gets its own element tree.
        /// Application.Current and all three converter keys must already exist when this runs,
        /// because each resource lookup happens here rather than at bind time.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // Row 0 takes all free space and holds the card; row 1 is a fixed 4-unit row with no
            // child, which leaves a gap below each card. Size, margin and border width bind
            // OneTime, so later item changes are ignored. Background and stroke colours use the
            // default mode, so they can follow notified changes.
            return new Microsoft.Maui.Controls.Grid
            {
                RowDefinitions = new Microsoft.Maui.Controls.RowDefinitionCollection(new Microsoft.Maui.Controls.RowDefinition[] { new Microsoft.Maui.Controls.RowDefinition(Microsoft.Maui.GridLength.Star), new Microsoft.Maui.Controls.RowDefinition(new Microsoft.Maui.GridLength(4)) }),
                Children = 
                {
                    new Microsoft.Maui.Controls.Border
                    {
                        // BorderCornerRadius is a string, and the converter turns it into a
                        // CornerRadius once.
                        StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
                            .Bind(Microsoft.Maui.Controls.Shapes.RoundRectangle.CornerRadiusProperty, "BorderCornerRadius", Microsoft.Maui.Controls.BindingMode.OneTime, converter: (Microsoft.Maui.Controls.IValueConverter)Microsoft.Maui.Controls.Application.Current.Resources["StringToCornerRadiusConverter"]),
                        Content = new Microsoft.Maui.Controls.Grid
                        {
                            RowDefinitions = new Microsoft.Maui.Controls.RowDefinitionCollection(new Microsoft.Maui.Controls.RowDefinition(Microsoft.Maui.GridLength.Star), new Microsoft.Maui.Controls.RowDefinition(Microsoft.Maui.GridLength.Auto)),
                            Behaviors = 
                            {
                                new global::SelvoLio.Behaviors.PressTouchBehavior()
                            },
                            GestureRecognizers = 
                            {
                                new Microsoft.Maui.Controls.TapGestureRecognizer
                                {
                                    // A single tap fires the command, and the "." path passes the
                                    // tile's own binding context to ItemTouchCommand.
                                    NumberOfTapsRequired = 1,
                                }
                                .Bind(Microsoft.Maui.Controls.TapGestureRecognizer.CommandProperty, "ItemTouchCommand", Microsoft.Maui.Controls.BindingMode.OneTime)
                                .Bind(Microsoft.Maui.Controls.TapGestureRecognizer.CommandParameterProperty, "."),
                            },
                            Children = 
                            {
                                new global::SelvoLio.Views.UIImageView()
                                    .Row(0)
                                    .Bind(global::SelvoLio.Views.UIImageView.ImageConfigProperty, "ImageConfig")
                                    .Bind(global::SelvoLio.Views.UIImageView.ImageSourceProperty, "ProductPage.ImageSource", Microsoft.Maui.Controls.BindingMode.OneTime, converter: (Microsoft.Maui.Controls.IValueConverter)Microsoft.Maui.Controls.Application.Current.Resources["ProductImageToImageSourceConverter"]),
                                new global::SelvoLio.Views.UITextView
                                {
                                    // The name sits in the Auto row, so that row is as tall as the
                                    // text and the image row gets the rest of the card's height.
                                    HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Center,
                                }
                                .Row(1)
                                .Bind(global::SelvoLio.Views.UITextView.TextProperty, "Name")
                                .Bind(global::SelvoLio.Views.UITextView.TextConfigProperty, "TextConfig"),
                            },
                        },
                    }
                    .Bind(Microsoft.Maui.Controls.View.MarginProperty, "Margin", Microsoft.Maui.Controls.BindingMode.OneTime)
                    .Bind(Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty, "ActiveBackColor", converter: (Microsoft.Maui.Controls.IValueConverter)Microsoft.Maui.Controls.Application.Current.Resources["StringToColorConverter"])
                    .Bind(Microsoft.Maui.Controls.VisualElement.HeightRequestProperty, "Height", Microsoft.Maui.Controls.BindingMode.OneTime)
                    .Bind(Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, "Width", Microsoft.Maui.Controls.BindingMode.OneTime)
                    .Bind(Microsoft.Maui.Controls.Border.StrokeProperty, "BorderColor", converter: (Microsoft.Maui.Controls.IValueConverter)Microsoft.Maui.Controls.Application.Current.Resources["StringToColorConverter"])
                    .Bind(Microsoft.Maui.Controls.Border.StrokeThicknessProperty, "BorderWidth", Microsoft.Maui.Controls.BindingMode.OneTime),
                },
            };
        }
    }
}
