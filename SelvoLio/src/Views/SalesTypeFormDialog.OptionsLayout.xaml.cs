/*
 * Builds the sales type options view in code as a vertical stack: one display-only label, six
 * tappable labels that each show a bound value and run a bound command, and a switch for the
 * bipper flag. All paths resolve against the inherited binding context, so that context must
 * expose these properties and commands.
 */
namespace SelvoLio.Views;

public partial class SalesTypeFormDialog : ContentPage
{
    private View CreateSalesTypeOptionsLayout()
    {
        var layout = new VerticalStackLayout();

        // Unlike the rows below, this label gets no tap gesture, so the after-send action can't be
        // changed here.
        var afterSendActionLabel = new Label();
        afterSendActionLabel.SetBinding(Label.TextProperty, "SalesType.AfterSendAction.Name");
        layout.Add(afterSendActionLabel);

        layout.Add(CreateSelectionRow("SelectPrintReceiptModeCommand", "SalesType.PrintReceiptMode.Name"));
        layout.Add(CreateSelectionRow("SelectCashInModeCommand", "SalesType.CashInMode.Name"));
        layout.Add(CreateSelectionRow("SelectOpenOptionCommand", "SalesType.OpeningBehaviourObject.DisplayName"));
        layout.Add(CreateSelectionRow("SelectAfterCashInBehaviourCommand", "SalesType.AfterCashInBehaviourObject.DisplayName"));
        layout.Add(CreateSelectionRow("SelectProductPageTypeCommand", "SalesTypeProductPagesName"));
        layout.Add(CreateSelectionRow("SelectPriceTypeModeCommand", "SalesType.PriceTypeMode.Name"));

        var bipperRequiredSwitch = new Switch();
        // Two-way, so toggling writes straight back to the sales type.
        bipperRequiredSwitch.SetBinding(Switch.IsToggledProperty, new Binding("SalesType.IsBipperRequired", BindingMode.TwoWay));
        layout.Add(bipperRequiredSwitch);

        return layout;
    }

    /// <summary>
    /// The label is both the value display and the tap target; text and command paths are bound
    /// separately.
    /// </summary>
    private static View CreateSelectionRow(string commandPath, string textPath)
    {
        var valueLabel = new Label();
        valueLabel.SetBinding(Label.TextProperty, textPath);

        var tapGesture = new TapGestureRecognizer();
        tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        valueLabel.GestureRecognizers.Add(tapGesture);

        return valueLabel;
    }
}
