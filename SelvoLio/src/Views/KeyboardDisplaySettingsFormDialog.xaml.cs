/*
 * Builds a keyboard display settings page in code rather than markup, binding each control by
 * property path to whatever binding context the page is given, which the child controls inherit.
 * It has a title label with a tap command, an options panel whose visibility follows
 * OptionsVisible, and a validation button. Two helper factories attach bindings to check boxes and
 * to select buttons. Paths such as "Options.IsBold" are plain strings, so a renamed property on
 * the nested Options object only fails silently when the binding is resolved at runtime.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;

namespace SelvoLio.Views;

public partial class KeyboardDisplaySettingsFormDialog : ContentPage
{
	public KeyboardDisplaySettingsFormDialog()
	{
		// The whole visual tree and all its bindings are created here, so every control exists
		// before a binding context is assigned.
		BuildLayout();
	}

	private void BuildLayout()
	{
		// The page title and the label below both bind to Title, so they always show the same
		// text.
		this.SetBinding(TitleProperty, nameof(KeyboardDisplaySettingsFormDialogModel.Title));

		var titleLabel = new Label();
		titleLabel.SetBinding(Label.TextProperty, nameof(KeyboardDisplaySettingsFormDialogModel.Title));
		// Label has no Command property, so a tap gesture recognizer carries the
		// DisplayViewModelNameCommand binding instead.
		var titleTap = new TapGestureRecognizer();
		titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(KeyboardDisplaySettingsFormDialogModel.DisplayViewModelNameCommand));
		titleLabel.GestureRecognizers.Add(titleTap);

		var validButton = new Button();
		validButton.SetBinding(Button.CommandProperty, nameof(KeyboardDisplaySettingsFormDialogModel.ValidCommand));

		var showOptionsButton = new Button();
		showOptionsButton.SetBinding(Button.CommandProperty, nameof(KeyboardDisplaySettingsFormDialogModel.ShowOptionsCommand));

		// Dotted paths resolve Options first and then the named property on it.
		var showInactiveProductCheckBox = CreateOptionCheckBox("Options.ShowInactiveProduct");
		var showInternalCodeCheckBox = CreateOptionCheckBox("Options.ShowInternalCode");
		var isBoldCheckBox = CreateOptionCheckBox("Options.IsBold");

		// Font size is read straight from the binding context, while the row and column counts
		// come from the nested Options object.
		var fontSizeButton = CreateSelectButton(nameof(KeyboardDisplaySettingsFormDialogModel.SelectFontSizeCommand), nameof(KeyboardDisplaySettingsFormDialogModel.FontSize));
		var pagesRowsButton = CreateSelectButton(nameof(KeyboardDisplaySettingsFormDialogModel.SelectPagesRowCommand), "Options.PagesRows");
		var pageColumnsButton = CreateSelectButton(nameof(KeyboardDisplaySettingsFormDialogModel.SelectPageColomnsCommand), "Options.PageColumns");
		var productPageRowsButton = CreateSelectButton(nameof(KeyboardDisplaySettingsFormDialogModel.SelectProductPageRowCommand), "Options.ProductPageRows");
		var productPageColumnsButton = CreateSelectButton(nameof(KeyboardDisplaySettingsFormDialogModel.SelectProductPageColumnsCommand), "Options.ProductPageColumns");
		var productSetPageRowsButton = CreateSelectButton(nameof(KeyboardDisplaySettingsFormDialogModel.SelectProductSetPageRowsCommand), "Options.ProductSetPageRows");
		var productSetPageColumnsButton = CreateSelectButton(nameof(KeyboardDisplaySettingsFormDialogModel.SelectProductSetPageColumnsCommand), "Options.ProductSetPageColumns");

		var removeCustomFontSizeButton = new Button();
		removeCustomFontSizeButton.SetBinding(Button.CommandProperty, nameof(KeyboardDisplaySettingsFormDialogModel.RemoveCustomFontSizeCommand));

		var optionsLayout = new VerticalStackLayout
		{
			Children =
			{
				showInactiveProductCheckBox,
				showInternalCodeCheckBox,
				isBoldCheckBox,
				fontSizeButton,
				removeCustomFontSizeButton,
				pagesRowsButton,
				pageColumnsButton,
				productPageRowsButton,
				productPageColumnsButton,
				productSetPageRowsButton,
				productSetPageColumnsButton
			}
		};
		// One binding hides or shows all eleven option controls together.
		optionsLayout.SetBinding(VisualElement.IsVisibleProperty, nameof(KeyboardDisplaySettingsFormDialogModel.OptionsVisible));

		var rootLayout = new VerticalStackLayout
		{
			Children =
			{
				titleLabel,
				showOptionsButton,
				optionsLayout,
				validButton
			}
		};
		// The binding context decides where the stack sits vertically within the page.
		rootLayout.SetBinding(View.VerticalOptionsProperty, nameof(KeyboardDisplaySettingsFormDialogModel.VerticalOptions));

		Content = rootLayout;
	}

	/// <summary>
	/// The path may be dotted.
	/// </summary>
	private static CheckBox CreateOptionCheckBox(string path)
	{
		var checkBox = new CheckBox();
		checkBox.SetBinding(CheckBox.IsCheckedProperty, path);
		return checkBox;
	}

	/// <summary>
	/// Tapping the button runs the bound command, and the button's text shows the current value
	/// found at valuePath.
	/// </summary>
	private static Button CreateSelectButton(string commandPath, string valuePath)
	{
		var button = new Button();
		button.SetBinding(Button.CommandProperty, commandPath);
		button.SetBinding(Button.TextProperty, valuePath);
		return button;
	}
}
