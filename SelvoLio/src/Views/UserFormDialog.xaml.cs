/*
 * Builds, in code, an edit page for a user: a header with two command buttons and a tappable
 * title, a five-button tab strip, and five stacked panels. Each panel's visibility is bound to one
 * of the view model's selection flags. The constructor stores the caller's callback on the view
 * model and sets the view model as binding context before any content is built, so every binding
 * created in CreateContent resolves against it. Tab buttons pass their own label to
 * SelectTabCommand. Selection fields show a read-only value and run a bound command when tapped,
 * instead of taking typed input.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views;

public partial class UserFormDialog : ContentPage
{
    #region - Fields -

    #endregion

    #region - Initialization -
    public UserFormDialog(UserFormDialogModel viewModel, Action<bool?, Brimera.Objects.User> callback)
    {
        // Nothing in this page invokes the callback; it is only handed to the view model.
        viewModel.Callback = callback;
        BindingContext = viewModel;

        InitializeComponent();

        // Assigning Content here replaces whatever InitializeComponent produced from the XAML.
        Content = CreateContent();
    }
    #endregion

    #region - Methods -
    private View CreateContent()
    {
        // The page title and the header label both bind to the same Title property.
        this.SetBinding(TitleProperty, nameof(UserFormDialogModel.Title));

        var validButton = new Button();
        validButton.SetBinding(Button.CommandProperty, nameof(UserFormDialogModel.ValidCommand));

        var titleLabel = new Label { VerticalOptions = LayoutOptions.Center };
        titleLabel.SetBinding(Label.TextProperty, nameof(UserFormDialogModel.Title));
        var titleTap = new TapGestureRecognizer();
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(UserFormDialogModel.DisplayViewModelNameCommand));
        titleLabel.GestureRecognizers.Add(titleTap);

        var optionsButton = new Button();
        optionsButton.SetBinding(Button.CommandProperty, nameof(UserFormDialogModel.ShowOptionsCommand));

        // Auto, Star, Auto: the two buttons keep their natural width and the title takes the
        // remaining space.
        var header = new Grid
        {
            ColumnDefinitions = { new(GridLength.Auto), new(GridLength.Star), new(GridLength.Auto) }
        };
        header.Add(validButton, 0);
        header.Add(titleLabel, 1);
        header.Add(optionsButton, 2);

        // Five equal columns, one per tab, in the same order as the panels below.
        var tabs = new Grid
        {
            ColumnDefinitions = { new(GridLength.Star), new(GridLength.Star), new(GridLength.Star), new(GridLength.Star), new(GridLength.Star) }
        };
        tabs.Add(CreateTab("Property", nameof(UserFormDialogModel.IsPropertySelected)), 0);
        tabs.Add(CreateTab("Rights", nameof(UserFormDialogModel.IsRightsSelected)), 1);
        tabs.Add(CreateTab("Customization", nameof(UserFormDialogModel.IsCustomizationSelected)), 2);
        tabs.Add(CreateTab("Hourly", nameof(UserFormDialogModel.IsHourlySelected)), 3);
        tabs.Add(CreateTab("Other", nameof(UserFormDialogModel.IsOtherSelected)), 4);

        // Property tab
        var propertyPanel = new VerticalStackLayout();
        propertyPanel.SetBinding(IsVisibleProperty, nameof(UserFormDialogModel.IsPropertySelected));

        var accountFields = new VerticalStackLayout();
        // The whole account block, including the switches, is enabled only while User.IsAdmin is
        // true.
        accountFields.SetBinding(IsEnabledProperty, "User.IsAdmin");
        // Binding the context to "." sets it to the inherited view model, so the child User.*
        // paths resolve exactly as they would without this line.
        accountFields.SetBinding(BindingContextProperty, ".");

        var loginEntry = new Entry();
        loginEntry.SetBinding(Entry.TextProperty, "User.Login");
        accountFields.Add(loginEntry);
        accountFields.Add(CreateSelectionField(nameof(UserFormDialogModel.SelectPasswordKeyboardCommand), "User.Password", true));
        // The code field displays User.AlternateId and the identifier field User.SystemId, the
        // values their keyboard commands write.
        accountFields.Add(CreateSelectionField(nameof(UserFormDialogModel.SelectCodeKeyboardCommand), "User.AlternateId", false));
        accountFields.Add(CreateSelectionField(nameof(UserFormDialogModel.SelectIdSystemKeyboardCommand), "User.SystemId", false));

        var activeSwitch = new Switch();
        activeSwitch.SetBinding(Switch.IsToggledProperty, "User.IsActive");
        accountFields.Add(activeSwitch);

        var salesManagementSwitch = new Switch();
        salesManagementSwitch.SetBinding(Switch.IsToggledProperty, "User.SalesManagement");
        accountFields.Add(salesManagementSwitch);

        propertyPanel.Add(accountFields);

        // Rights tab
        var rightsPanel = new VerticalStackLayout();
        rightsPanel.SetBinding(IsVisibleProperty, nameof(UserFormDialogModel.IsRightsSelected));
        // This path starts at the view model's SelectedRole, not at User.
        rightsPanel.Add(CreateSelectionField(nameof(UserFormDialogModel.SelectRoleCommand), "SelectedRole.Name", false));

        // Customization tab
        var customizationPanel = new VerticalStackLayout();
        customizationPanel.SetBinding(IsVisibleProperty, nameof(UserFormDialogModel.IsCustomizationSelected));

        var profileImage = new Image { HeightRequest = 150, WidthRequest = 150 };
        profileImage.SetBinding(Image.SourceProperty, "User.ImageSource");
        var profileImageTap = new TapGestureRecognizer();
        profileImageTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(UserFormDialogModel.SelectProfilImageCommand));
        profileImage.GestureRecognizers.Add(profileImageTap);
        customizationPanel.Add(profileImage);

        // Hourly tab
        var hourlyPanel = new Grid
        {
            RowDefinitions = { new(GridLength.Auto), new(GridLength.Star) }
        };
        hourlyPanel.SetBinding(IsVisibleProperty, nameof(UserFormDialogModel.IsHourlySelected));

        var addServiceButton = new Button();
        addServiceButton.SetBinding(Button.CommandProperty, nameof(UserFormDialogModel.AddServiceCommand));
        hourlyPanel.Add(addServiceButton, 0, 0);

        var planningView = new CollectionView { ItemTemplate = CreatePlanningEntryTemplate() };
        planningView.SetBinding(ItemsView.ItemsSourceProperty, nameof(UserFormDialogModel.PlanningEntries));
        hourlyPanel.Add(planningView, 0, 1);

        // Other tab
        var otherPanel = new VerticalStackLayout();
        otherPanel.SetBinding(IsVisibleProperty, nameof(UserFormDialogModel.IsOtherSelected));

        var startOnPointOfSalesSwitch = new Switch();
        startOnPointOfSalesSwitch.SetBinding(Switch.IsToggledProperty, "User.Options.StartOnPointOfSales");
        otherPanel.Add(startOnPointOfSalesSwitch);

        // All panels share one cell, so which one shows depends only on the selection flags; two
        // true flags would draw overlapping panels.
        var panels = new Grid();
        panels.Add(new ScrollView { Content = propertyPanel });
        panels.Add(new ScrollView { Content = rightsPanel });
        panels.Add(new ScrollView { Content = customizationPanel });
        // Unlike the others, the hourly panel is not wrapped in a ScrollView; its star row gives
        // the CollectionView whatever height the cell has.
        panels.Add(hourlyPanel);
        panels.Add(new ScrollView { Content = otherPanel });

        // The header and tabs size to their content, and the panels get the rest of the height.
        var root = new Grid
        {
            RowDefinitions = { new(GridLength.Auto), new(GridLength.Auto), new(GridLength.Star) }
        };
        root.Add(header, 0, 0);
        root.Add(tabs, 0, 1);
        root.Add(panels, 0, 2);

        return root;
    }

    /// <summary>
    /// Tab text doubles as the command parameter. For example, CreateTab("Rights",
    /// "IsRightsSelected") sends "Rights" to SelectTabCommand and shows its bar only while
    /// IsRightsSelected is true.
    /// </summary>
    private static View CreateTab(string tab, string isSelectedPath)
    {
        var indicator = new BoxView { HeightRequest = 3, VerticalOptions = LayoutOptions.End };
        indicator.SetBinding(IsVisibleProperty, isSelectedPath);

        var button = new Button { Text = tab, CommandParameter = tab };
        button.SetBinding(Button.CommandProperty, nameof(UserFormDialogModel.SelectTabCommand));

        // The indicator is added after the button, so it draws on top of it as a 3-unit bar at the
        // bottom edge.
        return new Grid { Children = { button, indicator } };
    }

    private static View CreateSelectionField(string commandPath, string textPath, bool isPassword)
    {
        var field = new Border();
        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        field.GestureRecognizers.Add(tap);

        // The entry is read-only and input-transparent, so taps fall through to the border's
        // recognizer. Its text changes only through the textPath binding, and isPassword masks it,
        // as for User.Password.
        var entry = new Entry { IsPassword = isPassword, IsReadOnly = true, InputTransparent = true };
        entry.SetBinding(Entry.TextProperty, textPath);
        field.Content = entry;

        return field;
    }
    #endregion
}
