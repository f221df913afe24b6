/*
 * Builds in code the visual tree for one machine card in the time tracker list: a bordered grid
 * with an icon, the machine and server names, the licence end date, the profile name and the
 * active status, each bound to the card's binding context. LoadDataTemplate creates and returns a
 * new Border on each call. Tapping the grid runs EditMachineCommand on an ancestor view model and
 * passes the item. Styles, font sizes, colours and the status converter are looked up by key
 * through FindResource, which checks the page's resources before the application's.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class TimeTrackerListView : ContentPage
    {
        private sealed partial class MachineCardTemplate(TimeTrackerListView root)
        {
            internal object LoadDataTemplate()
            {
                var topBoard = new Border();
                // If "CardBorder" is found in neither dictionary, FindResource returns null and
                // the style is set to null.
                topBoard.SetValue(VisualElement.StyleProperty, FindResource("CardBorder"));

                // Three columns of 100, the remaining width, and 100. No child is placed in the
                // second row, so only rows 0, 2 and 3 hold text in the middle column.
                var gridMachine = new Grid
                {
                    Margin = new Thickness(20d),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(new GridLength(100d)),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(new GridLength(100d))
                    },
                    RowDefinitions =
                    {
                        new RowDefinition(GridLength.Auto),
                        new RowDefinition(GridLength.Auto),
                        new RowDefinition(GridLength.Auto),
                        new RowDefinition(GridLength.Auto)
                    }
                };
                gridMachine.Behaviors.Add(new PressTouchBehavior());

                var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The card's binding context is the list item, so the command is reached through
                // the nearest ancestor whose binding context is a TimeTrackerListViewModel.
                tapGestureRecognizer.SetBinding(
                    TapGestureRecognizer.CommandProperty,
                    new Binding("EditMachineCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(TimeTrackerListViewModel))));
                // The "." path binds the whole item, so the command receives the item object as
                // its parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                gridMachine.GestureRecognizers.Add(tapGestureRecognizer);

                var icon = new Image
                {
                    HeightRequest = 60d,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                // Spanning all four rows in the default column 0 lets the icon centre vertically
                // against the whole text block.
                Grid.SetRowSpan(icon, 4);
                // The first image is used under the light theme and the second under the dark
                // theme.
                icon.SetAppTheme<ImageSource>(Image.SourceProperty, "pointeuse_noir.png", "pointeuse_blanc.png");
                gridMachine.Children.Add(icon);

                // With no row or column set on the next line, the stack sits in row 0, column 1
                // and shows the title and server name side by side.
                var stackLayoutServer = new HorizontalStackLayout { Spacing = 10d };
                Grid.SetColumn(stackLayoutServer, 1);

                var title = new Label { FontAttributes = FontAttributes.Bold };
                title.SetBinding(Label.TextProperty, new Binding("PosMachine.Name"));
                ApplyFontSize(title, "FontSizeLarge", "FontSizeMedium", "FontSizeLarge");
                stackLayoutServer.Children.Add(title);

                var line1 = new Label { VerticalOptions = LayoutOptions.Center };
                line1.SetBinding(Label.TextProperty, new Binding("ServerMachineName"));
                ApplyFontSize(line1, "FontSizeMedium", "FontSizeNormal", "FontSizeMedium");
                stackLayoutServer.Children.Add(line1);

                gridMachine.Children.Add(stackLayoutServer);

                var line2 = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetRow(line2, 2);
                Grid.SetColumn(line2, 1);
                line2.SetBinding(Label.TextProperty, new Binding("LicenceReader.EndDateAsString", stringFormat: "Fin licence : {0}"));
                ApplySecondaryTextColor(line2);
                ApplyFontSize(line2, "FontSizeMedium", "FontSizeNormal", "FontSizeMedium");
                gridMachine.Children.Add(line2);

                var profileLabel = new Label { HorizontalOptions = LayoutOptions.Start };
                Grid.SetRow(profileLabel, 3);
                Grid.SetColumn(profileLabel, 1);
                profileLabel.SetBinding(Label.TextProperty, new Binding("PosMachineProfil.Name", stringFormat: "Profil : {0}"));
                ApplySecondaryTextColor(profileLabel);
                ApplyFontSize(profileLabel, "FontSizeMedium", "FontSizeNormal", "FontSizeMedium");
                gridMachine.Children.Add(profileLabel);

                var statusLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRowSpan(statusLabel, 4);
                Grid.SetColumn(statusLabel, 2);
                // The converter turns the IsActive flag into the status text.
                statusLabel.SetBinding(Label.TextProperty, new Binding("PosMachine.IsActive", converter: (IValueConverter?)FindResource("BoolToActiveStringConverter")));
                ApplyFontSize(statusLabel, "FontSizeMedium", "FontSizeNormal", "FontSizeMedium");
                gridMachine.Children.Add(statusLabel);

                topBoard.Content = gridMachine;
                return topBoard;
            }

            private void ApplyFontSize(Label label, string defaultKey, string phoneKey, string tabletKey)
            {
                // On a phone the phoneKey is used, on a tablet the tabletKey, and on any other
                // idiom the defaultKey. Every caller here passes the same key for default and
                // tablet, so only phones get the smaller size.
                string key = DeviceInfo.Idiom == DeviceIdiom.Phone
                    ? phoneKey
                    : DeviceInfo.Idiom == DeviceIdiom.Tablet ? tabletKey : defaultKey;
                // The cast unboxes the resource, so a missing key or a value that is not a double
                // throws here.
                label.FontSize = (double)FindResource(key)!;
            }

            private void ApplySecondaryTextColor(Label label)
            {
                // Gray500 is used under the light theme and Gray200 under the dark theme.
                label.SetAppThemeColor(Label.TextColorProperty, (Color)FindResource("Gray500")!, (Color)FindResource("Gray200")!);
            }

            private object? FindResource(string key)
            {
                // The root is a ContentPage, so this pattern always matches. A key defined on the
                // page takes precedence over the same key at application level.
                if (root is VisualElement page && page.Resources.TryGetValue(key, out object? pageValue))
                {
                    return pageValue;
                }

                Application? application = Application.Current;
                if (application is not null && application.Resources.TryGetValue(key, out object? applicationValue))
                {
                    return applicationValue;
                }

                // Callers cast this result, so null reaches them only as a null style or converter
                // or as an exception.
                return null;
            }
        }
    }
}
