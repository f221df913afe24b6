/*
 * Builds, in code, the visual row for one item of the page's list: a six-column grid whose
 * bindings read the item's Code, Name and Description. Tapping the row or its edit button runs
 * EditBlobDataCommand on the enclosing BlobDataListNormalViewModel, with the row's item as the
 * parameter. Styles and the image converter come from FindResource, which checks the page's
 * resources first and then the application's.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class BlobDataListNormalView : ContentPage
    {
        private sealed partial class BlobDataLineTemplate(BlobDataListNormalView root)
        {
            /// <summary>
            /// Each call builds a new, separate Grid, so every row gets its own controls; the item
            /// bindings take their values from the row's BindingContext.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Fixed widths take 50+100+50 plus five 10-unit gaps, so 250 units. The three star
                // columns split the rest evenly: at a width of 1000, each gets (1000-250)/3 = 250.
                var grid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection(
                        new ColumnDefinition(new GridLength(50)),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(new GridLength(100)),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(new GridLength(50))),
                    ColumnSpacing = 10,
                    HeightRequest = 130,
                    RowDefinitions = new RowDefinitionCollection(
                        new RowDefinition(GridLength.Star),
                        new RowDefinition(new GridLength(1))),
                };

                grid.Behaviors.Add(new PressTouchBehavior());

                var tapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                };
                // The command is found on the ancestor view model, not on the item, because the
                // row's own BindingContext is the item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("EditBlobDataCommand", source: ViewModelSource()));
                // The "." path passes the whole bound item, so the command knows which row was
                // tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGesture);

                var editButton = new Button
                {
                    HeightRequest = 40,
                    WidthRequest = 40,
                    Style = (Style)FindResource("TransparentButton"),
                };
                Grid.SetRow(editButton, 0);
                Grid.SetColumn(editButton, 0);
                // Uses the same command and parameter as the row tap, so the button and the row
                // open the same edit.
                editButton.SetBinding(Button.CommandProperty, new Binding("EditBlobDataCommand", source: ViewModelSource()));
                editButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // The first image is used in the light theme and the second in the dark theme.
                editButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "editer_noir.png", "editer_blanc.png");
                // The edit button is shown only while the view model's IsEditionMode is true.
                editButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEditionMode", source: ViewModelSource()));
                grid.Children.Add(editButton);

                var codeLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                };
                Grid.SetRow(codeLabel, 0);
                Grid.SetColumn(codeLabel, 1);
                codeLabel.SetBinding(Label.TextProperty, new Binding("Code"));
                grid.Children.Add(codeLabel);

                var nameLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                var image = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 80,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 80,
                };
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, 3);
                // The image source is derived from the item's Code through the named converter,
                // not bound to an image property.
                image.SetBinding(Image.SourceProperty, new Binding("Code", converter: (IValueConverter)FindResource("ProductImageToImageSourceConverter")));
                grid.Children.Add(image);

                var descriptionLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                };
                Grid.SetRow(descriptionLabel, 0);
                Grid.SetColumn(descriptionLabel, 4);
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
                grid.Children.Add(descriptionLabel);

                var separator = new BoxView
                {
                    Style = (Style)FindResource("BoxViewLineStyle"),
                };
                Grid.SetRow(separator, 1);
                // Row 1 is one unit tall, and spanning all six columns draws a full-width line
                // under the row content.
                Grid.SetColumnSpan(separator, 6);
                grid.Children.Add(separator);

                return grid;
            }

            /// <summary>
            /// FindAncestorBindingContext walks up the visual tree to the first ancestor whose
            /// BindingContext is a BlobDataListNormalViewModel.
            /// </summary>
            private static RelativeBindingSource ViewModelSource()
            {
                return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BlobDataListNormalViewModel));
            }

            /// <summary>
            /// Looks in the page's own resources first, then in the application's. It returns null
            /// when neither has the key, so the casts at the call sites get null.
            /// </summary>
            private object FindResource(string key)
            {
                if (root is VisualElement element && element.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }

                return null;
            }
        }
    }
}
