#nullable enable

using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs {
    public partial class CartTabContent : global::Microsoft.Maui.Controls.ScrollView {
        private View CreateCartTotalAndButtonsSection() {
            var layout = new VerticalStackLayout { Spacing = 10 };

            var totalLabelTextEntry = new Entry();
            totalLabelTextEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.TotalLabel.Text", BindingMode.TwoWay);
            layout.Children.Add(totalLabelTextEntry);

            var totalPriceTextConfigButton = new Button();
            totalPriceTextConfigButton.SetBinding(Button.CommandProperty, "OpenUITextConfigurationCommand");
            totalPriceTextConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.TotalPrice");
            layout.Children.Add(totalPriceTextConfigButton);

            var totalPriceForeColorEntry = new Entry();
            totalPriceForeColorEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.TotalPrice.ForeColor", BindingMode.TwoWay);
            layout.Children.Add(totalPriceForeColorEntry);

            var totalPriceNameLabel = new Label();
            totalPriceNameLabel.SetBinding(Label.TextProperty, "KioskAppearanceConfig.Cart.TotalPrice.ConfigName");
            layout.Children.Add(totalPriceNameLabel);

            var totalPriceTextEntry = new Entry();
            totalPriceTextEntry.SetBinding(Entry.TextProperty, "KioskAppearanceConfig.Cart.TotalPrice.Text", BindingMode.TwoWay);
            layout.Children.Add(totalPriceTextEntry);

            var payButtonNameLabel = new Label();
            payButtonNameLabel.SetBinding(Label.TextProperty, "KioskAppearanceConfig.Cart.PayButton.ConfigName");
            layout.Children.Add(payButtonNameLabel);

            var payButtonCapacityPicker = new Picker { ItemsSource = System.Enum.GetValues(typeof(UIButtonCapacity)) };
            payButtonCapacityPicker.SetBinding(Picker.SelectedItemProperty, "KioskAppearanceConfig.Cart.PayButton.Capacity", BindingMode.TwoWay);
            layout.Children.Add(payButtonCapacityPicker);

            var payButtonBorderConfigButton = new Button();
            payButtonBorderConfigButton.SetBinding(Button.CommandProperty, "OpenUIBorderConfigurationCommand");
            payButtonBorderConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.PayButton.Border");
            layout.Children.Add(payButtonBorderConfigButton);

            var payButtonPreview = new ContentView();
            payButtonPreview.SetBinding(BindableObject.BindingContextProperty, "KioskAppearanceConfig.Cart.PayButton");
            layout.Children.Add(payButtonPreview);

            var payButtonImageConfigButton = new Button();
            payButtonImageConfigButton.SetBinding(Button.CommandProperty, "OpenUIImageConfigurationCommand");
            payButtonImageConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.PayButton.Image");
            layout.Children.Add(payButtonImageConfigButton);

            var payButtonTextConfigButton = new Button();
            payButtonTextConfigButton.SetBinding(Button.CommandProperty, "OpenUITextConfigurationCommand");
            payButtonTextConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.PayButton.Text");
            layout.Children.Add(payButtonTextConfigButton);

            var backButtonNameLabel = new Label();
            backButtonNameLabel.SetBinding(Label.TextProperty, "KioskAppearanceConfig.Cart.BackButton.ConfigName");
            layout.Children.Add(backButtonNameLabel);

            return layout;
        }
    }
}
