/*
 * Builds the daily board page in code: an 80-unit header, a body with a date selector, three
 * totals, a close action and the task list, plus an options overlay whose visibility binds to
 * OptionsVisible. Behavior comes from view-model commands and properties bound by path name.
 * Styles and colors come from FindResource. On phones, sizes shrink and a different date selector
 * shows.
 */
using SelvoLio.Behaviors;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class UserTaskDailyBoardView : ContentPage
{
    /// <summary>
    /// Both date selectors sit in body row 0, and isPhone makes exactly one visible. The overlay is
    /// added last, so it draws over the body.
    /// </summary>
    private void InitializeComponent()
    {
        bool isPhone = DeviceInfo.Idiom == DeviceIdiom.Phone;

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(80)),
                new RowDefinition(GridLength.Star)
            }
        };

        // Header
        var headerGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(80)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(80))
            }
        };
        Grid.SetRow(headerGrid, 0);
        headerGrid.SetValue(VisualElement.BackgroundColorProperty, FindResource("Gray025"));
        headerGrid.SetValue(VisualElement.StyleProperty, FindResource("HeaderGridStyle"));

        var goBackwardButton = new Button { BackgroundColor = Colors.Transparent };
        Grid.SetColumn(goBackwardButton, 0);
        goBackwardButton.SetBinding(Button.CommandProperty, "GoBackwardCommand");
        goBackwardButton.SetValue(VisualElement.StyleProperty, FindResource("HeaderGoBackwardButtonStyle"));
        var goBackwardIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Size = isPhone ? 26d : 36d,
            Color = Colors.Black
        };
        goBackwardIcon.SetValue(FontImageSource.GlyphProperty, FindResource("IconArrowBack"));
        goBackwardButton.ImageSource = goBackwardIcon;
        headerGrid.Children.Add(goBackwardButton);

        var viewModelNameLabel = new Label();
        Grid.SetColumn(viewModelNameLabel, 1);
        viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, "IsViewModelNameVisible");
        viewModelNameLabel.SetValue(VisualElement.StyleProperty, FindResource("LabelViewModelNameStyle"));
        viewModelNameLabel.SetBinding(Label.TextProperty, "ViewModelName");
        headerGrid.Children.Add(viewModelNameLabel);

        var titleLabel = new Label();
        Grid.SetColumn(titleLabel, 1);
        titleLabel.SetValue(VisualElement.StyleProperty, FindResource("LabelTitleStyle"));
        titleLabel.TextColor = Colors.Black;
        titleLabel.Text = "Détail des pointages";
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayViewModelNameCommand");
        titleLabel.GestureRecognizers.Add(titleTap);
        headerGrid.Children.Add(titleLabel);

        var menuButton = new Button { BackgroundColor = Colors.Transparent };
        Grid.SetColumn(menuButton, 2);
        menuButton.SetBinding(Button.CommandProperty, "ShowOptionsCommand");
        menuButton.SetValue(VisualElement.StyleProperty, FindResource("HeaderGoBackwardButtonStyle"));
        var menuIcon = new FontImageSource
        {
            FontFamily = "MaterialIcons",
            Size = isPhone ? 26d : 36d,
            Color = Colors.Black
        };
        menuIcon.SetValue(FontImageSource.GlyphProperty, FindResource("IconMenu"));
        menuButton.ImageSource = menuIcon;
        headerGrid.Children.Add(menuButton);

        rootGrid.Children.Add(headerGrid);

        // Body
        var bodyGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star)
            }
        };
        Grid.SetRow(bodyGrid, 1);

        // Date selector (phone)
        var phoneDateGrid = new Grid
        {
            IsVisible = isPhone,
            Margin = new Thickness(10, 10),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(50)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(50))
            },
            ColumnSpacing = 5,
            HeightRequest = 45
        };
        Grid.SetRow(phoneDateGrid, 0);

        var phonePreviousButton = new Button
        {
            HeightRequest = 45,
            BackgroundColor = Colors.Transparent,
            CornerRadius = 4,
            Padding = new Thickness(0)
        };
        Grid.SetColumn(phonePreviousButton, 0);
        phonePreviousButton.SetBinding(Button.CommandProperty, "SelectPreviousDateCommand");
        phonePreviousButton.FontSize = 18;
        phonePreviousButton.FontAttributes = FontAttributes.Bold;
        phonePreviousButton.Text = "◀";
        phoneDateGrid.Children.Add(phonePreviousButton);

        var phoneDateBorder = new Border
        {
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(5) },
            Padding = new Thickness(5),
            StrokeThickness = 1
        };
        Grid.SetColumn(phoneDateBorder, 1);
        phoneDateBorder.SetValue(VisualElement.BackgroundColorProperty, FindResource("BackgroundSoft"));
        phoneDateBorder.HeightRequest = 45;
        phoneDateBorder.HorizontalOptions = LayoutOptions.Fill;
        var phoneDateLabel = new Label();
        phoneDateLabel.SetBinding(Label.TextProperty, new Binding("CurrentDateTime", stringFormat: "{0: dddd dd MMMM yyyy}"));
        phoneDateLabel.TextColor = Colors.Black;
        phoneDateLabel.FontAttributes = FontAttributes.Bold;
        phoneDateLabel.VerticalOptions = LayoutOptions.Center;
        phoneDateLabel.HorizontalOptions = LayoutOptions.Center;
        phoneDateLabel.FontSize = 13;
        phoneDateBorder.Content = phoneDateLabel;
        phoneDateGrid.Children.Add(phoneDateBorder);

        var phoneNextButton = new Button
        {
            HeightRequest = 45,
            BackgroundColor = Colors.Transparent,
            CornerRadius = 4
        };
        Grid.SetColumn(phoneNextButton, 2);
        phoneNextButton.SetBinding(Button.CommandProperty, "SelectNextDateCommand");
        phoneNextButton.Padding = new Thickness(0);
        phoneNextButton.FontSize = 18;
        phoneNextButton.FontAttributes = FontAttributes.Bold;
        phoneNextButton.Text = "▶";
        phoneDateGrid.Children.Add(phoneNextButton);

        bodyGrid.Children.Add(phoneDateGrid);

        // Date selector (other devices)
        var dateStack = new HorizontalStackLayout
        {
            IsVisible = !isPhone,
            Margin = new Thickness(0, 10),
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 5
        };
        Grid.SetRow(dateStack, 0);

        var previousButton = new Button
        {
            HeightRequest = 45,
            WidthRequest = 60,
            BackgroundColor = Colors.Transparent,
            CornerRadius = 4,
            Padding = new Thickness(0)
        };
        previousButton.SetBinding(Button.CommandProperty, "SelectPreviousDateCommand");
        previousButton.FontSize = 20;
        previousButton.FontAttributes = FontAttributes.Bold;
        previousButton.Text = "◀";
        dateStack.Children.Add(previousButton);

        var dateBorder = new Border
        {
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(5) },
            Padding = new Thickness(5),
            StrokeThickness = 1
        };
        dateBorder.SetValue(VisualElement.BackgroundColorProperty, FindResource("BackgroundSoft"));
        dateBorder.WidthRequest = 500;
        dateBorder.HeightRequest = 45;
        var dateLabel = new Label();
        dateLabel.SetBinding(Label.TextProperty, new Binding("CurrentDateTime", stringFormat: "{0: dddd dd MMMM yyyy}"));
        dateLabel.TextColor = Colors.Black;
        dateLabel.FontAttributes = FontAttributes.Bold;
        dateLabel.VerticalOptions = LayoutOptions.Center;
        dateLabel.HorizontalOptions = LayoutOptions.Center;
        dateLabel.FontSize = 20;
        dateBorder.Content = dateLabel;
        dateStack.Children.Add(dateBorder);

        var nextButton = new Button
        {
            HeightRequest = 45,
            BackgroundColor = Colors.Transparent,
            WidthRequest = 60,
            CornerRadius = 4
        };
        nextButton.SetBinding(Button.CommandProperty, "SelectNextDateCommand");
        nextButton.Padding = new Thickness(0);
        nextButton.FontSize = 20;
        nextButton.FontAttributes = FontAttributes.Bold;
        nextButton.Text = "▶";
        dateStack.Children.Add(nextButton);

        bodyGrid.Children.Add(dateStack);

        // Totals
        var totalsGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star)
            },
            Margin = new Thickness(0, 10, 0, 0),
            ColumnSpacing = 10,
            Padding = new Thickness(16, 10, 16, 5)
        };
        Grid.SetRow(totalsGrid, 1);

        var countBorder = new Border { HeightRequest = 60 };
        Grid.SetColumn(countBorder, 0);
        countBorder.SetValue(VisualElement.BackgroundColorProperty, FindResource("BackgroundSoft"));
        countBorder.StrokeThickness = 1;
        countBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(12) };
        var countStack = new VerticalStackLayout
        {
            Spacing = 2,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        var countTitleLabel = new Label { FontSize = 11 };
        countTitleLabel.SetValue(VisualElement.StyleProperty, FindResource("KioskSettingsLabelStyle"));
        countTitleLabel.Text = isPhone ? "Total pointages" : "Nombre de pointage";
        countTitleLabel.SetValue(Label.TextColorProperty, FindResource("Gray400"));
        countStack.Children.Add(countTitleLabel);
        var countValueLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            TextColor = Colors.Black,
            HorizontalOptions = LayoutOptions.Center
        };
        countValueLabel.SetValue(VisualElement.StyleProperty, FindResource("KioskSettingsLabelStyle"));
        countValueLabel.SetBinding(Label.TextProperty, "UserTaskModels.Count");
        countStack.Children.Add(countValueLabel);
        countBorder.Content = countStack;
        totalsGrid.Children.Add(countBorder);

        var hoursBorder = new Border();
        Grid.SetColumn(hoursBorder, 1);
        hoursBorder.SetValue(VisualElement.BackgroundColorProperty, FindResource("BackgroundSoft"));
        hoursBorder.StrokeThickness = 1;
        hoursBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(12) };
        var hoursStack = new VerticalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 2,
            VerticalOptions = LayoutOptions.Center
        };
        var hoursTitleLabel = new Label
        {
            FontSize = 11,
            HorizontalTextAlignment = TextAlignment.Center
        };
        hoursTitleLabel.SetValue(VisualElement.StyleProperty, FindResource("KioskSettingsLabelStyle"));
        hoursTitleLabel.Text = isPhone ? "Total heures" : SelvoLio.Views.TimeTrackingManager.ManagerDashboardRes.TotalHours;
        hoursTitleLabel.SetValue(Label.TextColorProperty, FindResource("Gray400"));
        hoursStack.Children.Add(hoursTitleLabel);
        var hoursValueLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Colors.Black
        };
        hoursValueLabel.SetValue(VisualElement.StyleProperty, FindResource("KioskSettingsLabelStyle"));
        hoursValueLabel.SetBinding(Label.TextProperty, "Totalhours");
        hoursStack.Children.Add(hoursValueLabel);
        hoursBorder.Content = hoursStack;
        totalsGrid.Children.Add(hoursBorder);

        var costBorder = new Border { HeightRequest = 60 };
        Grid.SetColumn(costBorder, 2);
        costBorder.SetValue(VisualElement.BackgroundColorProperty, FindResource("BackgroundSoft"));
        costBorder.StrokeThickness = 1;
        costBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(12) };
        var costStack = new VerticalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 2,
            VerticalOptions = LayoutOptions.Center
        };
        var costTitleLabel = new Label
        {
            FontSize = 11,
            HorizontalTextAlignment = TextAlignment.Center
        };
        costTitleLabel.SetValue(VisualElement.StyleProperty, FindResource("KioskSettingsLabelStyle"));
        costTitleLabel.Text = SelvoLio.Views.TimeTrackingManager.ManagerDashboardRes.TotalCost;
        costTitleLabel.SetValue(Label.TextColorProperty, FindResource("Gray400"));
        costStack.Children.Add(costTitleLabel);
        var costValueLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center
        };
        costValueLabel.SetValue(VisualElement.StyleProperty, FindResource("KioskSettingsLabelStyle"));
        costValueLabel.SetBinding(Label.TextProperty, new Binding("TotalCost", stringFormat: "{0:C}"));
        costValueLabel.TextColor = Color.FromArgb("#27AE60");
        costStack.Children.Add(costValueLabel);
        costBorder.Content = costStack;
        totalsGrid.Children.Add(costBorder);

        bodyGrid.Children.Add(totalsGrid);

        // Actions
        var actionsGrid = new Grid
        {
            Margin = new Thickness(10),
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto)
            }
        };
        Grid.SetRow(actionsGrid, 2);

        var actionsStack = new HorizontalStackLayout
        {
            Spacing = 5,
            InputTransparent = false,
            ZIndex = 10
        };
        Grid.SetColumn(actionsStack, 2);

        var closeUnfinishedButton = new Button();
        closeUnfinishedButton.SetValue(VisualElement.BackgroundColorProperty, FindResource("Gray200"));
        closeUnfinishedButton.CornerRadius = 10;
        closeUnfinishedButton.Padding = isPhone ? new Thickness(8, 6) : new Thickness(12, 10);
        closeUnfinishedButton.VerticalOptions = LayoutOptions.Center;
        closeUnfinishedButton.SetBinding(Button.CommandProperty, "CloseUnfinishTasksCommand");
        closeUnfinishedButton.Text = "Forcer clotûre pointage";
        closeUnfinishedButton.TextColor = Colors.Black;
        closeUnfinishedButton.FontSize = isPhone ? 11d : 13d;
        closeUnfinishedButton.ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 6);
        closeUnfinishedButton.Shadow = new Shadow
        {
            Brush = Brush.Black,
            Offset = new Point(0, 2),
            Radius = 6f,
            Opacity = 0.15f
        };
        actionsStack.Children.Add(closeUnfinishedButton);
        actionsGrid.Children.Add(actionsStack);

        bodyGrid.Children.Add(actionsGrid);

        // Clock-in list
        var listBorder = new Border
        {
            Margin = new Thickness(10),
            Padding = new Thickness(0),
            StrokeThickness = 0,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
        };
        Grid.SetRow(listBorder, 3);

        var userTaskCollectionView = new CollectionView { HorizontalOptions = LayoutOptions.Fill };
        userTaskCollectionView.SetBinding(ItemsView.ItemsSourceProperty, "UserTaskModels");
        userTaskCollectionView.SelectionMode = SelectionMode.None;
        userTaskCollectionView.VerticalOptions = LayoutOptions.Fill;
        userTaskCollectionView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
        {
            Span = 1,
            HorizontalItemSpacing = 10,
            VerticalItemSpacing = 10
        };
        userTaskCollectionView.ItemTemplate = new DataTemplate(CreateUserTaskItemView);

        var emptyLabel = new Label
        {
            Text = "Aucun pointage en cours",
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Margin = new Thickness(0, 40),
            FontSize = 18,
            TextColor = Colors.Gray
        };
        emptyLabel.SetValue(VisualElement.StyleProperty, FindResource("KioskSettingsLabelStyle"));
        userTaskCollectionView.EmptyView = emptyLabel;

        listBorder.Content = userTaskCollectionView;
        bodyGrid.Children.Add(listBorder);

        rootGrid.Children.Add(bodyGrid);

        // Options menu
        var optionsOverlay = new Grid();
        Grid.SetRow(optionsOverlay, 1);
        optionsOverlay.SetValue(VisualElement.BackgroundColorProperty, FindResource("OpacityLight"));
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, "OptionsVisible");
        var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowOptionsCommand");
        optionsOverlay.GestureRecognizers.Add(overlayTap);

        var menuGrid = new Grid { HorizontalOptions = LayoutOptions.End };
        menuGrid.SetValue(VisualElement.StyleProperty, FindResource("MenuGrid"));
        menuGrid.SetValue(VisualElement.BackgroundColorProperty, FindResource("Gray050"));
        menuGrid.WidthRequest = 300;

        var menuStack = new StackLayout { Margin = new Thickness(10) };
        Grid.SetRow(menuStack, 0);

        var addUserOption = new ContentView
        {
            HeightRequest = 60,
            Padding = new Thickness(0)
        };
        addUserOption.Behaviors.Add(new PressTouchBehavior());
        var addUserTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        addUserTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddUserCommand");
        addUserOption.GestureRecognizers.Add(addUserTap);
        var addUserGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star)
            }
        };
        var addUserImage = new Image { Source = ImageSource.FromFile("plus_noir.png") };
        addUserImage.SetValue(VisualElement.StyleProperty, FindResource("ImageMenuOption"));
        addUserGrid.Children.Add(addUserImage);
        var addUserLabel = new Label();
        Grid.SetColumn(addUserLabel, 1);
        addUserLabel.SetValue(VisualElement.StyleProperty, FindResource("LabelMenuOption"));
        addUserLabel.Text = "Ajouter un pointage";
        addUserGrid.Children.Add(addUserLabel);
        addUserOption.Content = addUserGrid;
        menuStack.Children.Add(addUserOption);

        var exportPdfOption = new ContentView
        {
            HeightRequest = 60,
            Padding = new Thickness(0)
        };
        exportPdfOption.Behaviors.Add(new PressTouchBehavior());
        var exportPdfTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        exportPdfTap.SetBinding(TapGestureRecognizer.CommandProperty, "ExportPDFCommand");
        exportPdfOption.GestureRecognizers.Add(exportPdfTap);
        var exportPdfGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star)
            }
        };
        var exportPdfImage = new Image { Source = ImageSource.FromFile("export_pdf_noir.png") };
        exportPdfImage.SetValue(VisualElement.StyleProperty, FindResource("ImageMenuOption"));
        exportPdfGrid.Children.Add(exportPdfImage);
        var exportPdfLabel = new Label { TextColor = Colors.Black };
        Grid.SetColumn(exportPdfLabel, 1);
        exportPdfLabel.SetValue(VisualElement.StyleProperty, FindResource("LabelMenuOption"));
        exportPdfLabel.Text = "Exporter les pointages courants";
        exportPdfGrid.Children.Add(exportPdfLabel);
        exportPdfOption.Content = exportPdfGrid;
        menuStack.Children.Add(exportPdfOption);

        var refreshOption = new ContentView
        {
            HeightRequest = 60,
            Padding = new Thickness(0)
        };
        refreshOption.Behaviors.Add(new PressTouchBehavior());
        var refreshTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        refreshTap.SetBinding(TapGestureRecognizer.CommandProperty, "RefreshUserTaskCommand");
        refreshOption.GestureRecognizers.Add(refreshTap);
        var refreshGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star)
            }
        };
        var refreshImage = new Image { Source = ImageSource.FromFile("refresh_noir.png") };
        refreshImage.SetValue(VisualElement.StyleProperty, FindResource("ImageMenuOption"));
        refreshGrid.Children.Add(refreshImage);
        var refreshLabel = new Label { TextColor = Colors.Black };
        Grid.SetColumn(refreshLabel, 1);
        refreshLabel.SetValue(VisualElement.StyleProperty, FindResource("LabelMenuOption"));
        refreshLabel.Text = "Refresh";
        refreshGrid.Children.Add(refreshLabel);
        refreshOption.Content = refreshGrid;
        menuStack.Children.Add(refreshOption);

        menuGrid.Children.Add(menuStack);
        optionsOverlay.Children.Add(menuGrid);
        rootGrid.Children.Add(optionsOverlay);

        Content = rootGrid;
    }

    // One running task of the board: photo, name, status, times and amount; a tap opens the task's list.
    private static View CreateUserTaskItemView()
    {
        var layout = new VerticalStackLayout();
        var image = new Image { HeightRequest = 60 };
        image.SetBinding(Image.SourceProperty, nameof(ViewModels.UserTaskModel.ImageSource));
        layout.Children.Add(image);
        foreach (var path in new[] { nameof(ViewModels.UserTaskModel.Name), nameof(ViewModels.UserTaskModel.UserTaskStatus), nameof(ViewModels.UserTaskModel.BeginDate), nameof(ViewModels.UserTaskModel.TotalDurationString), nameof(ViewModels.UserTaskModel.TotalCurrentAmount) })
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, path);
            layout.Children.Add(label);
        }
        var tap = new TapGestureRecognizer();
        // Each item's binding context is its task, so the command is found on the nearest ancestor
        // context of the board view model type. The "." parameter then passes the tapped task.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ViewModels.UserTaskDailyBoardViewModel.ShowUserTaskListCommand), source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ViewModels.UserTaskDailyBoardViewModel))));
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
        layout.GestureRecognizers.Add(tap);
        return layout;
    }

    private object FindResource(string key)
    {
        // Page resources are checked first, so a page key overrides an application key with the
        // same name.
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // A missing key stops page construction here instead of applying a null style or color.
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
