/*
 * Builds, in code, the visual row for one item in a blob data list. Its labels and image bind to
 * the item's Code, Name and Description. Tapping the row or its edit button sends the item to the
 * edit command of the nearest ancestor whose binding context is the list's view model, and the
 * button is visible only while that model's IsEditionMode is true. Styles and the image converter
 * are looked up in the page's resources first, then in the application's.
 */
#nullable disable
using System.Collections.Generic;
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class BlobDataListMinView : ContentPage
{
    /// <summary>
    /// Keeps the page so resource lookups can try its resources before the application's. Each
    /// LoadDataTemplate call builds a new grid, so rows never share controls.
    /// </summary>
    private sealed class BlobDataLineTemplate
    {
        private readonly BlobDataListMinView root;

        internal BlobDataLineTemplate(BlobDataListMinView root)
        {
            this.root = root;
        }

        internal object LoadDataTemplate()
        {
            // Columns, left to right: 50 for the edit button, star for the code, star for the
            // name, 100 for the image, star for the description, and a trailing 50 left empty. The
            // 1-unit second row holds only the separator.
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(50)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(100)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(50))
                },
                ColumnSpacing = 10,
                HeightRequest = 130,
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Star),
                    new RowDefinition(new GridLength(1))
                }
            };
            grid.Behaviors.Add(new PressTouchBehavior());

            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The row's own binding context is the item, so the command must come from an
            // ancestor's view model. Binding(".") passes the item itself as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("EditBlobDataCommand", source: ViewModelSource()));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tapGesture);

            var editButton = new Button
            {
                HeightRequest = 40,
                WidthRequest = 40,
                Style = (Style)FindStaticResource("TransparentButton")
            };
            Grid.SetRow(editButton, 0);
            Grid.SetColumn(editButton, 0);
            editButton.SetBinding(Button.CommandProperty,
                new Binding("EditBlobDataCommand", source: ViewModelSource()));
            editButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // SetAppTheme uses the first image under the light theme and the second under the dark
            // theme.
            editButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "editer_noir.png", "editer_blanc.png");
            editButton.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsEditionMode", source: ViewModelSource()));
            grid.Children.Add(editButton);

            var codeLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(codeLabel, 0);
            Grid.SetColumn(codeLabel, 1);
            codeLabel.SetBinding(Label.TextProperty, new Binding("Code"));
            grid.Children.Add(codeLabel);

            var nameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            grid.Children.Add(nameLabel);

            var image = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 60,
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(image, 0);
            Grid.SetColumn(image, 3);
            // The converter turns the item's Code into the image, so Code drives both this image
            // and the code label.
            image.SetBinding(Image.SourceProperty,
                new Binding("Code", converter: (IValueConverter)FindStaticResource("ProductImageToImageSourceConverter")));
            grid.Children.Add(image);

            var descriptionLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(descriptionLabel, 0);
            Grid.SetColumn(descriptionLabel, 4);
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            grid.Children.Add(descriptionLabel);

            var separator = new BoxView
            {
                Style = (Style)FindStaticResource("BoxViewLineStyle")
            };
            Grid.SetRow(separator, 1);
            // Spanning all six columns draws the line under the whole row, including the empty
            // trailing column.
            Grid.SetColumnSpan(separator, 6);
            grid.Children.Add(separator);

            return grid;
        }

        private static RelativeBindingSource ViewModelSource()
        {
            // Matches the first ancestor whose BindingContext is a BlobDataListMinViewModel, not
            // an element of that type.
            return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BlobDataListMinViewModel));
        }

        /// <summary>
        /// Looks in the page's resources first, so a page key hides an application key with the
        /// same name. A null page or a null Application.Current is skipped. A key found in neither
        /// throws KeyNotFoundException while the row is being built, not later during binding.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (root != null && root.Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
