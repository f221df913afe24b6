/*
 * Builds, entirely in code, a scrolling admin tab where the product description's appearance is
 * edited: its border, title text, image, detail text and add button. Each element has a heading
 * label showing its ConfigName, followed by a specialised entry view. Every binding names
 * KioskConfigDialogModel as its source type but sets no BindingContext, so the tab relies on
 * inheriting one from its parent dialog. The view model's shared commands get the specific
 * sub-config object as their parameter, so one command serves every element that opens the same
 * kind of editor.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;
namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

/// <summary>
/// Scrolls vertically so the whole set of editors stays reachable when the dialog is shorter than
/// the stacked content.
/// </summary>
public class ProductDescriptionTabContent : ScrollView
{
	/// <summary>
	/// Style and converter resources are read from Application.Current.Resources once, here; they
	/// must already exist when the tab is built, and later changes to them are not picked up.
	/// </summary>
	public ProductDescriptionTabContent()
	{
        // Gives 10 units on every side between the scroll edge and the editors.
        this.Padding = new Thickness(10);

        // Start keeps the stack at the top instead of centring it when the content is shorter than
        // the visible area.
        var stack = new VerticalStackLayout
		{	
			VerticalOptions = LayoutOptions.Start
		};

		//products description borderConfig
		stack.Children.Add(new Label()
		{
			Style = (Style)Application.Current.Resources["LabelFieldStyle"]
		}.Bind(
			Label.TextProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Border.ConfigName,
			setter: (vm, txt) => vm.KioskAppearanceConfig.ProductDescription.Border.ConfigName = txt
			));

		// Advance opens the border editor with the ProductDescription.Border object. The four size
		// limits are set once with SetValue rather than bound; min and max are equal (200 wide, 80
		// high), so the border preview has a fixed 200 by 80 size.
		stack.Children.Add(new UIBorderConfigEntryView
		{
			Margin = new Thickness(10, 0, 0, 10)
		}.Bind(
			UIBorderConfigEntryView.AdvanceCommandProperty,
			getter: (KioskConfigDialogModel vm) => vm.OpenUIBorderConfigurationCommand)
		.Bind(
			UIBorderConfigEntryView.AdvanceCommandParameterProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Border)
		.Bind(
			UIBorderConfigEntryView.BorderConfigProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Border)
		.Bind(
			UIBorderConfigEntryView.CapacityProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Border.Capacity)
		.Invoke(view => view.SetValue(UIBorderConfigEntryView.MaximumBorderViewHeightRequestProperty, 80d))
		.Invoke(view => view.SetValue(UIBorderConfigEntryView.MaximumBorderViewWidthRequestProperty, 200d))
		.Invoke(view => view.SetValue(UIBorderConfigEntryView.MinimumBorderViewHeightRequestProperty, 80d))
		.Invoke(view => view.SetValue(UIBorderConfigEntryView.MinimumBorderViewWidthRequestProperty, 200d)));

		// Edits the title's product name. TextColor turns the ForeColor string into a Color
		// through StringToColorConverter. Text is TwoWay, so typing writes back to
		// TitleProductName.Text. The keyboard command gets the TitleProductName config, so the
		// shared text editor changes this element.
		stack.Children.Add(new UITextEntryView
		{
			Margin = new Thickness(0, 0, 0, 14)
		}.Bind(
			UITextEntryView.KeyboardCommandProperty,
			getter: (KioskConfigDialogModel vm) => vm.OpenUITextConfigurationCommand)
		.Bind(
			UITextEntryView.TextColorProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.TitleProductName.ForeColor,
			converter: (IValueConverter)Application.Current.Resources["StringToColorConverter"]
			)
		.Bind(
			UITextEntryView.KeyboardCommandParameterProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.TitleProductName)
		.Bind(
			UITextEntryView.LabelTextProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.TitleProductName.ConfigName)
		.Bind(
			UITextEntryView.TextProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.TitleProductName.Text,
			setter: (vm, txt) => vm.KioskAppearanceConfig.ProductDescription.TitleProductName.Text = txt,
			mode: BindingMode.TwoWay)
		);

		//products description image
		stack.Children.Add(new Label()
		{
			Style = (Style)Application.Current.Resources["LabelFieldStyle"]
		}.Bind(
			Label.TextProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Image.ConfigName,
			setter: (vm, txt) => vm.KioskAppearanceConfig.ProductDescription.Image.ConfigName = txt
			));

		// The advance, reset and select commands all get the same ProductDescription.Image object.
		// This lets the three shared view-model commands act on this image and not on another
		// element's image.
		stack.Children.Add(new UIImageConfigEntryView
		{
			Margin = new Thickness(10, 0, 0, 10)
		}.Bind(
			UIImageConfigEntryView.AdvanceCommandProperty,
			getter: (KioskConfigDialogModel vm) => vm.OpenUIImageConfigurationCommand)
		.Bind(
			UIImageConfigEntryView.AdvanceCommandParameterProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Image)
		.Bind(
			UIImageConfigEntryView.CapacityProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Image.Capacity)
		.Bind(
			UIImageConfigEntryView.ImageConfigProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Image)
		.Bind(
			UIImageConfigEntryView.ResetCommandProperty,
			getter: (KioskConfigDialogModel vm) => vm.ResetUIImageCommand)
		.Bind(
			UIImageConfigEntryView.ResetCommandParameterProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Image)
		.Bind(
			UIImageConfigEntryView.SelectCommandProperty,
			getter: (KioskConfigDialogModel vm) => vm.SelectUIImageCommand)
		.Bind(
			UIImageConfigEntryView.SelectCommandParameterProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.Image)
        );

		// Same layout as the title editor, but pointed at DetailDescription. Its color, label,
		// text and keyboard-command parameter all come from that config, and text edits are
		// written back two-way.
		stack.Children.Add(new UITextEntryView
		{
			Margin = new Thickness(0, 0, 0, 14)
		}.Bind(
			UITextEntryView.KeyboardCommandProperty,
			getter: (KioskConfigDialogModel vm) => vm.OpenUITextConfigurationCommand)
		.Bind(
			UITextEntryView.TextColorProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.DetailDescription.ForeColor,
			converter: (IValueConverter)Application.Current.Resources["StringToColorConverter"]
			)
		.Bind(
			UITextEntryView.KeyboardCommandParameterProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.DetailDescription)
		.Bind(
			UITextEntryView.LabelTextProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.DetailDescription.ConfigName)
		.Bind(
			UITextEntryView.TextProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.DetailDescription.Text,
			setter: (vm, txt) => vm.KioskAppearanceConfig.ProductDescription.DetailDescription.Text = txt,
			mode: BindingMode.TwoWay)
		);

		//products description add button
		stack.Children.Add(new Label()
		{
			Style = (Style)Application.Current.Resources["LabelFieldStyle"]
		}.Bind(
			Label.TextProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.AddButton.ConfigName,
			setter: (vm, txt) => vm.KioskAppearanceConfig.ProductDescription.AddButton.ConfigName = txt
			));

		// Uses the same border, image and text commands as the standalone editors, each with the
		// matching part of AddButton (Border, Image, Text). Start alignment and a 600-unit maximum
		// width stop it stretching across a wide dialog.
		stack.Children.Add(new UIButtonConfigEntryView
		{
			Margin = new Thickness(10, 0, 0, 10),
			HorizontalOptions = LayoutOptions.Start,
			MaximumWidthRequest = 600
		}.Bind(
			UIButtonConfigEntryView.BorderCommandProperty,
			getter: (KioskConfigDialogModel vm) => vm.OpenUIBorderConfigurationCommand)
		.Bind(
			UIButtonConfigEntryView.BorderCommandParameterProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.AddButton.Border)
		.Bind(
			UIButtonConfigEntryView.ButtonConfigProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.AddButton)
		.Bind(
			UIButtonConfigEntryView.CapacityProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.AddButton.Capacity)
		.Bind(
			UIButtonConfigEntryView.ImageCommandProperty,
			getter: (KioskConfigDialogModel vm) => vm.OpenUIImageConfigurationCommand)
		.Bind(
			UIButtonConfigEntryView.ImageCommandParameterProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.AddButton.Image)
		.Bind(
			UIButtonConfigEntryView.TextCommandProperty,
			getter: (KioskConfigDialogModel vm) => vm.OpenUITextConfigurationCommand)
		.Bind(
			UIButtonConfigEntryView.TextCommandParameterProperty,
			getter: (KioskConfigDialogModel vm) => vm.KioskAppearanceConfig.ProductDescription.AddButton.Text)
		);

		// Set after all children are added, so the ScrollView receives the finished stack as its
		// single content.
		this.Content = stack;
    }
}
