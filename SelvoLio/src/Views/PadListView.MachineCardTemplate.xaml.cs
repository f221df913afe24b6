/*
 * Builds in code the visual tree for one machine card: a styled Border around a three-column,
 * four-row Grid holding a theme-dependent image, name and server labels, licence and profile
 * lines, and an active-state label. Each bound element reads from the list item, while the tap
 * command comes from the nearest ancestor whose binding context is a PadListViewModel. Styles,
 * colors, font sizes and the converter are resolved through FindTemplateResource, checking the
 * page first and then the application. Font sizes follow the device idiom through IdiomFontSize.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class PadListView :
    global::Microsoft.Maui.Controls.ContentPage
{
    private sealed partial class MachineCardTemplate(PadListView root)
    {
        /// <summary>
        /// Returns a new Border on each call, so every item gets its own controls and bindings.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var card = new Border();
            card.SetValue(VisualElement.StyleProperty, FindTemplateResource("CardBorder"));

            var grid = new Grid
            {
                Margin = new Thickness(20),
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(100)),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(new GridLength(100))
                },
                RowDefinitions =
                {
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };
            // The behavior sits on the grid, so it covers the whole card area rather than a single
            // label.
            grid.Behaviors.Add(new PressTouchBehavior());

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The item's binding context is the machine entry, not the page view model, so the
            // command is found by walking ancestors to the first PadListViewModel context.
            tap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("EditMachineCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(PadListViewModel))));
            // The "." path passes the whole item to EditMachineCommand.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tap);

            var padImage = new Image
            {
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // Spanning all four rows keeps the image in column 0, which is 100 units wide, beside
            // every text line.
            Grid.SetRowSpan(padImage, 4);
            // The first source is used in the light theme and the second in the dark theme.
            padImage.SetAppTheme<ImageSource>(Image.SourceProperty, "pad_noir.png", "pad_blanc.png");
            grid.Children.Add(padImage);

            var header = new HorizontalStackLayout { Spacing = 10 };
            // The header keeps the default row 0, while the licence and profile lines go to rows 2
            // and 3.
            Grid.SetColumn(header, 1);

            var nameLabel = new Label { FontAttributes = FontAttributes.Bold };
            nameLabel.SetBinding(Label.TextProperty, new Binding("PosMachine.Name"));
            // On a phone this takes FontSizeMedium; on any other idiom it takes FontSizeLarge.
            nameLabel.FontSize = IdiomFontSize("FontSizeMedium", "FontSizeLarge");
            header.Children.Add(nameLabel);

            var serverLabel = new Label { VerticalOptions = LayoutOptions.Center };
            serverLabel.SetBinding(Label.TextProperty, new Binding("ServerMachineName"));
            serverLabel.FontSize = IdiomFontSize("FontSizeNormal", "FontSizeMedium");
            header.Children.Add(serverLabel);

            grid.Children.Add(header);

            var licenceLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            Grid.SetRow(licenceLabel, 2);
            Grid.SetColumn(licenceLabel, 1);
            licenceLabel.SetBinding(Label.TextProperty,
                new Binding("LicenceReader.EndDateAsString", stringFormat: "Fin licence : {0}"));
            licenceLabel.SetAppThemeColor(Label.TextColorProperty,
                FindTemplateResource("Gray500") as Color, FindTemplateResource("Gray200") as Color);
            licenceLabel.FontSize = IdiomFontSize("FontSizeNormal", "FontSizeMedium");
            grid.Children.Add(licenceLabel);

            var profileLabel = new Label { HorizontalOptions = LayoutOptions.Start };
            Grid.SetRow(profileLabel, 3);
            Grid.SetColumn(profileLabel, 1);
            profileLabel.SetBinding(Label.TextProperty,
                new Binding("PosMachineProfil.Name", stringFormat: "Profil : {0}"));
            profileLabel.SetAppThemeColor(Label.TextColorProperty,
                FindTemplateResource("Gray500") as Color, FindTemplateResource("Gray200") as Color);
            profileLabel.FontSize = IdiomFontSize("FontSizeNormal", "FontSizeMedium");
            grid.Children.Add(profileLabel);

            var activeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // The active label fills column 2 across all rows and is vertically centred there.
            Grid.SetRowSpan(activeLabel, 4);
            Grid.SetColumn(activeLabel, 2);
            activeLabel.SetBinding(Label.TextProperty,
                new Binding("PosMachine.IsActive",
                    converter: FindTemplateResource("BoolToActiveStringConverter") as IValueConverter));
            activeLabel.FontSize = IdiomFontSize("FontSizeNormal", "FontSizeMedium");
            grid.Children.Add(activeLabel);

            card.Content = grid;
            return card;
        }

        private double IdiomFontSize(string phoneKey, string otherKey)
        {
            var key = DeviceInfo.Idiom == DeviceIdiom.Phone ? phoneKey : otherKey;
            // The value must already be a double. A missing key, or a value of any other type,
            // gives 0.
            return FindTemplateResource(key) is double size ? size : 0d;
        }

        private object FindTemplateResource(string key)
        {
            // Because PadListView derives from ContentPage, this check passes whenever root is not
            // null. A page-level entry therefore takes precedence over an application entry with
            // the same key.
            if (root is VisualElement element && element.Resources.TryGetValue(key, out var pageValue))
                return pageValue;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            // Callers cast the result with "as" or a type pattern, so a missing key gives null for
            // colors and the converter, and 0 for font sizes.
            return null;
        }
    }
}
