/*
 * Builds in code the row template for a list of blob data items. Each row is a grid that shows the
 * item's Code, Name and Description, an image derived from Code, an edit button and a separator
 * line. Tapping the row or the edit button runs EditBlobDataCommand on the ancestor
 * BlobDataListNormalViewModel, passing the row's own item. Styles and the image converter are
 * looked up by key, first in the page's resources and then in the application's.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public partial class BlobDataListNormalView : ContentPage
{
    private DataTemplate CreateBlobDataLineTemplate()
    {
        // The factory runs for each row the list creates, so every row gets its own controls and
        // bindings.
        return new DataTemplate(() =>
        {
            // Columns are 40 for the edit button, star for code and description, 80 for name and
            // image, and a trailing 40 that only the separator reaches. Rows add up to 40 + 110 +
            // 1 = 151 within the requested 160.
            var grid = new Grid
            {
                Padding = new Thickness(0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(40)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(80)),
                    new ColumnDefinition(new GridLength(40))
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
            grid.Behaviors.Add(new PressTouchBehavior());

            var tap = new TapGestureRecognizer();
            // The row's binding context is the item itself, so the command is found through an
            // ancestor search while "." passes the item as the parameter.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("EditBlobDataCommand", source: ViewModelSource()));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            tap.NumberOfTapsRequired = 1;
            grid.GestureRecognizers.Add(tap);

            var editButton = new Button
            {
                HeightRequest = 40,
                WidthRequest = 40,
                Style = (Style)FindResource("TransparentButton")
            };
            // The button spans the header and body rows in the first column.
            Grid.SetRowSpan(editButton, 2);
            Grid.SetColumn(editButton, 0);
            editButton.SetBinding(Button.CommandProperty, new Binding("EditBlobDataCommand", source: ViewModelSource()));
            editButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // The first image is used under the light theme and the second under the dark theme.
            editButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "editer_noir.png", "editer_blanc.png");
            // The button shows only while the view model's IsEditionMode is true; the row tap
            // recognizer stays active either way.
            editButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEditionMode", source: ViewModelSource()));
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
            Grid.SetRow(image, 1);
            Grid.SetColumn(image, 2);
            // The image source comes from Code passed through the converter, not from a separate
            // image property.
            image.SetBinding(Image.SourceProperty, new Binding("Code", converter: (IValueConverter)FindResource("ProductImageToImageSourceConverter")));
            grid.Children.Add(image);

            var descriptionLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(descriptionLabel, 1);
            Grid.SetColumn(descriptionLabel, 1);
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            grid.Children.Add(descriptionLabel);

            var line = new BoxView
            {
                Style = (Style)FindResource("BoxViewLineStyle")
            };
            Grid.SetRow(line, 2);
            // The one-unit third row, spanning all four columns, draws the separator under each
            // row.
            Grid.SetColumnSpan(line, 4);
            grid.Children.Add(line);

            return grid;
        });
    }

    /// <summary>
    /// FindAncestorBindingContext walks up the visual tree to the first ancestor whose
    /// BindingContext has the given view model type.
    /// </summary>
    private static RelativeBindingSource ViewModelSource()
    {
        return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BlobDataListNormalViewModel));
    }

    /// <summary>
    /// Page resources take precedence over application resources. The method returns null when
    /// neither has the key or there is no current application.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
