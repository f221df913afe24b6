/*
 * Builds, entirely in C# markup, the overlay that shows one user task: a header band with a title
 * and a cancel action, then a single column of caption-and-value rows for the task's image, name,
 * dates, status, totals and hourly rate. The constructor calls GenerateContent once, and the
 * returned tree becomes the view's Content. Every binding names the view model as its explicit
 * source, so the view never relies on BindingContext. Values are reached through paths such as
 * UserTaskModel.Name and ColorPalette.Primary, so both the data and the colours come from the same
 * view model instance. Three taps route back to it as commands: DisplayViewModelNameCommand,
 * CancelCommand and ChangeStatutCommand.
 */
using System.Diagnostics.CodeAnalysis;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;

namespace SelvoLio.Views;

public partial class UserTaskListOverlayView : ContentView
{
    /// <summary>
    /// The attribute turns off analyzer rule CA1305 for this constructor only. It does not change
    /// how any value is formatted at run time.
    /// </summary>
    [SuppressMessage("Formatting", "CA1305:Specify IFormatProvider", Justification = "Used with a single currency")]
    public UserTaskListOverlayView(UserTaskListOverlayViewModel viewModel)
    {
        // The content is built once, here. Later changes reach the screen only through the
        // bindings, which target the given view model directly, so replacing BindingContext
        // afterwards has no effect on what is shown.
        Content = GenerateContent(viewModel);
    }

