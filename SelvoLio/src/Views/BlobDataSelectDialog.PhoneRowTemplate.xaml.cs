/*
 * Builds in code the view for one row of the dialog's list: a three-column, three-row grid whose
 * labels and preview image bind to the row item's Code, Name and Description. Tapping the row or
 * either action button runs the same command, found on the nearest ancestor whose binding context
 * is a BlobDataSelectDialogModel, with the row item as parameter. Styles, the image converter and
 * icons come from resources looked up first on the owning page, then on the application.
 */
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views;

public partial class BlobDataSelectDialog : ContentPage
{
    /// <summary>
    /// Produces row views for the dialog and keeps the dialog only to reach its page resources.
    /// </summary>
    private sealed class BlobDataLineTemplate
    {
        /// <summary>
        /// When null, FindResource falls back to application resources alone.
        /// </summary>
        private readonly BlobDataSelectDialog root;

        internal BlobDataLineTemplate(BlobDataSelectDialog root)
        {
            this.root = root;
        }

        /// <summary>
        /// Each call returns a new grid with its own controls. The bindings have no explicit
        /// source, so they resolve against the row's binding context.
        /// </summary>
        internal object LoadDataTemplate()
        {
            // Columns give the text the remaining width, then 80 units for name and preview, then
            // 35 for the buttons. Rows are 40 for code and name, 110 for description and image,
            // and 1 for the separator.
            var grid = new Grid
            {
                Padding = new Thickness(0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(80)),
                    new ColumnDefinition(new GridLength(35))
                },
                ColumnSpacing = 10,
                HeightRequest = 160,
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(40)),
                    new RowDefinition(new GridLength(110)),
                    new RowDefinition(new GridLength(1))
                }
            };

            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, CreateSelectionCommandBinding());
            // "." binds to the whole binding context, so the command receives the row item itself
            // rather than one of its properties.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tapGesture);

            var codeLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(codeLabel, 0);
            Grid.SetColumn(codeLabel, 0);
            codeLabel.SetBinding(Label.TextProperty, new Binding(nameof(BlobDataLine.Code)));
            grid.Children.Add(codeLabel);

            var nameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(BlobDataLine.Name)));
            grid.Children.Add(nameLabel);

            var previewImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(previewImage, 1);
            Grid.SetColumn(previewImage, 1);
            // The image source comes from Code, not from an image property; the converter resource
            // turns that code into an ImageSource.
            previewImage.SetBinding(Image.SourceProperty, new Binding(nameof(BlobDataLine.Code),
                converter: (IValueConverter)FindResource("ProductImageToImageSourceConverter")));
            grid.Children.Add(previewImage);

            var descriptionLabel = new Label { VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(descriptionLabel, 1);
            Grid.SetColumn(descriptionLabel, 0);
            descriptionLabel.SetBinding(Label.TextProperty, new Binding(nameof(BlobDataLine.Description)));
            grid.Children.Add(descriptionLabel);

            grid.Children.Add(CreateActionButton("valider_noir.png", "valider_blanc.png"));
            grid.Children.Add(CreateActionButton("editer_noir.png", "editer.png"));

            // Spans all three columns of the 1-unit bottom row to draw a line under each entry.
            var separator = new BoxView { Style = (Style)FindResource("BoxViewLineStyle") };
            Grid.SetRow(separator, 2);
            Grid.SetColumnSpan(separator, 3);
            grid.Children.Add(separator);

            return grid;
        }

        /// <summary>
        /// Both images are file names. The first is used in the light app theme, the second in the
        /// dark one.
        /// </summary>
        private Button CreateActionButton(string lightImage, string darkImage)
        {
            var button = new Button
            {
                HeightRequest = 45,
                WidthRequest = 45,
                Style = (Style)FindResource("TransparentButton")
            };
            Grid.SetRowSpan(button, 2);
            // Sits in the 35-unit column and spans the two content rows.
            Grid.SetColumn(button, 2);
            // Uses the same command and parameter as the tap on the whole row.
            button.SetBinding(Button.CommandProperty, CreateSelectionCommandBinding());
            button.SetBinding(Button.CommandParameterProperty, new Binding("."));
            button.SetAppTheme<ImageSource>(Button.ImageSourceProperty, lightImage, darkImage);
            return button;
        }

        /// <summary>
        /// FindAncestorBindingContext walks up the visual tree to the first ancestor whose
        /// BindingContext has this type. This lets the row reach the dialog view model's command
        /// even though its own context is the row item.
        /// </summary>
        private static Binding CreateSelectionCommandBinding()
        {
            return new Binding("ProcessBlobDataSelectionCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BlobDataSelectDialogModel)));
        }

        /// <summary>
        /// A page resource wins over an application resource with the same key.
        /// </summary>
        private object FindResource(string key)
        {
            if (root != null && root.Resources.TryGetValue(key, out var value))
                return value;

            // Returns null when neither dictionary holds the key or there is no current
            // application.
            return Application.Current?.Resources.TryGetValue(key, out var appValue) == true ? appValue : null;
        }
    }
}
