/*
 * Builds the cart settings page of the kiosk appearance editor in code, as a vertical stack of one
 * border editor, text entries and button editors. Each helper turns one config path into a bound
 * control and wires it to the shared Open…Configuration commands, passing the matching sub-object
 * as the command parameter. Styles and converters are looked up in application resources, so those
 * keys must exist before the page is built.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using Brimera.Objects.UIConfig;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class CartTabContent : ScrollView
{
	/// <summary>
	/// Prefix for every binding path, so $"{CartPath}.Title" becomes
	/// KioskAppearanceConfig.Cart.Title.
	/// </summary>
	private const string CartPath = "KioskAppearanceConfig.Cart";

	/// <summary>
	/// Children are shown in the order they are added. The border preview gets equal minimum and
	/// maximum sizes, which pins it at 200 wide by 80 high.
	/// </summary>
	private void InitializeComponent()
	{
		Padding = new Thickness(10);

		var stack = new VerticalStackLayout { VerticalOptions = LayoutOptions.Start };

		stack.Children.Add(new Label
		{
			Text = "Forme du panier",
			Style = (Style)FindStaticResource("LabelFieldStyle")
		});

		var border = new UIBorderConfigEntryView
		{
			Margin = new Thickness(10, 0, 0, 10),
			HorizontalOptions = LayoutOptions.Fill
		};
		border.SetBinding(UIBorderConfigEntryView.AdvanceCommandProperty, new Binding("OpenUIBorderConfigurationCommand"));
		border.SetBinding(UIBorderConfigEntryView.AdvanceCommandParameterProperty, new Binding($"{CartPath}.Border"));
		border.SetBinding(UIBorderConfigEntryView.BorderConfigProperty, new Binding($"{CartPath}.Border"));
		border.SetBinding(UIBorderConfigEntryView.CapacityProperty, new Binding($"{CartPath}.Border.Capacity"));
		border.SetValue(UIBorderConfigEntryView.MaximumBorderViewHeightRequestProperty, 80d);
		border.SetValue(UIBorderConfigEntryView.MaximumBorderViewWidthRequestProperty, 200d);
		border.SetValue(UIBorderConfigEntryView.MinimumBorderViewHeightRequestProperty, 80d);
		border.SetValue(UIBorderConfigEntryView.MinimumBorderViewWidthRequestProperty, 200d);
		stack.Children.Add(border);

		stack.Children.Add(CreateTextEntry($"{CartPath}.Title"));
		stack.Children.Add(CreateTextEntry($"{CartPath}.ProductName"));
		stack.Children.Add(CreateTextEntry($"{CartPath}.Price"));
		stack.Children.Add(CreateTextEntry($"{CartPath}.Qty"));
		stack.Children.Add(CreateTextEntry($"{CartPath}.Detail"));

		stack.Children.Add(CreateFieldLabel($"{CartPath}.MinusButton"));
		stack.Children.Add(CreateButtonEntry($"{CartPath}.MinusButton"));

		stack.Children.Add(CreateFieldLabel($"{CartPath}.PlusButton"));
		stack.Children.Add(CreateButtonEntry($"{CartPath}.PlusButton"));

		stack.Children.Add(CreateTextEntry($"{CartPath}.TotalLabel"));
		stack.Children.Add(CreateTextEntry($"{CartPath}.TotalPrice"));

		stack.Children.Add(CreateFieldLabel($"{CartPath}.PayButton"));
		stack.Children.Add(CreateButtonEntry($"{CartPath}.PayButton"));

		stack.Children.Add(CreateFieldLabel($"{CartPath}.BackButton"));
		stack.Children.Add(CreateButtonEntry($"{CartPath}.BackButton"));

		Content = stack;
	}

	private static UITextEntryView CreateTextEntry(string configPath)
	{
		var entry = new UITextEntryView { Margin = new Thickness(0, 0, 0, 14) };
		entry.SetBinding(UITextEntryView.KeyboardCommandProperty, new Binding("OpenUITextConfigurationCommand"));
		// ForeColor is a string that goes through the StringToColorConverter resource.
		entry.SetBinding(UITextEntryView.TextColorProperty, new Binding($"{configPath}.ForeColor", converter: (IValueConverter)FindStaticResource("StringToColorConverter")));
		entry.SetBinding(UITextEntryView.KeyboardCommandParameterProperty, new Binding(configPath));
		entry.SetBinding(UITextEntryView.LabelTextProperty, new Binding($"{configPath}.ConfigName"));
		// TwoWay makes typing in the entry write back to the config's Text.
		entry.SetBinding(UITextEntryView.TextProperty, new Binding($"{configPath}.Text", BindingMode.TwoWay));
		return entry;
	}

	private static Label CreateFieldLabel(string configPath)
	{
		var label = new Label { Style = (Style)FindStaticResource("LabelFieldStyle") };
		label.SetBinding(Label.TextProperty, new Binding($"{configPath}.ConfigName"));
		return label;
	}

	private static UIButtonConfigEntryView CreateButtonEntry(string configPath)
	{
		var button = new UIButtonConfigEntryView
		{
			Margin = new Thickness(0, 4, 0, 24),
			HorizontalOptions = LayoutOptions.Start
		};
		// Only the height is capped.
		button.SetValue(UIButtonConfigEntryView.MaximumButtonViewHeightRequestProperty, 260d);
		button.SetBinding(UIButtonConfigEntryView.CapacityProperty, new Binding($"{configPath}.Capacity"));
		button.SetBinding(UIButtonConfigEntryView.BorderCommandProperty, new Binding("OpenUIBorderConfigurationCommand"));
		button.SetBinding(UIButtonConfigEntryView.BorderCommandParameterProperty, new Binding($"{configPath}.Border"));
		button.SetBinding(UIButtonConfigEntryView.ButtonConfigProperty, new Binding(configPath));
		button.SetBinding(UIButtonConfigEntryView.ImageCommandProperty, new Binding("OpenUIImageConfigurationCommand"));
		button.SetBinding(UIButtonConfigEntryView.ImageCommandParameterProperty, new Binding($"{configPath}.Image"));
		button.SetBinding(UIButtonConfigEntryView.TextCommandProperty, new Binding("OpenUITextConfigurationCommand"));
		button.SetBinding(UIButtonConfigEntryView.TextCommandParameterProperty, new Binding($"{configPath}.Text"));
		return button;
	}

	private static object FindStaticResource(string key)
	{
		// If Application.Current is null, the comparison is not true, so that case throws just
		// like a missing key.
		if (Application.Current?.Resources.TryGetValue(key, out var value) == true)
			return value;

		throw new KeyNotFoundException($"No static resource found for key '{key}'.");
	}
}
