/*
 * Builds the editing controls for the order-completed screen's success title, subtitle and logo,
 * each wired by string binding paths into the binding context it inherits. The title and subtitle
 * share one text editor builder that differs only by root path, while the logo editor adds an
 * image command, a capacity picker and a view scoped to the logo object.
 */
using System;
using Brimera.Objects.UIConfig;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class OrderCompletedTabContent : ScrollView
{
	private const string SuccessTitlePath = "KioskAppearanceConfig.OrderCompleted.SuccessTitle";
	private const string SuccessSubTitlePath = "KioskAppearanceConfig.OrderCompleted.SuccessSubTitle";
	private const string SuccessLogoPath = "KioskAppearanceConfig.OrderCompleted.SuccessLogo";

	private static View CreateSuccessTitleEditor()
	{
		return CreateTextConfigEditor(SuccessTitlePath);
	}

	private static View CreateSuccessSubTitleEditor()
	{
		return CreateTextConfigEditor(SuccessSubTitlePath);
	}

	private static View CreateTextConfigEditor(string configPath)
	{
		var openButton = new Button();
		openButton.SetBinding(Button.CommandProperty, "OpenUITextConfigurationCommand");

		var colorEntry = new Entry();
		colorEntry.SetBinding(Entry.TextProperty, configPath + ".ForeColor");

		// Binds the object found at configPath, not the path string, so the command receives that
		// text configuration itself.
		openButton.SetBinding(Button.CommandParameterProperty, configPath);
		openButton.SetBinding(Button.TextProperty, configPath + ".ConfigName");

		var textEntry = new Entry();
		textEntry.SetBinding(Entry.TextProperty, configPath + ".Text");

		return new VerticalStackLayout
		{
			Children = { openButton, colorEntry, textEntry }
		};
	}

	private static View CreateSuccessLogoEditor()
	{
		var nameLabel = new Label();
		nameLabel.SetBinding(Label.TextProperty, SuccessLogoPath + ".ConfigName");

		var openButton = new Button();
		openButton.SetBinding(Button.CommandProperty, "OpenUIImageConfigurationCommand");
		openButton.SetBinding(Button.CommandParameterProperty, SuccessLogoPath);

		// Listing every UIImageCapacity value lets SelectedItem hold the enum itself, matching the
		// bound Capacity property.
		var capacityPicker = new Picker
		{
			ItemsSource = Enum.GetValues<UIImageCapacity>()
		};
		capacityPicker.SetBinding(Picker.SelectedItemProperty, SuccessLogoPath + ".Capacity");

		var logoView = new ContentView();
		// Paths bound by any content in this view resolve against the logo object.
		logoView.SetBinding(BindableObject.BindingContextProperty, SuccessLogoPath);

		return new VerticalStackLayout
		{
			Children = { nameLabel, openButton, capacityPicker, logoView }
		};
	}
}
