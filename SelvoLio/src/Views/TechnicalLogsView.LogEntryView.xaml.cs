/*
 * Builds one log-entry row in code as a Grid of six fixed or star columns and three rows, whose
 * labels and accent bar bind by string path to AccentColor, Timestamp, Level, LevelColor, Message
 * and Exception on whatever binding context the row receives. Fonts come from the caller, while
 * colors and a converter are looked up in the page's Resources, so those keys must exist when the
 * method runs.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TechnicalLogsView : ContentPage
{

    /// <summary>
    /// Each call returns a new, independent row; the two font sizes set the message and header text
    /// and the smaller exception text respectively.
    /// </summary>
    private Grid CreateLogEntryView(double fontSizeNormal, double fontSizeSmall)
    {
        var row = new Grid
        {
            ColumnSpacing = 0
        };
        // Columns run: 3-unit accent bar, 10-unit gap, 80-unit timestamp, 44-unit level,
        // star-sized message taking the remaining width, 10-unit right padding.
        row.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(3)));
        row.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(10)));
        row.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(80)));
        row.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(44)));
        row.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        row.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(10)));
        // Row 0 holds the header line, row 1 the optional exception text, row 2 a 1-unit
        // separator.
        row.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        row.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        row.RowDefinitions.Add(new RowDefinition(new GridLength(1)));

        var accentBar = new BoxView();
        // Spanning two rows lets the bar run beside any exception text but stop above the
        // separator.
        Grid.SetRowSpan(accentBar, 2);
        Grid.SetColumn(accentBar, 0);
        accentBar.SetBinding(BoxView.ColorProperty, "AccentColor");
        row.Children.Add(accentBar);

        var timestampLabel = new Label
        {
            Margin = new Thickness(0, 9),
            FontFamily = "CourierNew",
            FontSize = fontSizeNormal,
            TextColor = (Color)Resources["Gray400"]
        };
        Grid.SetColumn(timestampLabel, 2);
        // Only time of day is shown, so a timestamp at 14:05:09 displays as "14:05:09" with no
        // date.
        timestampLabel.SetBinding(Label.TextProperty, new Binding("Timestamp", stringFormat: "{0:HH:mm:ss}"));
        row.Children.Add(timestampLabel);

        var levelLabel = new Label
        {
            Margin = new Thickness(0, 9),
            FontAttributes = FontAttributes.Bold,
            FontFamily = "CourierNew",
            FontSize = fontSizeNormal
        };
        Grid.SetColumn(levelLabel, 3);
        levelLabel.SetBinding(Label.TextProperty, "Level");
        levelLabel.SetBinding(Label.TextColorProperty, "LevelColor");
        row.Children.Add(levelLabel);

        var messageLabel = new Label
        {
            Margin = new Thickness(0, 9),
            FontSize = fontSizeNormal,
            LineBreakMode = LineBreakMode.WordWrap,
            MaxLines = 4
        };
        Grid.SetColumn(messageLabel, 4);
        messageLabel.SetBinding(Label.TextProperty, "Message");
        // The first color applies in the light theme and the second in the dark theme.
        messageLabel.SetAppThemeColor(Label.TextColorProperty, (Color)Resources["Gray900"], (Color)Resources["Gray100"]);
        row.Children.Add(messageLabel);

        var exceptionLabel = new Label
        {
            Margin = new Thickness(0, 0, 0, 9),
            FontFamily = "CourierNew",
            FontSize = fontSizeSmall,
            LineBreakMode = LineBreakMode.WordWrap,
            MaxLines = 8,
            TextColor = (Color)Resources["Gray500"]
        };
        Grid.SetRow(exceptionLabel, 1);
        Grid.SetColumn(exceptionLabel, 4);
        // Visibility comes from the Exception value passed through the page's converter resource.
        exceptionLabel.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("Exception", converter: (StringNullOrEmptyToBoolConverter)Resources["StringNullOrEmptyToBoolConverter"]));
        exceptionLabel.SetBinding(Label.TextProperty, "Exception");
        row.Children.Add(exceptionLabel);

        var separator = new BoxView();
        Grid.SetRow(separator, 2);
        // Spanning all six columns draws the divider under the full row width.
        Grid.SetColumnSpan(separator, 6);
        separator.SetAppThemeColor(BoxView.ColorProperty, (Color)Resources["Gray100"], (Color)Resources["Gray750"]);
        row.Children.Add(separator);

        return row;
    }
}
