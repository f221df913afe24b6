/*
 * Builds in code the tablet row layout for the blob data selection dialog: a six-column grid
 * showing an item's code, name, image and description, with two icon buttons and a thin separator
 * row. Tapping the row or either button passes the row's data item to a selection command taken
 * from the nearest ancestor whose binding context is a BlobDataSelectDialogModel. Styles and the
 * image converter are looked up in the dialog's resources first, then in the application's.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class BlobDataSelectDialog : ContentPage
{
    private sealed partial class BlobDataTabletTemplate(BlobDataSelectDialog root)
    {
        internal object LoadDataTemplate()
        {
            // Returns null when neither dictionary holds the key, so the callers' casts leave the
            // style or converter unset rather than throwing.
            object FindResource(string key)
            {
                if (root is VisualElement element && element.Resources.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }

            // Builds a fresh binding on each call, so the command resolves against the dialog
            // model rather than the row item.
            Binding CreateSelectionCommandBinding() =>
                new Binding("ProcessBlobDataSelectionCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BlobDataSelectDialogModel)));

            Label CreateLabel(string path)
            {
                var label = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty, new Binding(path));
                return label;
            }

            Button CreateIconButton(string lightImage, string darkImage)
            {
                var button = new Button
                {
                    HeightRequest = 50.0
                };
                button.SetBinding(Button.CommandProperty, CreateSelectionCommandBinding());
                // Binding to "." makes the parameter the row's own data item.
                button.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // Picks the light or dark image from the current app theme and switches when the
                // theme changes.
                button.SetAppTheme<ImageSource>(Button.ImageSourceProperty, lightImage, darkImage);
                button.Style = (Style)FindResource("TransparentButton");
                button.WidthRequest = 50.0;
                return button;
            }

            // The two star columns split what is left after the fixed widths and spacing: at width
            // 1000, 300 fixed plus five gaps of 10 leaves 650, so each gets 325.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(100.0)),
                    new ColumnDefinition(new GridLength(100.0)),
                    new ColumnDefinition(new GridLength(50.0)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(50.0))
                },
                ColumnSpacing = 10.0,
                HeightRequest = 150.0,
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(new GridLength(1.0))
                }
            };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, CreateSelectionCommandBinding());
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            tapGesture.NumberOfTapsRequired = 1;
            grid.GestureRecognizers.Add(tapGesture);

            grid.Add(CreateLabel("Code"), 0, 0);
            grid.Add(CreateLabel("Name"), 1, 0);

            var image = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 130.0,
                HorizontalOptions = LayoutOptions.Start
            };
            // Derives the image from the item's Code through the converter; there is no separate
            // image path.
            image.SetBinding(Image.SourceProperty,
                new Binding("Code", converter: (IValueConverter)FindResource("ProductImageToImageSourceConverter")));
            image.VerticalOptions = LayoutOptions.Center;
            grid.Add(image, 2, 0);

            grid.Add(CreateIconButton("editer_noir.png", "editer_blanc.png"), 3, 0);

            grid.Add(CreateLabel("Description"), 4, 0);

            grid.Add(CreateIconButton("valider_noir.png", "valider_blanc.png"), 5, 0);

            var separator = new BoxView();
            // Spans all six columns, so the one-unit second row draws a full-width line.
            Grid.SetColumnSpan(separator, 6);
            separator.Style = (Style)FindResource("BoxViewLineStyle");
            grid.Add(separator, 0, 1);

            return grid;
        }
    }
}
