/*
 * Builds an edit form for a sales type in code, binding each label, switch and tap gesture by path
 * to the page's view model. The constructor builds the controls first, then hands the caller's
 * callback to the view model and makes it the BindingContext, so every binding resolves against it
 * at once.
 */
using Brimera.Objects;
using Label = Microsoft.Maui.Controls.Label;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class SalesTypeFormDialog : ContentPage
{
    public SalesTypeFormDialog(SalesTypeFormDialogModel viewModel, Action<bool?, SalesType> callback)
    {
        InitializeComponent();

        // The view model calls this callback to return the edited sales type.
        viewModel.Callback = callback;
        BindingContext = viewModel;
    }

    private void InitializeComponent()
    {
        this.SetBinding(TitleProperty, nameof(SalesTypeFormDialogModel.Title));

        var validToolbarItem = new ToolbarItem { Text = "OK" };
        validToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(SalesTypeFormDialogModel.ValidCommand));
        ToolbarItems.Add(validToolbarItem);

        var titleLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 20,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.StartAndExpand
        };
        titleLabel.SetBinding(Label.TextProperty, nameof(SalesTypeFormDialogModel.Title));
        var titleTap = new TapGestureRecognizer();
        titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(SalesTypeFormDialogModel.DisplayViewModelNameCommand));
        titleLabel.GestureRecognizers.Add(titleTap);

        var validButton = new Button { Text = "OK", HorizontalOptions = LayoutOptions.End };
        validButton.SetBinding(Button.CommandProperty, nameof(SalesTypeFormDialogModel.ValidCommand));

        var header = new HorizontalStackLayout
        {
            Spacing = 10,
            Children = { titleLabel, validButton }
        };

        var taxNameLabel = new Label { VerticalOptions = LayoutOptions.Center };
        taxNameLabel.SetBinding(Label.TextProperty, "SelectedTax.Name");
        var taxValueLabel = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand };
        taxValueLabel.SetBinding(Label.TextProperty, "SelectedTax.FormattedValue");
        var taxRow = new Border
        {
            Padding = 10,
            Content = new HorizontalStackLayout
            {
                Spacing = 10,
                Children = { taxNameLabel, taxValueLabel }
            }
        };
        var taxTap = new TapGestureRecognizer();
        taxTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(SalesTypeFormDialogModel.SelectTVAOptionCommand));
        taxRow.GestureRecognizers.Add(taxTap);

        var form = new VerticalStackLayout
        {
            Spacing = 10,
            Children =
            {
                header,
                CreateSelectionRow(nameof(SalesTypeFormDialogModel.SelectNameKeyboardCommand), "SalesType.Name"),
                CreateSelectionRow(nameof(SalesTypeFormDialogModel.SelectPreparationProfilCommand), "SalesType.ProfilId"),
                CreateSwitch("SalesType.PromptSalesLocationItemName"),
                CreateSwitch("SalesType.PromptGuestCount"),
                CreateSelectionRow(nameof(SalesTypeFormDialogModel.SelectPromptSaleslocationItemName_LettersCommand), "SalesType.PromptSalesLocationItemName_Letters"),
                CreateSwitch("SalesType.IsCustomerRequired"),
                CreateSwitch("SalesType.IsMultiOrdersEnabled"),
                CreateSelectionRow(nameof(SalesTypeFormDialogModel.SelectGuestCountBehaviourCommand), "SalesType.GuestCountBehaviourObject.Name"),
                CreateSelectionRow(nameof(SalesTypeFormDialogModel.SelectLevelModeCommand), "SalesType.LevelModeObject.DisplayName"),
                taxRow,
                CreateSelectionRow(nameof(SalesTypeFormDialogModel.SelectPrintKitchenModeCommand), "SalesType.PrintKitchenMode.Name"),
                CreateSelectionRow(nameof(SalesTypeFormDialogModel.SelectAfterSendOptionCommand), "SalesType.AfterSendOptionEnum", "{0}"),
                CreateSelectionRow(nameof(SalesTypeFormDialogModel.SelectAfterActionOptionCommand), "SalesType.AfterSendAction.Name")
            }
        };

        var root = new Border
        {
            Padding = 20,
            Content = new ScrollView { Content = form }
        };
        root.SetBinding(View.VerticalOptionsProperty, nameof(SalesTypeFormDialogModel.VerticalOptions));

        Content = root;
    }

    /// <summary>
    /// The tap recognizer sits on the Border, so a tap anywhere in the padded row runs the bound
    /// command; a null stringFormat leaves the text unformatted.
    /// </summary>
    private static View CreateSelectionRow(string commandPath, string textPath, string stringFormat = null)
    {
        var label = new Label { VerticalOptions = LayoutOptions.Center };
        // Bindings resolve against the inherited page BindingContext, so paths like
        // "SalesType.Name" need the model to expose SalesType.
        label.SetBinding(Label.TextProperty, textPath, stringFormat: stringFormat);

        var row = new Border { Padding = 10, Content = label };
        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        row.GestureRecognizers.Add(tap);
        return row;
    }

    private static View CreateSwitch(string path)
    {
        var toggle = new Switch { HorizontalOptions = LayoutOptions.Start };
        // TwoWay writes toggles straight back into SalesType.
        toggle.SetBinding(Switch.IsToggledProperty, path, BindingMode.TwoWay);
        return toggle;
    }
}
