/*
 * Builds, in code, the card template for each user task in the dialog's list.
 * CreateUserTaskTemplate returns a DataTemplate whose factory assembles a bordered two-column,
 * three-row grid. Begin and end times sit on the top row, a separator in the middle, and duration
 * and gross cost on the bottom row. Caption and value labels come from two small factories, and
 * styles, colors and converters are looked up through FindResource. Tapping a card sends its bound
 * item to the edit command of the nearest ancestor UserTaskListDialogModel.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Brimera.Objects;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views;

public partial class UserTaskListDialog : ContentPage
{

    private DataTemplate CreateUserTaskTemplate()
    {
        // The factory lambda builds new elements on each call, so every card gets its own border,
        // grid and gesture recognizer rather than sharing instances.
        return new DataTemplate(() =>
        {
            var border = new Border
            {
                Style = (Style)FindResource("CardBorder"),
                Shadow = new Shadow
                {
                    Brush = new SolidColorBrush(new Color(0f, 0f, 0f, 0.2f)),
                    Radius = 15f,
                    Offset = new Point(0d, 180d)
                }
            };

            // The top and bottom rows are 30 units tall on phones and 60 elsewhere, while the
            // fixed 10-unit middle row holds only the separator.
            var outerRowHeight = DeviceInfo.Idiom == DeviceIdiom.Phone ? 30 : 60;

            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star)
                },
                RowDefinitions =
                {
                    new RowDefinition(outerRowHeight),
                    new RowDefinition(10),
                    new RowDefinition(outerRowHeight)
                }
            };
            grid.Behaviors.Add(new PressTouchBehavior());

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The card's own binding context is the task item, so the command is looked up on the
            // ancestor binding context of type UserTaskListDialogModel, and binding "." passes the
            // item itself as the parameter.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowUserTaskEditCommand",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UserTaskListDialogModel))));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tap);

            // Start
            var beginStack = new VerticalStackLayout();
            beginStack.Children.Add(CreateCaptionLabel("Début", false));
            var beginValue = CreateValueLabel(false);
            // The backslash makes 'h' a literal, so a time of 14:05 is shown as 14h05.
            beginValue.SetBinding(Label.TextProperty, new Binding("BeginDate", stringFormat: "{0:HH\\hmm}"));
            beginStack.Children.Add(beginValue);
            // No row or column is set, so this stack takes the grid default of row 0, column 0.
            grid.Children.Add(beginStack);

            // End
            var endStack = new VerticalStackLayout { HorizontalOptions = LayoutOptions.End };
            Grid.SetColumn(endStack, 1);
            endStack.Children.Add(CreateCaptionLabel("Fin", true));
            var endValue = CreateValueLabel(true);
            // A null EndDate shows the fixed text from TargetNullValue instead of a formatted
            // time.
            endValue.SetBinding(Label.TextProperty, new Binding("EndDate", stringFormat: "{0:HH\\hmm}")
            {
                TargetNullValue = "Service en cours"
            });
            endStack.Children.Add(endValue);
            grid.Children.Add(endStack);

            // Separator
            var separator = new BoxView
            {
                Color = (Color)FindResource("Gray200"),
                HeightRequest = 1d,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumnSpan(separator, 2);
            Grid.SetRow(separator, 1);
            grid.Children.Add(separator);

            // Duration
            var durationStack = new VerticalStackLayout();
            Grid.SetRow(durationStack, 2);
            durationStack.Children.Add(CreateCaptionLabel("Durée", false));
            var durationValue = CreateValueLabel(false);
            durationValue.SetBinding(Label.TextProperty, new Binding("DurationString"));
            durationStack.Children.Add(durationValue);
            grid.Children.Add(durationStack);

            // Gross cost
            var costStack = new VerticalStackLayout { HorizontalOptions = LayoutOptions.End };
            Grid.SetRow(costStack, 2);
            Grid.SetColumn(costStack, 1);
            // The whole cost block's visibility follows CurrentAmount through the
            // DecimalNullOrEmptyToBoolConverter resource, while the value label formats the amount
            // with the C currency specifier.
            costStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentAmount",
                converter: (IValueConverter)FindResource("DecimalNullOrEmptyToBoolConverter")));
            costStack.Children.Add(CreateCaptionLabel("Coût (brut) total", true));
            var costValue = CreateValueLabel(true);
            costValue.SetBinding(Label.TextProperty, new Binding("CurrentAmount", stringFormat: "{0:C}"));
            costStack.Children.Add(costValue);
            grid.Children.Add(costStack);

            border.Content = grid;
            return border;
        });
    }

    /// <summary>
    /// When alignEnd is true, the label is pushed to the right edge, matching the right-aligned
    /// stacks in column 1.
    /// </summary>
    private Label CreateCaptionLabel(string text, bool alignEnd)
    {
        var label = new Label
        {
            Style = (Style)FindResource("KioskSettingsLabelStyle"),
            TextColor = (Color)FindResource("Gray400"),
            Text = text
        };
        if (alignEnd)
            label.HorizontalOptions = LayoutOptions.End;
        return label;
    }

    private Label CreateValueLabel(bool alignEnd)
    {
        var label = new Label
        {
            Style = (Style)FindResource("KioskSettingsLabelStyle"),
            FontAttributes = FontAttributes.Bold
        };
        if (alignEnd)
            label.HorizontalOptions = LayoutOptions.End;
        return label;
    }

    /// <summary>
    /// Page resources take precedence over application resources with the same key. If neither
    /// holds the key, or there is no current application, null is returned.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }
}
