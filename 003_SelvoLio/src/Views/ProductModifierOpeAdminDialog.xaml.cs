using SelvoLio.Behaviors;
using SelvoLio.Controls;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views;

public partial class ProductModifierOpeAdminDialog : ContentPage
{ 
    public ProductModifierOpeAdminDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Binding paths are strings resolved at runtime against the page's binding context.
    /// </summary>
    private void InitializeComponent()
    {
        SetBinding(TitleProperty, "Title");
        this.SetAppTheme(BackgroundColorProperty, FindResource("OpacityLight"), FindResource("OpacityDark"));
        Shell.SetNavBarIsVisible(this, false);

        var labelStyle = new Style(typeof(Label));
        labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
        labelStyle.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? FindResource("FontSizeNormal") : FindResource("FontSizeMedium")
        });
        Resources.Add("ProductModifierOpeAdminDialogModelLabelStyle", labelStyle);

        var borderLikeButtonStyle = new Style(typeof(Button));
        borderLikeButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
        borderLikeButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Colors.Black });
        borderLikeButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Colors.Gray });
        borderLikeButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
        borderLikeButtonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        borderLikeButtonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(12, 6) });
        borderLikeButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 34d });
        Resources.Add("BorderLikeButtonStyle", borderLikeButtonStyle);

        var border = new Border
        {
            Padding = new Thickness(0),
            HorizontalOptions = LayoutOptions.Fill,
            HeightRequest = 630,
            MaximumWidthRequest = 650,
            MinimumWidthRequest = 360,
            Style = FindResource("FormBorderStyle") as Style
        };
        border.SetBinding(View.VerticalOptionsProperty, "VerticalOptions");

        var mainGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(72)),
                new RowDefinition(GridLength.Star)
            }
        };

        // Header
        var headerGrid = new Grid
        {
            Style = FindResource("HeaderGridStyle") as Style,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(new GridLength(60))
            },
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(40))
            }
        };

        var backButton = new Button { Style = FindResource("HeaderGoBackwardButtonStyle") as Style };
        backButton.SetBinding(Button.CommandProperty, "ValidCommand");
        Grid.SetRowSpan(backButton, 2);
        headerGrid.Add(backButton);

        var titleLabel = new Label { Style = FindResource("LabelDialogTitleStyle") as Style };
        titleLabel.SetBinding(Label.TextProperty, "Title");
        var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayViewModelNameCommand");
        titleLabel.GestureRecognizers.Add(titleTap);
        headerGrid.Add(titleLabel, 2);

        var productNameLabel = new Label { HorizontalOptions = LayoutOptions.Center };
        productNameLabel.SetBinding(Label.TextProperty, "Product.Name");
        headerGrid.Add(productNameLabel, 2, 1);

        var helpButton = new Button
        {
            WidthRequest = 48,
            Margin = new Thickness(0, 0, 10, 0),
            Style = FindResource("TransparentButton") as Style
        };
        helpButton.SetBinding(Button.CommandProperty, "ShowHelpCommand");
        helpButton.SetAppTheme<ImageSource>(Button.ImageSourceProperty, "point_interrogation_noir.png", "point_interrogation_blanc.png");
        Grid.SetRowSpan(helpButton, 2);
        headerGrid.Add(helpButton, 3);

        var optionsButton = new Button { Style = FindResource("HeaderOptionsButtonStyle") as Style };
        optionsButton.SetBinding(Button.CommandProperty, "ShowOptionsCommand");
        Grid.SetRowSpan(optionsButton, 2);
        headerGrid.Add(optionsButton, 4);

        mainGrid.Add(headerGrid);

        // Modifiers list
        var listGrid = new Grid { Margin = new Thickness(10, 0) };
        var modifiersView = new CollectionView
        {
            SelectionMode = SelectionMode.None,
            ItemTemplate = new DataTemplate(LoadDataTemplate)
        };
        modifiersView.SetBinding(ItemsView.ItemsSourceProperty, "ProductModifiers");
        listGrid.Add(modifiersView);
        mainGrid.Add(listGrid, 0, 1);

        // Help
        var helpGrid = new Grid { BackgroundColor = new Color(1f, 1f, 1f, 1f) };
        helpGrid.SetBinding(VisualElement.IsVisibleProperty, "HelpVisible");
        var helpStack = new VerticalStackLayout { Padding = new Thickness(10), Spacing = 10 };
        string[] helpTexts =
        {
            "Pour ajouter des options, c'est 'Menu Hamburger' > 'Ajouter une option'. Il est possible d'ajouter plusieurs fois la même option.",
            "Libellé : Le titre et la description à afficher à l'utilisateur. (Par défaut, c'est le nom de l'option).",
            "Min sélection : Correspond au nombre minimal de produit qui doit posséder une quantité. Ex : Si 'Min sélection' = 1, alors au moins 1 produit parmi ceux proposés doit posséder une quantité.",
            "Max sélection : Correspond au nombre maximal de produits possédant une quantité. La valeur -1 permet de ne pas définir de maximum. Ex : Si 'Max sélection' = 1 alors 1 seul produit devra posséder une quantité parmis ceux proposés.",
            "Qté incluse : Quantité incluse dans le prix, au-delà, un supplément sera appliqué à chaque ajout.",
            "Prix supp : Prix supplémentaire à ajouter à chaque produit ajouté au-delà de la quantité incluse. Si 0 alors c'est le prix formule qui fera fois, sinon c'est le prix définis ici + le prix formule.",
            "Qté produit : Quantité par défaut de chaque produit proposé dans l'option.",
            "Min produit : Quantité minimum pour chaque produit proposé dans l'option.",
            "Max produit : Quantité maximal pour chaque produit proposé dans l'option.",
            "Ex :\nPour définir la composition d'un burger et permettre d'enlever certains ingrédients : Min sélection = 0, Max sélection = -1, Qté produit = 1, Min produit = 0 et Max produit = 1",
            "Pour définir un supplément de 50 cts au-delà de 2 produits : Min sélection = 0, Max sélection = -1, Qté incluse = 2, Prix supp = 0.50, Qté produit = 0, Min produit = 0 et Max produit = 1",
            "Pour définir un choix obligatoire : Min sélection = 1, Max sélection = 1, Qté produit = 0, Min produit = 0 et Max produit = 1"
        };
        foreach (var helpText in helpTexts)
        {
            helpStack.Add(new Label { Text = helpText });
        }
        helpGrid.Add(new ScrollView { Content = helpStack });
        mainGrid.Add(helpGrid, 0, 1);

        // Options menu
        var optionsOverlay = new Grid();
        optionsOverlay.SetAppTheme(VisualElement.BackgroundColorProperty, FindResource("OpacityLight"), FindResource("OpacityDark"));
        optionsOverlay.SetBinding(VisualElement.IsVisibleProperty, "OptionsVisible");
        var overlayTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        overlayTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowOptionsCommand");
        optionsOverlay.GestureRecognizers.Add(overlayTap);
        Grid.SetRowSpan(optionsOverlay, 3);

        var menuGrid = new Grid
        {
            HorizontalOptions = LayoutOptions.End,
            Style = FindResource("MenuGrid") as Style,
            WidthRequest = 360
        };
        var menuStack = new StackLayout { Margin = new Thickness(10) };
        menuStack.Add(CreateMenuItem("AddProductModifierCommand", "plus_noir.png", "plus_blanc.png", "Ajouter une option"));
        menuStack.Add(CreateMenuItem("ReOrderProductModifierCommand", "trier_noir.png", "trier_blanc.png", "Re-Ordonner"));
        menuGrid.Add(menuStack, 0, 0);
        optionsOverlay.Add(menuGrid);
        mainGrid.Add(optionsOverlay, 0, 1);

        border.Content = mainGrid;
        Content = border;
    }

    private static ContentView CreateMenuItem(string commandPath, string lightIcon, string darkIcon, string text)
    {
        var menuItem = new ContentView { Padding = new Thickness(0), HeightRequest = 60 };
        menuItem.Behaviors.Add(new PressTouchBehavior());
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        // Resolved against the binding context inherited from the page, so commandPath must name a
        // command on the page's view model.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        menuItem.GestureRecognizers.Add(tap);

        var itemGrid = new Grid
        {
            Margin = new Thickness(0, 0, 0, 0),
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star)
            }
        };
        var icon = new Image { Style = FindResource("ImageMenuOption") as Style };
        // The first icon shows in the light theme, the second in dark.
        icon.SetAppTheme<ImageSource>(Image.SourceProperty, lightIcon, darkIcon);
        itemGrid.Add(icon);
        itemGrid.Add(new Label { Style = FindResource("LabelMenuOption") as Style, Text = text });

        menuItem.Content = itemGrid;
        return menuItem;
    }

    private static object? FindResource(string key)
    {
        // Returns null when no application is running or the key is absent, so a missing key
        // leaves the default look instead of throwing.
        return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value) ? value : null;
    }

}
