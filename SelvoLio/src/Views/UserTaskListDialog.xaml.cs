/*
 * Builds the task-list dialog in code: a header, a summary card with totals and a tappable status
 * badge, arrival, pause and departure cards, a list of task cards, an options overlay and a busy
 * overlay. The constructor sets the view model as BindingContext and then builds the tree, and
 * every string binding path resolves against that inherited model. Styles, colours and converters
 * come from application resources through GetResource. Static helpers build the repeated pieces:
 * command taps, shadows, stat labels, time cards and menu options.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UserTaskListDialog : ContentPage
{
    public UserTaskListDialog(UserTaskListDialogModel vm)
    {
        // The view model is set before the tree is built, so every binding created below resolves
        // against it once Content is assigned.
        BindingContext = vm;
        // Content is assigned only at the end of InitializeComponent, once the whole tree has been
        // built.
        InitializeComponent();
    }

    /// <summary>
    /// This cast throws if BindingContext is later replaced by an object of another type.
    /// </summary>
    public UserTaskListDialogModel ViewModel => (UserTaskListDialogModel)BindingContext;

    /// <summary>
    /// Later children draw on top: the options overlay shares row 1 with the body and covers it,
    /// and the busy overlay is added last to the root so it covers the whole dialog.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "UserTaskListDialogModel";
        SetOpacityBackground(this);
        Shell.SetNavBarIsVisible(this, false);

        var rootGrid = new Grid();

        // Dialog frame
        var dialogBorder = new Border
        {
            MaximumHeightRequest = 860,
            MaximumWidthRequest = 760,
            MinimumHeightRequest = 480,
            MinimumWidthRequest = 360,
        };
        SetResource(dialogBorder, VisualElement.BackgroundColorProperty, "BackgroundSoft");
        SetResource(dialogBorder, VisualElement.StyleProperty, "FormBorderStyle");
        dialogBorder.SetBinding(View.VerticalOptionsProperty, new Binding("VerticalOptions"));

        var dialogGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(60), new RowDefinition(GridLength.Star) }
        };

        // Header
        var headerGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(60), new ColumnDefinition(GridLength.Star), new ColumnDefinition(60) }
        };
        SetResource(headerGrid, VisualElement.StyleProperty, "HeaderGridStyle");

        var backButton = new Button
        {
            BackgroundColor = Colors.Transparent,
            HorizontalOptions = LayoutOptions.Start,
        };
        backButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
        SetResource(backButton, VisualElement.StyleProperty, "HeaderGoBackwardButtonStyle");
        headerGrid.Children.Add(backButton);

        var titleLabel = new Label();
        SetResource(titleLabel, VisualElement.StyleProperty, "LabelDialogTitleStyle");
        Grid.SetColumn(titleLabel, 1);
        titleLabel.SetBinding(Label.TextProperty, new Binding("UserTaskModel.Name"));
        titleLabel.GestureRecognizers.Add(CreateTap("DisplayViewModelNameCommand", 2));
        headerGrid.Children.Add(titleLabel);

        var optionsButton = new Button
        {
            BackgroundColor = Colors.Transparent,
        };
        Grid.SetColumn(optionsButton, 2);
        optionsButton.SetBinding(Button.CommandProperty, new Binding("ShowOptionsCommand"));
        SetResource(optionsButton, VisualElement.StyleProperty, "HeaderOptionsButtonStyle");
        headerGrid.Children.Add(optionsButton);

        dialogGrid.Children.Add(headerGrid);

        // Body
        var bodyGrid = new Grid
        {
            Padding = new Thickness(4),
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) }
        };
        Grid.SetRow(bodyGrid, 1);

        // Summary card
        var summaryCard = new Border
        {
            Margin = new Thickness(5, 0),
            Padding = new Thickness(10),
            MinimumHeightRequest = 150,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(15) },
        };
        SetResource(summaryCard, VisualElement.BackgroundColorProperty, "IndigoPrimary");
        summaryCard.Shadow = CreateShadow(new Color(0f, 0f, 1f, 0.2f), 10);

        var summaryGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star)
            },
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) }
        };

        summaryGrid.Children.Add(CreateStatTitle("Coût (brut) total", 0));

        var totalAmountLabel = CreateStatValue(0);
        totalAmountLabel.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("UserTaskModel.TotalCurrentAmount", converter: (IValueConverter)GetResource("DecimalNullOrEmptyToBoolConverter")));
        totalAmountLabel.SetBinding(Label.TextProperty,
            new Binding("UserTaskModel.TotalCurrentAmount", stringFormat: "{0:C}") { TargetNullValue = "0" });
        summaryGrid.Children.Add(totalAmountLabel);

        summaryGrid.Children.Add(CreateStatTitle("Durée totale", 1));

        var totalDurationLabel = CreateStatValue(1);
        totalDurationLabel.SetBinding(Label.TextProperty, new Binding("UserTaskModel.TotalDurationString"));
        summaryGrid.Children.Add(totalDurationLabel);

        summaryGrid.Children.Add(CreateStatTitle("Taux horaire", 2));

        var hourlyRateLabel = CreateStatValue(2);
        hourlyRateLabel.SetBinding(Label.TextProperty, new Binding("HourlyRate", stringFormat: "{0:C}"));
        summaryGrid.Children.Add(hourlyRateLabel);

        summaryGrid.Children.Add(CreateStatTitle("Status de gestion", 3));

        var statusBorder = new Border
        {
            Padding = new Thickness(6, 2),
            HorizontalOptions = LayoutOptions.Center,
            Margin = new Thickness(10, 0),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) },
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetColumn(statusBorder, 3);
        Grid.SetRow(statusBorder, 2);
        statusBorder.SetBinding(VisualElement.BackgroundColorProperty,
            new Binding("UserTaskModel.UserTaskValidationStatus", converter: (IValueConverter)GetResource("UserTaskValidationStatusToColorConverter")));
        statusBorder.GestureRecognizers.Add(CreateTap("ChangeStatutCommand", 1));

        var statusLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            TextColor = Colors.Gray,
            VerticalOptions = LayoutOptions.Center,
        };
        SetResource(statusLabel, VisualElement.StyleProperty, "KioskSettingsLabelStyle");
        statusLabel.SetBinding(Label.TextProperty,
            new Binding("UserTaskModel.UserTaskValidationStatus", converter: (IValueConverter)GetResource("EnumToDisplayNameConverter")));
        statusBorder.Content = statusLabel;
        summaryGrid.Children.Add(statusBorder);

        summaryCard.Content = summaryGrid;
        bodyGrid.Children.Add(summaryCard);

        // Arrival / pause / departure
        var timesGrid = new Grid
        {
            Margin = new Thickness(5),
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) }
        };
        Grid.SetRow(timesGrid, 1);

        var arrivalCard = CreateTimeCard(0, LayoutOptions.Start);
        var arrivalGrid = new Grid
        {
            Margin = new Thickness(6),
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star) },
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };

        var arrivalTitle = new Label
        {
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.Start,
        };
        SetResource(arrivalTitle, VisualElement.StyleProperty, "KioskSettingsLabelStyle");
        SetResource(arrivalTitle, Label.TextColorProperty, "Gray400");
        arrivalTitle.Text = "Arrivée";
        arrivalGrid.Children.Add(arrivalTitle);

        var arrivalValue = new Label
        {
            FontAttributes = FontAttributes.Bold,
            Margin = new Thickness(0),
            HorizontalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(arrivalValue, 1);
        SetResource(arrivalValue, VisualElement.StyleProperty, "KioskSettingsLabelStyle");
        arrivalValue.SetBinding(Label.TextProperty, new Binding("UserTaskModel.BeginDate", stringFormat: "{0:HH\\:mm}"));
        arrivalGrid.Children.Add(arrivalValue);

        arrivalCard.Content = arrivalGrid;
        timesGrid.Children.Add(arrivalCard);

        var pauseCard = CreateTimeCard(1, LayoutOptions.Center);
        var pauseGrid = new Grid
        {
            Margin = new Thickness(6),
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star) },
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
        };

        var pauseTitle = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
        };
        SetResource(pauseTitle, Label.TextColorProperty, "Gray400");
        SetResource(pauseTitle, VisualElement.StyleProperty, "KioskSettingsLabelStyle");
        pauseTitle.Text = "Pause";
        pauseGrid.Children.Add(pauseTitle);

        var pauseValue = new Label
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
            FontAttributes = FontAttributes.Bold,
        };
        Grid.SetRow(pauseValue, 1);
        SetResource(pauseValue, VisualElement.StyleProperty, "KioskSettingsLabelStyle");
        pauseValue.SetBinding(Label.TextProperty, new Binding("UserTaskModel.TotalPauseDurationString"));
        pauseGrid.Children.Add(pauseValue);

        pauseCard.Content = pauseGrid;
        timesGrid.Children.Add(pauseCard);

        var departureCard = CreateTimeCard(2, LayoutOptions.End);
        var departureGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Star) },
            Margin = new Thickness(6),
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        Grid.SetColumn(departureGrid, 2);

        var departureTitle = new Label
        {
            Margin = new Thickness(0),
        };
        SetResource(departureTitle, Label.TextColorProperty, "Gray400");
        SetResource(departureTitle, VisualElement.StyleProperty, "KioskSettingsLabelStyle");
        departureTitle.Text = "Départ";
        departureGrid.Children.Add(departureTitle);

        var departureValue = new Label
        {
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center,
        };
        Grid.SetRow(departureValue, 1);
        SetResource(departureValue, VisualElement.StyleProperty, "KioskSettingsLabelStyle");
        departureValue.SetBinding(Label.TextProperty,
            new Binding("UserTaskModel.EndDate", stringFormat: "{0:HH\\:mm}") { TargetNullValue = "00:00" });
        departureGrid.Children.Add(departureValue);

        departureCard.Content = departureGrid;
        timesGrid.Children.Add(departureCard);

        bodyGrid.Children.Add(timesGrid);

        // Task entries
        var listBorder = new Border
        {
            StrokeThickness = 2,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) },
            Margin = new Thickness(0, 10),
        };
        Grid.SetRow(listBorder, 2);
        SetResource(listBorder, Border.StrokeProperty, "Indigo500");

        var userTaskList = new CollectionView
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Always,
            SelectionMode = SelectionMode.None,
            VerticalOptions = LayoutOptions.Fill,
            ItemTemplate = CreateUserTaskTemplate(),
        };
        userTaskList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("UserTaskModel.UserTasks"));
        listBorder.Content = userTaskList;
        bodyGrid.Children.Add(listBorder);

        dialogGrid.Children.Add(bodyGrid);

        // Options menu
        var optionsOverlay = new Grid();
        Grid.SetRow(optionsOverlay, 1);
        SetOpacityBackground(optionsOverlay);
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("OptionsVisible"));
        optionsOverlay.GestureRecognizers.Add(CreateTap("ShowOptionsCommand", 1));

        var menuGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
        };
        SetResource(menuGrid, VisualElement.StyleProperty, "MenuGrid");
        menuGrid.WidthRequest = 360;

        var menuStack = new StackLayout
        {
            Margin = new Thickness(10),
        };
        Grid.SetRow(menuStack, 0);
        menuStack.Children.Add(CreateMenuOption("ExportPDFCommand", "export_pdf_noir.png", "export_pdf_blanc.png", "Exporter pointage en cours"));
        menuStack.Children.Add(CreateMenuOption("ChangeStatutCommand", "refresh_noir.png", "refresh_blanc.png", "Changer le statut de gestion"));

        menuGrid.Children.Add(menuStack);
        optionsOverlay.Children.Add(menuGrid);
        dialogGrid.Children.Add(optionsOverlay);

        dialogBorder.Content = dialogGrid;
        rootGrid.Children.Add(dialogBorder);

        // Busy overlay
        var busyGrid = new Grid
        {
            BackgroundColor = Colors.Transparent,
        };
        busyGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

        var busyStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.Center,
        };

        var busyLabel = new Label
        {
            HorizontalOptions = LayoutOptions.Center,
            TextColor = Colors.Silver,
        };
        busyLabel.SetBinding(Label.TextProperty, new Binding("BusyMessage"));
        busyStack.Children.Add(busyLabel);

        var indicatorGrid = new Grid
        {
            HeightRequest = 100,
            WidthRequest = 100,
        };

        var busyIndicator = new ActivityIndicator
        {
            HeightRequest = 100,
            WidthRequest = 100,
            Color = Colors.Silver,
        };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.OneWay));
        busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay));
        indicatorGrid.Children.Add(busyIndicator);

        busyStack.Children.Add(indicatorGrid);
        busyGrid.Children.Add(busyStack);
        rootGrid.Children.Add(busyGrid);

        Content = rootGrid;
    }

    /// <summary>
    /// This returns null when there is no running application or the key is not in its resources.
    /// </summary>
    private static object GetResource(string key)
    {
        // Only application resources are searched, so a key defined only in this page's own
        // Resources still returns null here.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
            return value;
        return null;
    }

    private static void SetResource(BindableObject target, BindableProperty property, string key)
    {
        // A missing resource key sets the property to null rather than leaving it unchanged.
        target.SetValue(property, GetResource(key));
    }

    private static void SetOpacityBackground(VisualElement element)
    {
        // The first color applies in the light theme and the second in the dark theme.
        element.SetAppThemeColor(VisualElement.BackgroundColorProperty,
            (Color)GetResource("OpacityLight"),
            (Color)GetResource("OpacityDark"));
    }

    /// <summary>
    /// The taps value sets how many taps fire the command; the title uses 2, so a single tap on it
    /// does nothing.
    /// </summary>
    private static TapGestureRecognizer CreateTap(string commandPath, int taps)
    {
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = taps };
        // The command path resolves against the tap's inherited BindingContext, which for every
        // caller in this dialog is the dialog model.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath));
        return tap;
    }

    private static Shadow CreateShadow(Color color, double offsetY)
    {
        // The shadow is shifted straight down by offsetY with no horizontal shift: the summary
        // card uses 10 and the time cards use 8.
        return new Shadow
        {
            Brush = new SolidColorBrush(color),
            Radius = 20f,
            Offset = new Point(0, offsetY),
        };
    }

    private static Label CreateStatTitle(string text, int column)
    {
        var label = new Label();
        Grid.SetColumn(label, column);
        SetResource(label, VisualElement.StyleProperty, "LabelDialogTitleStyle");
        label.HorizontalOptions = LayoutOptions.Center;
        // Font size and colour are set as local values after the style, so they override whatever
        // LabelDialogTitleStyle sets for them.
        label.FontSize = 18;
        label.TextColor = Colors.White;
        Grid.SetRow(label, 0);
        label.Text = text;
        return label;
    }

    /// <summary>
    /// Values go in row 1, under the titles that CreateStatTitle places in row 0.
    /// </summary>
    private static Label CreateStatValue(int column)
    {
        var label = new Label();
        SetResource(label, VisualElement.StyleProperty, "LabelDialogTitleStyle");
        label.HorizontalOptions = LayoutOptions.Center;
        label.HeightRequest = 40;
        label.TextColor = Colors.White;
        // Size 36 overrides the style's font size, as with the titles, and stays inside the
        // 40-unit height request.
        label.FontSize = 36;
        Grid.SetColumn(label, column);
        Grid.SetRow(label, 1);
        return label;
    }

    private static Border CreateTimeCard(int column, LayoutOptions horizontalOptions)
    {
        // Each card is a fixed 230 wide inside a star column, so horizontalOptions places it:
        // arrival at the start, pause at the centre, departure at the end.
        var card = new Border
        {
            WidthRequest = 230,
            HorizontalOptions = horizontalOptions,
            BackgroundColor = Colors.White,
            Padding = new Thickness(6),
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(15) },
            Shadow = CreateShadow(new Color(0f, 0f, 0f, 0.2f), 8),
        };
        Grid.SetColumn(card, column);
        return card;
    }

    private static ContentView CreateMenuOption(string commandPath, string lightIcon, string darkIcon, string text)
    {
        var option = new ContentView
        {
            Padding = new Thickness(0),
            HeightRequest = 60,
        };
        // The tap sits on the whole 60-tall option, so tapping either the icon or the text runs
        // the command.
        option.GestureRecognizers.Add(CreateTap(commandPath, 1));

        var optionGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions = { new ColumnDefinition(60), new ColumnDefinition(GridLength.Star) }
        };

        var icon = new Image();
        // The first icon shows in the light theme and the second in the dark theme.
        icon.SetAppTheme<ImageSource>(Image.SourceProperty, lightIcon, darkIcon);
        // The style is applied after the source has been set, so a style that also sets Source
        // would override the theme binding.
        SetResource(icon, VisualElement.StyleProperty, "ImageMenuOption");
        optionGrid.Children.Add(icon);

        var label = new Label();
        SetResource(label, VisualElement.StyleProperty, "LabelMenuOption");
        label.Text = text;
        optionGrid.Children.Add(label);

        option.Content = optionGrid;
        return option;
    }
}