    /// <summary>
    /// Returns the whole tree in one expression. Row and column indices are set with the Row,
    /// Column and ColumnSpan extensions, so they must match the definitions on the inner grid:
    /// fourteen rows (0 to 13) and three columns, with content placed in column 1.
    /// </summary>
    private View GenerateContent(UserTaskListOverlayViewModel viewModel)
    {
        // Builds one composite format string shared by all three timestamp labels. It joins the
        // culture's short date pattern and long time pattern inside "{0:...}". For example,
        // "dd/MM/yyyy" and "HH:mm:ss" give "{0:dd/MM/yyyy HH:mm:ss}", so a bound DateTime renders
        // as one string.
        var dateTimeFormat = "{0:" + AppContext.Culture.DateTimeFormat.ShortDatePattern + " " + AppContext.Culture.DateTimeFormat.LongTimePattern + "}";

        // The outer grid only carries the background style and holds the single card grid. The
        // card's own BackgroundColor is bound to ColorPalette.Surface at its closing brace.
        return new Grid
        {
            Style = AppSCStyle.StyleList["BackgroundGridStyle"],

            Children =
            {
                // CurrentBlock
                new Grid
                {
                    // RowSpacing is 0, so the rows sit flush and only the fixed 4-unit delimiter
                    // row separates header from body. The two 30-unit outer columns act as side
                    // margins. ColumnSpacing adds DelimiterSize between all three columns.
                    Style = AppSCStyle.StyleList["SurfaceGridSCStyle"],
                    RowSpacing = 0,
                    ColumnSpacing = AppSCStyle.DelimiterSize,

                    RowDefinitions = Rows.Define(
                        Auto,   // Header
                        4,      // Delimiter
                        Auto,   // Field1
                        Auto,   // Field2
                        Auto,   // Field3
                        Auto,   // Field4
                        Auto,   // Field5
                        Auto,   // Field6
                        Auto,   // Field7
                        Auto,   // Field8
                        Auto,   // Field9
                        Auto,   // Button declaration
                        Auto,   // Field10
                        Auto),  // Field11

                    ColumnDefinitions = Columns.Define(
                        30,     // Delimiter
                        Star,   // Field
                        30),    // Delimiter

                    Children =
                    {
                        // CurrentBlock.Header
                        new Grid
                        {
                            // In the header, the title takes the Star column and Cancel takes an
                            // Auto column sized to its text, so a long title is squeezed before
                            // the cancel label is. The header grid and the title border both bind
                            // their background to ColorPalette.Primary, so the band looks
                            // continuous.
                            ColumnSpacing = AppSCStyle.DelimiterSize,
                            VerticalOptions = LayoutOptions.Center,

                            ColumnDefinitions = Columns.Define(
                                Star,
                                Auto),

                            Children =
                            {
                                // Header.Title
                                new Border
                                {
                                    // The label's text and text colour are both bound, so changing
                                    // the view model's Title or palette updates the header in
                                    // place. The tap gesture sits on the Border, not the label, so
                                    // the whole Star cell, including the empty space, triggers
                                    // DisplayViewModelNameCommand.
                                    Content = new Label
                                    {
                                        Style = AppSCStyle.TitleMediumBoldPrimarySCStyle
                                    }.Bind(Label.TextProperty, "Title", source: viewModel)
                                    .Bind(Label.TextColorProperty, "ColorPalette.OnPrimary", source: viewModel)
                                    .CenterVertical().Start()
                                }.Bind(VisualElement.BackgroundColorProperty, "ColorPalette.Primary", source: viewModel).Column(0)
                                .BindTapGesture("DisplayViewModelNameCommand", commandSource: viewModel),

                                // Header.Cancel
                                new Border
                                {
                                    Content = new Label
                                    {
                                        Style = AppSCStyle.TitleMediumBoldPrimarySCStyle,
                                        Text = CommonResources.ButtonCancel
                                    }.Bind(Label.TextColorProperty, "ColorPalette.OnPrimary", source: viewModel).Center()
                                }.Column(1)
                                .BindTapGesture("CancelCommand", commandSource: viewModel)
                            }
                        }.Bind(VisualElement.BackgroundColorProperty, "ColorPalette.Primary", source: viewModel).Row(0).ColumnSpan(3),

                        // Delimiter
                        new BoxView().Bind(BoxView.ColorProperty, "ColorPalette.OnPrimary", source: viewModel).Height(4).Row(1).ColumnSpan(3),

                        // Field1.Value
                        new Image
                        {
                            Aspect = Aspect.AspectFit
                        }.Bind(Image.SourceProperty, "UserTaskModel.ImageSource", source: viewModel).Row(2).Column(1),

                        // Field2
                        new VerticalStackLayout
                        {
                            Spacing = 5,

                            Children =
                            {
                                new Label
                                {
                                    // Each field below follows the same pattern: a small caption
                                    // from the resource strings over a bold value bound through
                                    // UserTaskModel. Path bindings like this refresh when the view
                                    // model or the model raises a change for a segment of the
                                    // path, provided they implement INotifyPropertyChanged.
                                    Style = AppSCStyle.TitleSmallSCStyle,
                                    Text = CommonResources.Name
                                }.Center(),

                                new Label
                                {
                                    Style = AppSCStyle.TitleMediumBoldSCStyle
                                }.Bind(Label.TextProperty, "UserTaskModel.Name", source: viewModel).Center()
                            }
                        }.Row(3).Column(1),

                        // Field3
                        new VerticalStackLayout
                        {
                            Spacing = 5,

                            Children =
                            {
                                new Label
                                {
                                    // Unlike the other captions, this one binds its colour to
                                    // ColorPalette.OnSurface. The value uses the shared
                                    // dateTimeFormat, so BeginDate appears with the culture's date
                                    // and time patterns from the top of the method.
                                    Style = AppSCStyle.TitleSmallSCStyle,
                                    Text = SelvoLio.Resources.Strings.Resources.TimestampRaw
                                }.Bind(Label.TextColorProperty, "ColorPalette.OnSurface", source: viewModel).Center(),

                                new Label
                                {
                                    Style = AppSCStyle.TitleMediumBoldSCStyle
                                }.Bind(Label.TextProperty, "UserTaskModel.BeginDate", stringFormat: dateTimeFormat, source: viewModel).Center()
                            }
                        }.Row(4).Column(1),

                        // Field4
                        new VerticalStackLayout
                        {
                            Spacing = 5,

                            Children =
                            {
                                new Label
                                {
                                    // No StringFormat is given, so the status value is shown as
                                    // the binding converts it to text.
                                    Style = AppSCStyle.TitleSmallSCStyle,
                                    Text = SelvoLio.Resources.Strings.Resources.Status
                                }.Center(),

                                new Label
                                {
                                    Style = AppSCStyle.TitleMediumBoldSCStyle
                                }.Bind(Label.TextProperty, "UserTaskModel.UserTaskStatus", source: viewModel).Center()
                            }
                        }.Row(5).Column(1),

                        // Field5
                        new VerticalStackLayout
                        {
                            Spacing = 5,

                            Children =
                            {
                                new Label
                                {
                                    // Same caption-over-value layout as the rows above, placed in
                                    // row 6.
                                    Style = AppSCStyle.TitleSmallSCStyle,
                                    Text = SelvoLio.Resources.Strings.Resources.Association
                                }.Center(),

                                new Label
                                {
                                    Style = AppSCStyle.TitleMediumBoldSCStyle
                                }.Bind(Label.TextProperty, "UserTaskModel.UserTaskStatus", source: viewModel).Center()
                            }
                        }.Row(6).Column(1),

                        // Field6
                        new Border
                        {
                            Content = new VerticalStackLayout
                            {
                                Spacing = 5,

                                Children =
                                {
                                    new Label
                                    {
                                        // This row is set apart: its Border binds the background
                                        // to ColorPalette.Primary, and both labels use the primary
                                        // text style. TotalDurationString is bound without a
                                        // format because the model already supplies the text.
                                        Style = AppSCStyle.TitleMediumBoldPrimarySCStyle,
                                        Text = SelvoLio.Resources.Strings.Resources.TotalWorkedHours
                                    }.Center(),

                                    new Label
                                    {
                                        Style = AppSCStyle.TitleMediumBoldPrimarySCStyle
                                    }.Bind(Label.TextProperty, "UserTaskModel.TotalDurationString", source: viewModel).Center()
                                }
                            }
                        }.Bind(VisualElement.BackgroundColorProperty, "ColorPalette.Primary", source: viewModel).Row(7).Column(1),

                        // Field7
                        new VerticalStackLayout
                        {
                            Spacing = 5,

                            Children =
                            {
                                new Label
                                {
                                    // The "{0:C}" format applies the standard currency specifier
                                    // to TotalCurrentAmount. Symbol, separators and decimals
                                    // therefore follow the culture used for formatting, not a
                                    // fixed layout.
                                    Style = AppSCStyle.TitleSmallSCStyle,
                                    Text = SelvoLio.Resources.Strings.Resources.TotalAmountToPaid
                                }.Center(),

                                new Label
                                {
                                    Style = AppSCStyle.TitleMediumBoldSCStyle
                                }.Bind(Label.TextProperty, "UserTaskModel.TotalCurrentAmount", stringFormat: "{0:C}", source: viewModel).Center()
                            }
                        }.Row(8).Column(1),

                        // Field8
                        new VerticalStackLayout
                        {
                            Spacing = 5,

                            Children =
                            {
                                new Label
                                {
                                    // The only editable field. Its TwoWay binding targets
                                    // HourlyRate on the view model itself, not on UserTaskModel,
                                    // so text typed here flows back through the binding.
                                    // Keyboard.Numeric only selects the on-screen keyboard layout
                                    // and does not restrict what text can be entered. Row 10 then
                                    // shows the validation status, and row 11 is the declare
                                    // button, whose tap runs ChangeStatutCommand.
                                    Style = AppSCStyle.TitleSmallSCStyle,
                                    Text = SelvoLio.Resources.Strings.Resources.HourlyRate
                                }.Center(),

                                new Entry
                                {
                                    Keyboard = Keyboard.Numeric
                                }.Bind(Entry.TextProperty, "HourlyRate", BindingMode.TwoWay, source: viewModel)
                            }
                        }.Row(9).Column(1),

                        // Field9
                        new Label
                        {
                            Style = AppSCStyle.TitleMediumBoldSCStyle
                        }.Bind(Label.TextProperty, "UserTaskModel.UserTaskValidationStatus", source: viewModel).Center().Row(10).Column(1),

                        // Button declaration
                        new Border
                        {
                            Content = new Label
                            {
                                Style = AppSCStyle.TitleMediumBoldPrimarySCStyle,
                                Text = SelvoLio.Resources.Strings.Resources.ButtonDeclare
                            }.Center()
                        }.Row(11).Column(1)
                        .BindTapGesture("ChangeStatutCommand", commandSource: viewModel),

                        // Field10
                        new Border
                        {
                            Content = new VerticalStackLayout
                            {
                                HorizontalOptions = LayoutOptions.Center,
                                Spacing = 5,

                                Children =
                                {
                                    new Label
                                    {
                                        // Rows 12 and 13 are framed Borders whose stroke is bound
                                        // to ColorPalette.Primary and whose background is bound to
                                        // Surface. Both reuse dateTimeFormat: row 12 shows
                                        // BeginDate again, and row 13, in the Border below, shows
                                        // EndDate, so both timestamps share one layout.
                                        Style = AppSCStyle.TitleSmallSCStyle,
                                        Text = SelvoLio.Resources.Strings.Resources.TimestampFormated
                                    }.Center(),

                                    new Label
                                    {
                                        Style = AppSCStyle.TitleMediumBoldSCStyle
                                    }.Bind(Label.TextProperty, "UserTaskModel.BeginDate", stringFormat: dateTimeFormat, source: viewModel)
                                    .Bind(Label.TextColorProperty, "ColorPalette.OnSurface", source: viewModel)
                                    .Center()
                                }
                            }
                        }.Bind(VisualElement.BackgroundColorProperty, "ColorPalette.Surface", source: viewModel)
                        .Bind(Border.StrokeProperty, "ColorPalette.Primary", source: viewModel).Row(12).Column(1),

                        // Field11
                        new Border
                        {
                            Content = new Label
                            {
                                Style = AppSCStyle.TitleMediumBoldSCStyle
                            }.Bind(Label.TextProperty, "UserTaskModel.EndDate", stringFormat: dateTimeFormat, source: viewModel).Center()
                        }.Bind(VisualElement.BackgroundColorProperty, "ColorPalette.Surface", source: viewModel)
                        .Bind(Border.StrokeProperty, "ColorPalette.Primary", source: viewModel).Row(13).Column(1)
                    }
                }.Bind(VisualElement.BackgroundColorProperty, "ColorPalette.Surface", source: viewModel)
            }
        };
    }
}
