/*
 * Builds, in code, a scrolling settings page for the product-adjective appearance settings: a
 * vertical stack of section labels and editor views. Each view is bound by path into
 * KioskAppearanceConfig.ProductAdjective on the inherited binding context. Factory helpers wire
 * each editor's data to one settings element and its buttons to commands on that same context,
 * passing the element as the command parameter. Styles and converters are looked up in the page's
 * own resources first, then in the application's.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductAdjectiveTabContent : ScrollView
{
	/// <summary>
	/// Every binding path except the command names is built on this prefix, so renaming the
	/// settings root only needs this line.
	/// </summary>
	private const string ConfigPath = "KioskAppearanceConfig.ProductAdjective";

	/// <summary>
	/// Children are shown in the order they are added. The two text entries get no section label
	/// because they bind their own LabelText to ConfigName.
	/// </summary>
	private void InitializeComponent()
	{
		Padding = new Thickness(10);

		var layout = new VerticalStackLayout { VerticalOptions = LayoutOptions.Start };
		var labelStyle = (Style)GetStaticResource("LabelFieldStyle");

		layout.Children.Add(CreateSectionLabel(labelStyle, "Border"));
		layout.Children.Add(CreateBorderEntry("Border"));

		layout.Children.Add(CreateTextEntry("TitleProductName"));
		layout.Children.Add(CreateTextEntry("TitleProductPrice"));

		layout.Children.Add(CreateSectionLabel(labelStyle, "Image"));
		layout.Children.Add(CreateImageEntry("Image"));

		layout.Children.Add(CreateSectionLabel(labelStyle, "ProductItemButton"));
		layout.Children.Add(CreateButtonEntry("ProductItemButton"));

		layout.Children.Add(CreateSectionLabel(labelStyle, "CancelButton"));
		layout.Children.Add(CreateButtonEntry("CancelButton"));

		layout.Children.Add(CreateSectionLabel(labelStyle, "BackButton"));
		layout.Children.Add(CreateButtonEntry("BackButton"));

		layout.Children.Add(CreateSectionLabel(labelStyle, "HeaderPanel"));
		layout.Children.Add(CreateBorderEntry("HeaderPanel"));

		layout.Children.Add(CreateSectionLabel(labelStyle, "BodyPanel"));
		layout.Children.Add(CreateBorderEntry("BodyPanel"));

		Content = layout;
	}

	private static string PathOf(string element, string member = null)
	{
		// For example, PathOf("Image") gives "KioskAppearanceConfig.ProductAdjective.Image", and
		// PathOf("Image", "Capacity") gives
		// "KioskAppearanceConfig.ProductAdjective.Image.Capacity".
		return member == null ? $"{ConfigPath}.{element}" : $"{ConfigPath}.{element}.{member}";
	}

	private static Label CreateSectionLabel(Style labelStyle, string element)
	{
		var label = new Label();
		label.SetValue(VisualElement.StyleProperty, labelStyle);
		// The path has no Source, so it resolves against the binding context inherited from the
		// page.
		label.SetBinding(Label.TextProperty, new Binding(PathOf(element, "ConfigName")));
		return label;
	}

	private static UIBorderConfigEntryView CreateBorderEntry(string element)
	{
		var entry = new UIBorderConfigEntryView();
		entry.SetValue(View.MarginProperty, new Thickness(10, 0, 0, 10));
		entry.SetBinding(UIBorderConfigEntryView.AdvanceCommandProperty, new Binding("OpenUIBorderConfigurationCommand"));
		// The same element object is both the data shown and the parameter handed to the border
		// command, so the command edits exactly what is displayed.
		entry.SetBinding(UIBorderConfigEntryView.AdvanceCommandParameterProperty, new Binding(PathOf(element)));
		entry.SetBinding(UIBorderConfigEntryView.BorderConfigProperty, new Binding(PathOf(element)));
		entry.SetBinding(UIBorderConfigEntryView.CapacityProperty, new Binding(PathOf(element, "Capacity")));
		// Equal minimum and maximum values pin the border preview at 200 by 80.
		entry.SetValue(UIBorderConfigEntryView.MaximumBorderViewHeightRequestProperty, 80.0);
		entry.SetValue(UIBorderConfigEntryView.MaximumBorderViewWidthRequestProperty, 200.0);
		entry.SetValue(UIBorderConfigEntryView.MinimumBorderViewHeightRequestProperty, 80.0);
		entry.SetValue(UIBorderConfigEntryView.MinimumBorderViewWidthRequestProperty, 200.0);
		return entry;
	}

	private UITextEntryView CreateTextEntry(string element)
	{
		// This is an instance method, unlike its siblings, because GetStaticResource reads this
		// page's Resources; the converter is looked up on every call.
		var stringToColorConverter = (IValueConverter)GetStaticResource("StringToColorConverter");

		var entry = new UITextEntryView();
		entry.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 14));
		entry.SetBinding(UITextEntryView.KeyboardCommandProperty, new Binding("OpenUITextConfigurationCommand"));
		entry.SetBinding(UITextEntryView.TextColorProperty, new Binding(PathOf(element, "ForeColor"), converter: stringToColorConverter));
		entry.SetBinding(UITextEntryView.KeyboardCommandParameterProperty, new Binding(PathOf(element)));
		entry.SetBinding(UITextEntryView.LabelTextProperty, new Binding(PathOf(element, "ConfigName")));
		// OneTime reads Text once when the binding is applied, so later changes to the model's
		// Text do not refresh the entry.
		entry.SetBinding(UITextEntryView.TextProperty, new Binding(PathOf(element, "Text"), BindingMode.OneTime));
		return entry;
	}

	private static UIImageConfigEntryView CreateImageEntry(string element)
	{
		var entry = new UIImageConfigEntryView();
		entry.SetValue(View.MarginProperty, new Thickness(10, 0, 0, 10));
		entry.SetBinding(UIImageConfigEntryView.AdvanceCommandProperty, new Binding("OpenUIImageConfigurationCommand"));
		entry.SetBinding(UIImageConfigEntryView.AdvanceCommandParameterProperty, new Binding(PathOf(element)));
		entry.SetBinding(UIImageConfigEntryView.CapacityProperty, new Binding(PathOf(element, "Capacity")));
		entry.SetBinding(UIImageConfigEntryView.ImageConfigProperty, new Binding(PathOf(element)));
		// The select, reset and advance commands all receive the same element path as their
		// parameter.
		entry.SetBinding(UIImageConfigEntryView.ResetCommandProperty, new Binding("ResetUIImageCommand"));
		entry.SetBinding(UIImageConfigEntryView.ResetCommandParameterProperty, new Binding(PathOf(element)));
		entry.SetBinding(UIImageConfigEntryView.SelectCommandProperty, new Binding("SelectUIImageCommand"));
		entry.SetBinding(UIImageConfigEntryView.SelectCommandParameterProperty, new Binding(PathOf(element)));
		return entry;
	}

	private static UIButtonConfigEntryView CreateButtonEntry(string element)
	{
		var entry = new UIButtonConfigEntryView();
		entry.SetValue(View.MarginProperty, new Thickness(10, 0, 0, 10));
		entry.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
		entry.SetValue(VisualElement.MaximumWidthRequestProperty, 600.0);
		entry.SetBinding(UIButtonConfigEntryView.BorderCommandProperty, new Binding("OpenUIBorderConfigurationCommand"));
		// The button's Border, Image and Text sub-elements go to the same border, image and text
		// commands used for standalone elements.
		entry.SetBinding(UIButtonConfigEntryView.BorderCommandParameterProperty, new Binding(PathOf(element, "Border")));
		entry.SetBinding(UIButtonConfigEntryView.ButtonConfigProperty, new Binding(PathOf(element)));
		entry.SetBinding(UIButtonConfigEntryView.CapacityProperty, new Binding(PathOf(element, "Capacity")));
		entry.SetBinding(UIButtonConfigEntryView.ImageCommandProperty, new Binding("OpenUIImageConfigurationCommand"));
		entry.SetBinding(UIButtonConfigEntryView.ImageCommandParameterProperty, new Binding(PathOf(element, "Image")));
		entry.SetBinding(UIButtonConfigEntryView.TextCommandProperty, new Binding("OpenUITextConfigurationCommand"));
		entry.SetBinding(UIButtonConfigEntryView.TextCommandParameterProperty, new Binding(PathOf(element, "Text")));
		return entry;
	}

	private object GetStaticResource(string key)
	{
		// Page-level resources take precedence; the application dictionary is then read by indexer
		// without a presence check.
		if (Resources.TryGetValue(key, out var value))
			return value;
		return Application.Current.Resources[key];
	}
}
