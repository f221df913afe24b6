/*
 * Builds the up-sell overlay in code: a grid, a border with a bound background colour, and a row
 * holding one decline button.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class KioskItemUpSellOverlayView : ContentView
{
    public KioskItemUpSellOverlayView()
    {
        Grid overlayGrid = new Grid();

        Border overlayBorder = new Border();
        overlayBorder.SetBinding(VisualElement.BackgroundColorProperty, "ItemUpSellConfig.OverlayBorder");

        HorizontalStackLayout horizontalStackLayout = new HorizontalStackLayout();

        Button declineButton = new Button();
        declineButton.SetBinding(BindingContextProperty, "KioskAppearanceConfig.ItemUpSell.DeclineButton");
        // The button's own context is now the decline-button config, so this binding takes the
        // view as source to reach the view model's DeclineCommand.
        declineButton.SetBinding(Button.CommandProperty, new Binding("BindingContext." + nameof(KioskItemUpSellOverlayViewModel.DeclineCommand), source: this));

        horizontalStackLayout.Children.Add(declineButton);
        overlayBorder.Content = horizontalStackLayout;
        overlayGrid.Children.Add(overlayBorder);
        Content = overlayGrid;
    }
}
