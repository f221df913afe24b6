/*
 * Builds the Nepting parts of the admin page in code: a TCP/IP section with IP and port selection
 * buttons, an app-to-app section with a toggle, and a busy overlay. Both Nepting sections get the
 * same configuration labels and ping, init and payment-test buttons through AddNeptingActions.
 * Each control binds by property path to the inherited BindingContext, which should expose the
 * TpeTechAdminViewModel members named here.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Networking;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;


public partial class TpeTechAdminView : ContentPage
{
	public TpeTechAdminView()
	{
		InitializeComponent();
	}

	private View CreateNeptingTcpIpSection()
	{
		var selectIpButton = new Button();
		// nameof keeps the path checked at compile time, so renaming the view-model command breaks
		// the build instead of the binding silently failing.
		selectIpButton.SetBinding(Button.CommandProperty, nameof(TpeTechAdminViewModel.SelectIpCommand));

		var selectTcpIpPortButton = new Button();
		selectTcpIpPortButton.SetBinding(Button.CommandProperty, nameof(TpeTechAdminViewModel.SelectTcpIpPortCommand));

		var layout = new VerticalStackLayout
		{
			selectIpButton,
			selectTcpIpPortButton
		};
		// Called after the section's own controls are added, so those controls sit above the
		// shared labels and buttons.
		AddNeptingActions(layout);
		return layout;
	}

	private View CreateNeptingAppToAppSection()
	{
		var appToAppSwitch = new Switch();
		// TwoWay, so flipping the switch writes IsNeptingAppToApp back to the view model.
		appToAppSwitch.SetBinding(Switch.IsToggledProperty, nameof(TpeTechAdminViewModel.IsNeptingAppToApp), BindingMode.TwoWay);

		var layout = new VerticalStackLayout
		{
			appToAppSwitch
		};
		AddNeptingActions(layout);
		return layout;
	}

	private void AddNeptingActions(Layout layout)
	{
		var webServiceUrlLabel = new Label();
		// The dotted path reads WebServiceUrl from the NeptingConfig object, and OneWay means the
		// label only displays it.
		webServiceUrlLabel.SetBinding(Label.TextProperty, "NeptingConfig.WebServiceUrl", BindingMode.OneWay);

		var merchantCodeLabel = new Label();
		merchantCodeLabel.SetBinding(Label.TextProperty, "NeptingConfig.MerchantCode", BindingMode.OneWay);

		var pingButton = new Button();
		pingButton.SetBinding(Button.CommandProperty, nameof(TpeTechAdminViewModel.NeptingPingCommand));

		var initButton = new Button();
		initButton.SetBinding(Button.CommandProperty, nameof(TpeTechAdminViewModel.NeptingInitCommand));

		var payTestButton = new Button();
		payTestButton.SetBinding(Button.CommandProperty, nameof(TpeTechAdminViewModel.NeptingPayTestCommand));

		layout.Add(webServiceUrlLabel);
		layout.Add(merchantCodeLabel);
		layout.Add(pingButton);
		layout.Add(initButton);
		layout.Add(payTestButton);
	}

	private View CreateBusyOverlay()
	{
		var busyIndicator = new ActivityIndicator();
		busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(TpeTechAdminViewModel.IsBusy), BindingMode.TwoWay);

		var busyMessageLabel = new Label();
		busyMessageLabel.SetBinding(Label.TextProperty, nameof(TpeTechAdminViewModel.BusyMessage), BindingMode.TwoWay);

		var overlay = new Grid
		{
			new VerticalStackLayout
			{
				busyIndicator,
				busyMessageLabel
			}
		};
		// The overlay is shown only while IsBusy is true, the same property that drives the
		// indicator.
		overlay.SetBinding(VisualElement.IsVisibleProperty, nameof(TpeTechAdminViewModel.IsBusy), BindingMode.OneWay);
		return overlay;
	}
}
