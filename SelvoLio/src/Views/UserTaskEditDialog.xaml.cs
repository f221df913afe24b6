/*
 * Builds a task-editing dialog page entirely in code, binding every displayed value and every
 * action by path to the view model set as its BindingContext. The constructor runs one build
 * method that assembles a header, a form card and a busy overlay, using small factory helpers for
 * tappable grids, rounded borders and styled labels. Resource keys are looked up while the page is
 * built, so the application resources must be loaded before it is constructed.
 */
using Brimera.Objects;
using Label = Microsoft.Maui.Controls.Label;
using SelvoLio.Behaviors;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

public partial class UserTaskEditDialog : ContentPage
{
    public UserTaskEditDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Icon height comes from the device: 24 on a phone or tablet, 34 otherwise. IsAddingMode hides
    /// the delete button, the status block and the proof button but shows the comment field, and
    /// the title needs a double tap to run its command. The busy grid is added after the dialog
    /// border so it draws above it.
    /// </summary>
    private void InitializeComponent()
    {
        this.SetBinding(TitleProperty, "Title");
        this.SetAppTheme<object>(BackgroundColorProperty, FindResource("OpacityLight"), FindResource("OpacityDark"));
        Shell.SetNavBarIsVisible(this, false);

        var sizeImageStyle = new Style(typeof(Image));
        sizeImageStyle.Setters.Add(new Setter
        {
            Property = HeightRequestProperty,
            Value = DeviceInfo.Idiom == DeviceIdiom.Phone || DeviceInfo.Idiom == DeviceIdiom.Tablet ? 24d : 34d
        });
        Resources.Add("SizeImage", sizeImageStyle);

        var inverseBoolConverter = (IValueConverter)FindResource("InverseBoolConverter");

        // Header
        var headerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60))
            },
            Style = (Style)FindResource("HeaderGridStyle")
        };

        var deleteButton = new Button
        {
            WidthRequest = 48,
            BackgroundColor = Colors.Transparent,
            Style = (Style)FindResource("HeaderButtonStyle")
        };
        deleteButton.SetBinding(IsVisibleProperty, new Binding("IsAddingMode", converter: inverseBoolConverter));
        deleteButton.SetBinding(Button.CommandProperty, "DeleteUserTaskCommand");
        deleteButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "delete_noir.png", "delete_blanc.png");
        headerGrid.Children.Add(deleteButton);

        var titleLabel = new Label { Style = (Style)FindResource("LabelDialogTitleStyle") };
        Grid.SetColumn(titleLabel, 1);
        titleLabel.SetBinding(Label.TextProperty, "Title");
        titleLabel.GestureRecognizers.Add(CreateTap("DisplayViewModelNameCommand", 2));
        headerGrid.Children.Add(titleLabel);

        var closeButton = new Button
        {
            HeightRequest = 50,
            BackgroundColor = Colors.Transparent,
            Style = (Style)FindResource("HeaderCloseButtonStyle")
        };
        Grid.SetColumn(closeButton, 2);
        closeButton.SetBinding(Button.CommandProperty, "CancelCommand");
        headerGrid.Children.Add(closeButton);

        // Form
        var formGrid = new Grid
        {
            VerticalOptions = LayoutOptions.Center,
            RowSpacing = 10,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(80)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(80))
            }
        };

        // Assigned user
        var userGrid = CreateTouchGrid("SelectNameKeyboardCommand");
        userGrid.HorizontalOptions = LayoutOptions.Center;
        userGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        userGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        userGrid.Children.Add(new Image { Source = "user_bleu.png", Style = sizeImageStyle });
        var userLabel = CreateValueLabel("UserTask.AffectedUserLogin");
        Grid.SetColumn(userLabel, 1);
        userGrid.Children.Add(userLabel);

        var userBorder = CreateRoundedBorder(15);
        userBorder.MinimumHeightRequest = 80;
        userBorder.MinimumWidthRequest = 180;
        userBorder.VerticalOptions = LayoutOptions.Center;
        userBorder.HorizontalOptions = LayoutOptions.Center;
        userBorder.SetValue(Border.StrokeProperty, FindResource("Indigo500"));
        userBorder.SetValue(BackgroundColorProperty, FindResource("IndigoLight"));
        userBorder.Content = userGrid;
        formGrid.Children.Add(userBorder);

        // Shift status
        var statusStack = new VerticalStackLayout { Spacing = 10 };
        Grid.SetRow(statusStack, 1);
        statusStack.SetBinding(IsVisibleProperty, new Binding("IsAddingMode", converter: inverseBoolConverter));

        var statusCaption = CreateSettingsLabel();
        statusCaption.FontAttributes = FontAttributes.Bold;
        statusCaption.Text = "Période de service";
        statusStack.Children.Add(statusCaption);

        var statusLabel = CreateSettingsLabel();
        statusLabel.SetBinding(Label.TextProperty, new Binding("UserTask.TaskStatus", converter: (IValueConverter)FindResource("EnumToDisplayNameConverter")));

        var statusBorder = CreateRoundedBorder(10);
        statusBorder.Padding = new Thickness(5, 0, 10, 0);
        statusBorder.HeightRequest = 40;
        statusBorder.HorizontalOptions = LayoutOptions.Start;
        statusBorder.SetBinding(BackgroundColorProperty, new Binding("UserTask.TaskStatus", converter: (IValueConverter)FindResource("TaskStatusToBackgroundColorConverter")));
        statusBorder.Content = statusLabel;
        statusStack.Children.Add(statusBorder);
        formGrid.Children.Add(statusStack);

        // Proof
        var proofButton = new Button
        {
            HeightRequest = 54,
            HorizontalOptions = LayoutOptions.End,
            ImageSource = "voir_preuve_bleu.png",
            Style = (Style)FindResource("TransparentButton")
        };
        Grid.SetRow(proofButton, 1);
        proofButton.SetBinding(Button.CommandProperty, "ShowProofDialogCommand");
        proofButton.SetBinding(IsVisibleProperty, new Binding("IsAddingMode", converter: inverseBoolConverter));
        formGrid.Children.Add(proofButton);

        // Start of shift
        var beginDateGrid = CreateFieldGrid("SelectArrivalDateKeyboardCommand", "calendrier_bleu.png", sizeImageStyle,
            CreateValueLabel("UserTask.BeginDate", "{0:dddd dd MMMM yyyy}"));
        beginDateGrid.Margin = new Thickness(10, 0);
        var beginTimeGrid = CreateFieldGrid("SelectArrivalTimeCommand", "horloge_bleu.png", sizeImageStyle,
            CreateValueLabel("ArrivalTime", "{0:hh\\hmm\\m}"));
        formGrid.Children.Add(CreatePeriodGrid(2, "Début de service", beginDateGrid, beginTimeGrid));

        // End of shift
        var endDateGrid = CreateFieldGrid("SelectDepartureDateKeyboardCommand", "calendrier_bleu.png", sizeImageStyle,
            CreateValueLabel("UserTask.EndDate", "{0:dddd dd MMMM yyyy}", "Service en cours"));
        endDateGrid.Margin = new Thickness(10, 0);
        endDateGrid.HorizontalOptions = LayoutOptions.Start;
        var endTimeGrid = CreateFieldGrid("SelectDepartureTimeCommand", "horloge_bleu.png", sizeImageStyle,
            CreateValueLabel("DepartureTime", "{0:hh\\hmm\\m}", "00h00m"));
        formGrid.Children.Add(CreatePeriodGrid(3, "Fin de service", endDateGrid, endTimeGrid));

        // Hourly rate
        var hourlyRateStack = new VerticalStackLayout { HorizontalOptions = LayoutOptions.Start };
        Grid.SetRow(hourlyRateStack, 4);
        hourlyRateStack.Children.Add(CreateCaptionLabel("Taux horaire"));

        var hourlyRateGrid = CreateTouchGrid("SelectHourlyRateKeyboardCommand");
        hourlyRateGrid.Padding = new Thickness(15, 0);
        hourlyRateGrid.Children.Add(CreateValueLabel("UserTask.HourlyRate", "{0:C}"));

        var hourlyRateBorder = CreateRoundedBorder(15);
        hourlyRateBorder.MinimumHeightRequest = 60;
        hourlyRateBorder.MinimumWidthRequest = 650;
        hourlyRateBorder.Content = hourlyRateGrid;
        hourlyRateStack.Children.Add(hourlyRateBorder);
        formGrid.Children.Add(hourlyRateStack);

        // Comment
        var commentGrid = CreateTouchGrid("SelectCommentKeyboardCommand");
        Grid.SetRow(commentGrid, 5);
        commentGrid.Margin = new Thickness(0, 10, 0, 0);
        commentGrid.SetBinding(IsVisibleProperty, "IsAddingMode");
        commentGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
        commentGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
        commentGrid.Children.Add(CreateCaptionLabel("Commentaire  : "));

        var commentBorder = CreateRoundedBorder(15);
        Grid.SetRow(commentBorder, 1);
        commentBorder.MinimumHeightRequest = 60;
        commentBorder.Padding = new Thickness(15, 0);
        commentBorder.MinimumWidthRequest = 620;
        commentBorder.HorizontalOptions = LayoutOptions.Start;
        commentBorder.Content = CreateValueLabel("UserTask.Comment");
        commentGrid.Children.Add(commentBorder);
        formGrid.Children.Add(commentGrid);

        // Validate
        var validButton = new Button
        {
            FontSize = (double)FindResource("FontSizeLarge"),
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Fill,
            Style = (Style)FindResource("OutlineButtonStyle"),
            Text = AppRes.Valid
        };
        Grid.SetRow(validButton, 6);
        validButton.SetBinding(Button.CommandProperty, "ValidCommand");
        formGrid.Children.Add(validButton);

        var cardBorder = new Border
        {
            Style = (Style)FindResource("CardBorder"),
            Content = formGrid
        };
        Grid.SetRow(cardBorder, 1);

        var dialogGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Star)
            },
            Children = { headerGrid, cardBorder }
        };

        var dialogBorder = new Border
        {
            HorizontalOptions = LayoutOptions.Fill,
            MaximumHeightRequest = 860,
            MaximumWidthRequest = 650,
            MinimumHeightRequest = 480,
            MinimumWidthRequest = 360,
            Style = (Style)FindResource("FormBorderStyle"),
            Content = dialogGrid
        };
        dialogBorder.SetBinding(View.VerticalOptionsProperty, "VerticalOptions");

        // Busy overlay
        var busyLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            TextColor = Colors.Silver
        };
        busyLabel.SetBinding(Label.TextProperty, "BusyMessage");

        var busyIndicator = new ActivityIndicator
        {
            HeightRequest = 100,
            WidthRequest = 100,
            Color = Colors.Silver
        };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
        busyIndicator.SetBinding(IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));

        var busyStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            Children =
            {
                busyLabel,
                new Grid
                {
                    HeightRequest = 100,
                    WidthRequest = 100,
                    Children = { busyIndicator }
                }
            }
        };

        var busyGrid = new Grid
        {
            BackgroundColor = Colors.Transparent,
            Children = { busyStack }
        };
        busyGrid.SetBinding(IsVisibleProperty, "IsBusy");

        Content = new Grid
        {
            Children = { dialogBorder, busyGrid }
        };
    }

    private object FindResource(string key)
    {
        // Resources added to this page, such as the image size style, take precedence; any other
        // key falls back to the application dictionary, whose indexer throws if the key is absent
        // there too.
        if (Resources.TryGetValue(key, out var value))
            return value;
        return Application.Current.Resources[key];
    }

    private static TapGestureRecognizer CreateTap(string commandPath, int numberOfTaps)
    {
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = numberOfTaps };
        // The path is resolved against the inherited BindingContext, so the command is only found
        // once the page has a view model.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        return tap;
    }

    private static Grid CreateTouchGrid(string commandPath)
    {
        var grid = new Grid();
        // Each tappable field gets its own behavior instance and a single-tap recognizer.
        grid.Behaviors.Add(new PressTouchBehavior());
        grid.GestureRecognizers.Add(CreateTap(commandPath, 1));
        return grid;
    }

    /// <summary>
    /// Only the shape is set here; stroke and background come from styles or from the caller, as
    /// for the user and status borders.
    /// </summary>
    private static Border CreateRoundedBorder(double cornerRadius)
    {
        return new Border { StrokeShape = new RoundRectangle { CornerRadius = cornerRadius } };
    }

    /// <summary>
    /// Every label in the form starts from this one shared style.
    /// </summary>
    private Label CreateSettingsLabel()
    {
        return new Label { Style = (Style)FindResource("KioskSettingsLabelStyle") };
    }

    private Label CreateCaptionLabel(string text)
    {
        var label = CreateSettingsLabel();
        // Setting the color locally after the style is applied overrides any text color the shared
        // style sets.
        label.SetValue(Label.TextColorProperty, FindResource("Gray400"));
        label.Text = text;
        return label;
    }

    private Label CreateValueLabel(string path, string stringFormat = null, object targetNullValue = null)
    {
        var label = CreateSettingsLabel();
        label.FontAttributes = FontAttributes.Bold;
        // When the bound value is null, the label shows targetNullValue instead, so an unset end
        // date reads as an ongoing shift.
        label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat) { TargetNullValue = targetNullValue });
        return label;
    }

    /// <summary>
    /// The tap recognizer sits on the whole grid, so a tap on the icon or on the value runs the
    /// same command.
    /// </summary>
    private static Grid CreateFieldGrid(string commandPath, string icon, Style iconStyle, Label valueLabel)
    {
        var grid = CreateTouchGrid(commandPath);
        grid.Padding = new Thickness(10, 0);
        grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        grid.Children.Add(new Image { Style = iconStyle, Source = icon });
        Grid.SetColumn(valueLabel, 1);
        grid.Children.Add(valueLabel);
        return grid;
    }

    private Grid CreatePeriodGrid(int row, string caption, Grid dateGrid, Grid timeGrid)
    {
        var grid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star)
            }
        };
        // The row must be one of the Auto rows defined in the form grid.
        Grid.SetRow(grid, row);
        // The caption sits at row 0, column 0; the star column keeps the date and time borders
        // apart.
        grid.Children.Add(CreateCaptionLabel(caption));

        // With the time border's 200 minimum, the two borders claim at least 550 units, within the
        // dialog's 650 maximum width.
        var dateBorder = CreateRoundedBorder(15);
        Grid.SetRow(dateBorder, 1);
        dateBorder.MinimumHeightRequest = 60;
        dateBorder.MinimumWidthRequest = 350;
        dateBorder.Content = dateGrid;
        grid.Children.Add(dateBorder);

        var timeBorder = CreateRoundedBorder(15);
        Grid.SetRow(timeBorder, 1);
        Grid.SetColumn(timeBorder, 2);
        timeBorder.MinimumWidthRequest = 200;
        timeBorder.MinimumHeightRequest = 60;
        timeBorder.Content = timeGrid;
        grid.Children.Add(timeBorder);

        return grid;
    }
}
