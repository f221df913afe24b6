/*
 * Styles one cart line of the kiosk overlay, whose binding context is a
 * KioskSalesOrderDetailModel. ApplyBindings wires the price colours, the quantity text and the
 * minus and plus commands through bindings. BindingContext_PropertyChanged reacts to change
 * notifications from that context: it recolours the quantity label, moves and resizes it around
 * the minus and plus buttons, and reapplies the price colours. Any other kind of binding context
 * is ignored.
 */
using CommunityToolkit.Maui.Converters;

namespace SelvoLio.Views;

[XamlFilePath("Views\\Kiosk\\Overlays\\KioskCartOverlayView.xaml")]
public partial class KioskCartOverlayView : ContentView
{

    private void ApplyBindings()
    {
        // A null hex string becomes transparent, so missing appearance settings hide a colour
        // instead of reaching the parser.
        var hexaToColor = new FuncConverter<string, Color>(hexa => hexa == null ? Colors.Transparent : Brimera.Common.Helpers.Color.GetColorFromHexa(hexa));

        lblPrice.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.Price.BackColor", converter: hexaToColor));
        lblPrice.SetBinding(Label.TextColorProperty, new Binding("KioskAppearanceConfig.Cart.Price.ForeColor", converter: hexaToColor));

        btnMinus.SetBinding(Button.CommandProperty, new Binding(nameof(ViewModels.KioskSalesOrderDetailModel.MinusCommand)));
        // The "." path passes the whole binding context, so each command receives the detail model
        // itself as its parameter.
        btnMinus.SetBinding(Button.CommandParameterProperty, new Binding("."));

        lblQty.SetBinding(Label.TextProperty, new Binding("SalesOrderDetail.Qty"));

        btnPlus.SetBinding(Button.CommandProperty, new Binding(nameof(ViewModels.KioskSalesOrderDetailModel.PlusCommand)));
        btnPlus.SetBinding(Button.CommandParameterProperty, new Binding("."));
    }

    private void BindingContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (BindingContext is ViewModels.KioskSalesOrderDetailModel kioskDetail)
        {
            // nameof on a member path yields only the last name, so this branch matches any
            // notification named "Qty".
            if (e.PropertyName == nameof(ViewModels.KioskSalesOrderDetailModel.SalesOrderDetail.Qty))
            {
                lblQty.BackgroundColor = kioskDetail?.KioskAppearanceConfig?.Cart?.Qty?.BackColor == null ? Colors.Transparent : Brimera.Common.Helpers.Color.GetColorFromHexa(kioskDetail?.KioskAppearanceConfig?.Cart?.Qty?.BackColor);
                lblQty.TextColor = kioskDetail?.KioskAppearanceConfig?.Cart?.Qty?.ForeColor == null ? Colors.Transparent : Brimera.Common.Helpers.Color.GetColorFromHexa(kioskDetail?.KioskAppearanceConfig?.Cart?.Qty?.ForeColor);
            }
            else if (e.PropertyName == nameof(ViewModels.KioskSalesOrderDetailModel.MinusCommand))
            {
                // Whichever of the two command notifications arrives last decides the label's
                // offset and width.
                if (IsVisibleAndHasCommand(kioskDetail.MinusCommand))
                {
                    // The 50.0 shift needs both conditions: FireEventOnLabel is not true (null
                    // counts as not true), and the configured X equals the left entry of
                    // PositionList. If either fails, the shift is 0.0.
                    lblQty.TranslationX = kioskDetail?.KioskAppearanceConfig?.Cart?.PlusMinusQuantityButton?.FireEventOnLabel != true && kioskDetail?.KioskAppearanceConfig?.Cart?.PlusMinusQuantityButton?.Location?.Position?.X == Brimera.Objects.UIConfig.UIPositionConfig.PositionList[Brimera.Objects.UIConfig.UIPositionConfig.LeftIndex].X ? 50.0 : 0.0;
                    lblQty.WidthRequest = 75;
                }
                else
                {
                    lblQty.TranslationX = 0;
                    // With the button hidden, the width is 25 only when the buttons are configured
                    // at the right position and do not fire on the label. In every other case it
                    // is 50.
                    lblQty.WidthRequest = kioskDetail?.KioskAppearanceConfig?.Cart?.PlusMinusQuantityButton?.FireEventOnLabel != true && kioskDetail?.KioskAppearanceConfig?.Cart?.PlusMinusQuantityButton?.Location?.Position?.X == Brimera.Objects.UIConfig.UIPositionConfig.PositionList[Brimera.Objects.UIConfig.UIPositionConfig.RightIndex].X ? 25 : 50;
                }
            }
            else if (e.PropertyName == nameof(ViewModels.KioskSalesOrderDetailModel.PlusCommand))
            {
                // Uses the same layout rules as the minus branch, keyed on the plus command
                // instead.
                if (IsVisibleAndHasCommand(kioskDetail.PlusCommand))
                {
                    lblQty.TranslationX = kioskDetail?.KioskAppearanceConfig?.Cart?.PlusMinusQuantityButton?.FireEventOnLabel != true && kioskDetail?.KioskAppearanceConfig?.Cart?.PlusMinusQuantityButton?.Location?.Position?.X == Brimera.Objects.UIConfig.UIPositionConfig.PositionList[Brimera.Objects.UIConfig.UIPositionConfig.LeftIndex].X ? 50.0 : 0.0;
                    lblQty.WidthRequest = 75;
                }
                else
                {
                    lblQty.TranslationX = 0;
                    lblQty.WidthRequest = kioskDetail?.KioskAppearanceConfig?.Cart?.PlusMinusQuantityButton?.FireEventOnLabel != true && kioskDetail?.KioskAppearanceConfig?.Cart?.PlusMinusQuantityButton?.Location?.Position?.X == Brimera.Objects.UIConfig.UIPositionConfig.PositionList[Brimera.Objects.UIConfig.UIPositionConfig.RightIndex].X ? 25 : 50;
                }
            }
            else if (e.PropertyName == nameof(ViewModels.KioskSalesOrderDetailModel.KioskAppearanceConfig))
            {
                // Repeats the bound price colours whenever the whole appearance config is
                // replaced. A null config or null colour gives transparent.
                lblPrice.BackgroundColor = kioskDetail?.KioskAppearanceConfig?.Cart?.Price?.BackColor == null ? Colors.Transparent : Brimera.Common.Helpers.Color.GetColorFromHexa(kioskDetail?.KioskAppearanceConfig?.Cart?.Price?.BackColor);
                lblPrice.TextColor = kioskDetail?.KioskAppearanceConfig?.Cart?.Price?.ForeColor == null ? Colors.Transparent : Brimera.Common.Helpers.Color.GetColorFromHexa(kioskDetail?.KioskAppearanceConfig?.Cart?.Price?.ForeColor);
            }
        }
    }
}
