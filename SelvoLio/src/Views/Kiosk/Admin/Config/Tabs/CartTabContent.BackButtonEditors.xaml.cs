using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class CartTabContent : ScrollView
{
	public CartTabContent()
	{
		this.InitializeComponent();

		// Bindings are paths by name on KioskConfigDialogModel, so they resolve against it and
		// take effect only when the tab's BindingContext is that model.
		KioskCartBackButtonBorderConfigButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIBorderConfigurationCommand));
		// If any link in the path is null, the parameter becomes null and the
		// editor receives nothing to edit.
		KioskCartBackButtonBorderConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.BackButton.Border");

		// Only the parameter is bound here; this button's command is not set in this constructor.
		KioskCartBackButtonConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.BackButton");

		KioskCartBackButtonImageConfigButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUIImageConfigurationCommand));
		KioskCartBackButtonImageConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.BackButton.Image");

		KioskCartBackButtonTextConfigButton.SetBinding(Button.CommandProperty, nameof(KioskConfigDialogModel.OpenUITextConfigurationCommand));
		KioskCartBackButtonTextConfigButton.SetBinding(Button.CommandParameterProperty, "KioskAppearanceConfig.Cart.BackButton.Text");
	}
}
