/*
 * Builds, in code, the two item templates the developer page uses: selectable family tabs and
 * tappable touch items. Each factory runs once per displayed item and returns a bordered label
 * showing the item's Name, read once. Family tabs read the page's Resources for a converter, a
 * style and a font size, so those keys must exist before items render. A tab tap sends the item
 * itself to the page view model's select command, while a touch item runs its own command.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Brimera.Objects;
using Brimera.Objects.Services;
using BarcodeScanning.Native.Maui;
using BarcodeScanning.Native.Maui.Enumeration;
using Plugin.Maui.Audio;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views
{
    public partial class DevelopperView : ContentPage
    {
        #region Constructors

        #endregion

        #region Templates

        private DataTemplate CreateFamilyTabTemplate()
        {
            return new DataTemplate(() =>
            {
                var border = new Border();

                // The resource is looked up and cast each time a tab is built, so a missing key or
                // a different type fails during item creation.
                var selectedConverter = (BoolToSelectedBackgroundColorConverter)Resources["BoolToSelectedBackgroundColorConverter"];
                // The background follows IsSelected through the converter, unlike the label text,
                // which is bound once.
                border.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsSelected", converter: selectedConverter));
                border.Style = (Style)Resources["TabBorder"];

                var tap = new TapGestureRecognizer();
                // The command belongs to the page's view model, not the item, so the binding
                // searches upward for the first ancestor whose BindingContext is a
                // DevelopperViewModel.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectFamilyCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(DevelopperViewModel), 1)));
                // "." passes the tapped item itself as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                border.GestureRecognizers.Add(tap);

                var label = new Label
                {
                    FontSize = (double)Resources["FontSizeNormal"],
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, new Binding("Name", BindingMode.OneTime));

                border.Content = label;
                return border;
            });
        }

        private DataTemplate CreateTouchItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var border = new Border
                {
                    Padding = new Thickness(16, 12),
                    Margin = new Thickness(8, 2),
                    Stroke = new SolidColorBrush(Colors.Transparent),
                    StrokeShape = new RoundRectangle { CornerRadius = 8 }
                };
                // Each border gets its own behavior instance, since the factory runs per item.
                border.Behaviors.Add(new PressTouchBehavior());

                var tap = new TapGestureRecognizer();
                // The command comes from the item itself, bound once, so replacing it later does
                // not rewire the tap.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TouchCommand", BindingMode.OneTime));
                border.GestureRecognizers.Add(tap);

                // Tail truncation keeps long names to one line inside the padded border.
                var label = new Label
                {
                    FontSize = (double)Resources["FontSizeNormal"],
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, new Binding("Name", BindingMode.OneTime));

                border.Content = label;
                return border;
            });
        }

        #endregion
    }
}
