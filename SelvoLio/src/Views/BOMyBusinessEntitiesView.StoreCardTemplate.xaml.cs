/*
 * Builds in code the visual tree for one store card: an outer Grid holding a rounded Border, whose
 * content Grid has eight rows. Each shown value is a binding against the item's binding context,
 * read from UserStore, RealTimeData and Info, so the same construction serves every item. A tap on
 * the card's content runs GotoStoreCommand taken from the nearest ancestor whose binding context
 * is a BOMyBusinessEntitiesViewModel, and passes the item itself. Sizes, colours, converters and
 * styles are fetched by key through FindResource, which checks the page's resources before the
 * application's.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class BOMyBusinessEntitiesView : ContentPage
    {
        private sealed partial class UserStoreCardTemplate(BOMyBusinessEntitiesView root)
        {
            /// <summary>
            /// Each call builds a new tree and keeps no reference to it, so no element is shared
            /// between two cards. Any resource key that cannot be found, or found with the wrong
            /// type for its cast, throws here while the card is being built.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The outer Grid is what gets returned; the Border's 4-unit margin on the left,
                // top and right sits inside it.
                var container = new Grid();

                // The card is 348 units wide on phones and 360 on other idioms. Its height is
                // fixed at 160 with no padding, and the content rows below must fit inside that.
                var card = new Border
                {
                    Margin = new Thickness(4, 4, 4, 0),
                    Padding = new Thickness(0),
                    HeightRequest = 160,
                    WidthRequest = DeviceInfo.Idiom == DeviceIdiom.Phone ? 348d : 360d,
                    StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
                };
                // The background follows UserStore.Info.IsRef through the converter looked up by
                // key, so reference stores get a different fill.
                card.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("UserStore.Info.IsRef", converter: (IValueConverter)FindResource("BoolToSelectedBackgroundButtonColorConverter")));
                // The stroke is copied from the resource once, when the card is built, so later
                // changes to that resource entry do not reach existing cards.
                card.SetValue(Border.StrokeProperty, FindResource("Gray400"));

                // Fixed rows take 40+1+20+28+20+20+14 = 143 units, so the star row 1 gets roughly
                // the remaining 17 of the card's 160, less any stroke. Row 0 holds the names and
                // the status dot, row 1 the REF tag, row 2 stays empty, and rows 3 to 7 hold the
                // address, total, count, import date and footer.
                var content = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    RowDefinitions =
                    {
                        new RowDefinition(new GridLength(40)),
                        new RowDefinition(GridLength.Star),
                        new RowDefinition(new GridLength(1)),
                        new RowDefinition(new GridLength(20)),
                        new RowDefinition(new GridLength(28)),
                        new RowDefinition(new GridLength(20)),
                        new RowDefinition(new GridLength(20)),
                        new RowDefinition(new GridLength(14))
                    }
                };
                // The behaviour and the tap recognizer sit on the same content grid, so the press
                // feedback covers the whole tappable area.
                content.Behaviors.Add(new PressTouchBehavior());

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // FindAncestorBindingContext walks up the visual tree to the first binding context
                // of type BOMyBusinessEntitiesViewModel. The command only binds once the card is
                // placed under an element that has such a context.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("GotoStoreCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BOMyBusinessEntitiesViewModel))));
                // The "." path passes the whole item, not just its UserStore, as the command
                // parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                content.GestureRecognizers.Add(tap);

                // With no Grid.SetRow call, this label stays in row 0 and is pinned to its
                // bottom-left.
                var groupNameLabel = new Label
                {
                    Margin = new Thickness(4, 0, 0, 0),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = (double)FindResource("FontSizeSmall"),
                    VerticalOptions = LayoutOptions.End
                };
                groupNameLabel.SetBinding(Label.TextProperty, "UserStore.Info.GroupName");
                content.Children.Add(groupNameLabel);

                var nameLabel = new Label
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    FontSize = (double)FindResource("FontSizeSmall"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.MiddleTruncation,
                    VerticalOptions = LayoutOptions.End
                };
                // Row 0 stacks several elements in one cell, told apart only by alignment: display
                // name top-centre, names bottom-centre, group name bottom-left, status dot
                // top-right.
                Grid.SetRow(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "UserStore.Info.Name");
                content.Children.Add(nameLabel);

                var referenceLabel = new Label
                {
                    Margin = new Thickness(4, 0, 0, 0),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = (double)FindResource("FontSizeSmall"),
                    Text = "REF"
                };
                Grid.SetRow(referenceLabel, 1);
                // The "REF" text is fixed, and it is visible only while UserStore.Info.IsRef is
                // true.
                referenceLabel.SetBinding(VisualElement.IsVisibleProperty, "UserStore.Info.IsRef");
                content.Children.Add(referenceLabel);

                var onlineIndicator = new BoxView
                {
                    Margin = new Thickness(4),
                    CornerRadius = new CornerRadius(25),
                    HeightRequest = 20,
                    WidthRequest = 20,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Color = Colors.Lime
                };
                Grid.SetRow(onlineIndicator, 0);
                // This lime dot and the red one further down take the same top-right spot. This
                // one binds UserStore.Online directly and the red one binds it through
                // InverseBoolConverter, so the pair shows lime when the store is online and red
                // when it is not.
                onlineIndicator.SetBinding(VisualElement.IsVisibleProperty, "UserStore.Online");
                content.Children.Add(onlineIndicator);

                var displayNameLabel = new Label
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    FontSize = (double)FindResource("FontSizeMedium"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.MiddleTruncation,
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetRow(displayNameLabel, 0);
                displayNameLabel.SetBinding(Label.TextProperty, "UserStore.Info.DisplayName");
                content.Children.Add(displayNameLabel);

                var secondNameLabel = new Label
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    FontSize = (double)FindResource("FontSizeSmall"),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.MiddleTruncation,
                    VerticalOptions = LayoutOptions.End
                };
                Grid.SetRow(secondNameLabel, 0);
                // The same Name path and the same bottom-centre placement as nameLabel, in the
                // same cell. Being added later, it draws on top of that label.
                secondNameLabel.SetBinding(Label.TextProperty, "UserStore.Info.Name");
                content.Children.Add(secondNameLabel);

                var offlineIndicator = new BoxView
                {
                    Margin = new Thickness(4),
                    CornerRadius = new CornerRadius(25),
                    HeightRequest = 20,
                    WidthRequest = 20,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    Color = Colors.Red
                };
                Grid.SetRow(offlineIndicator, 0);
                offlineIndicator.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("UserStore.Online", converter: (IValueConverter)FindResource("InverseBoolConverter")));
                content.Children.Add(offlineIndicator);

                var addressLayout = new HorizontalStackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = 10
                };
                // Address line, postal code and city sit side by side in row 3, 10 units apart,
                // with the group centred in the row.
                Grid.SetRow(addressLayout, 3);

                var addressLabel = CreateCenteredLabel("FontSizeNormal");
                addressLabel.SetBinding(Label.TextProperty, "UserStore.Info.AddressLine1");
                addressLayout.Children.Add(addressLabel);

                var postalCodeLabel = CreateCenteredLabel("FontSizeNormal");
                postalCodeLabel.SetBinding(Label.TextProperty, "UserStore.Info.PostalCode");
                addressLayout.Children.Add(postalCodeLabel);

                var cityLabel = CreateCenteredLabel("FontSizeNormal");
                cityLabel.SetBinding(Label.TextProperty, "UserStore.Info.City");
                addressLayout.Children.Add(cityLabel);

                content.Children.Add(addressLayout);

                var totalLayout = new HorizontalStackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = 10
                };
                Grid.SetRow(totalLayout, 4);

                var totalLabel = new Label
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = (Style)FindResource("LabelTitleStyle")
                };
                // The "c" format uses the current culture's currency rules. For example, 1234.5
                // shows as "$1,234.50" under en-US.
                totalLabel.SetBinding(Label.TextProperty, new Binding("RealTimeData.SessionSalesOrdersTotalDue", stringFormat: "{0:c}"));
                totalLayout.Children.Add(totalLabel);
                content.Children.Add(totalLayout);

                var countLayout = new HorizontalStackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = 10
                };
                Grid.SetRow(countLayout, 5);

                var countLabel = CreateCenteredLabel("FontSizeNormal");
                // The count is put into fixed text, so 12 shows as "12 transactions".
                countLabel.SetBinding(Label.TextProperty, new Binding("RealTimeData.SessionSalesOrderCount", stringFormat: "{0} transactions"));
                countLabel.VerticalTextAlignment = TextAlignment.End;
                countLayout.Children.Add(countLabel);
                content.Children.Add(countLayout);

                var footerLayout = new HorizontalStackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Spacing = 10
                };
                // The footer is left-aligned in row 7, and versionLabel takes the right end of the
                // same row.
                Grid.SetRow(footerLayout, 7);

                var dateLabel = CreateCenteredLabel("FontSizeMicro");
                dateLabel.Margin = new Thickness(10, 0, 0, 0);
                // A bare "{0}" format uses the value's default string form under the current
                // culture.
                dateLabel.SetBinding(Label.TextProperty, new Binding("RealTimeData.Date", stringFormat: "{0}"));
                dateLabel.VerticalTextAlignment = TextAlignment.End;
                footerLayout.Children.Add(dateLabel);

                var infoLabel = CreateCenteredLabel("FontSizeMicro");
                // The path is "Info" on the item itself, not UserStore.Info.
                infoLabel.SetBinding(Label.TextProperty, "Info");
                infoLabel.VerticalOptions = LayoutOptions.End;
                footerLayout.Children.Add(infoLabel);

                content.Children.Add(footerLayout);

                var versionLabel = new Label
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    Padding = new Thickness(0),
                    FontSize = (double)FindResource("FontSizeMicro"),
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.End
                };
                Grid.SetRow(versionLabel, 7);
                versionLabel.SetBinding(Label.TextProperty, "UserStore.Version");
                content.Children.Add(versionLabel);

                var importDateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(importDateLabel, 6);
                // The format gives day/month/two-digit year and 24-hour time inside the fixed
                // French prefix.
                importDateLabel.SetBinding(Label.TextProperty,
                    new Binding("RealTimeData.NextConfigObjectImportDate", stringFormat: "(Maj produit {0:dd/MM/yy HH:mm})"));
                // Visibility depends on the same property through ObjectToBoolConverter, so the
                // label can be hidden while the date text above is still bound.
                importDateLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("RealTimeData.NextConfigObjectImportDate", converter: (IValueConverter)FindResource("ObjectToBoolConverter")));
                content.Children.Add(importDateLabel);

                // The card's content is assigned only after every child has been added to the
                // content grid.
                card.Content = content;
                container.Children.Add(card);
                return container;
            }

            /// <summary>
            /// Base for plain word-wrapped labels centred horizontally. Callers adjust vertical
            /// alignment or margin after it returns.
            /// </summary>
            private Label CreateCenteredLabel(string fontSizeKey)
            {
                return new Label
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    FontSize = (double)FindResource(fontSizeKey),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                };
            }

            /// <summary>
            /// The page's own resources win over application-level entries that have the same key.
            /// If neither has the key, the application ResourceDictionary indexer throws
            /// KeyNotFoundException. A null value stored under the key is returned as it is and
            /// fails at the caller's cast for value types such as double.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }
        }
    }
}
