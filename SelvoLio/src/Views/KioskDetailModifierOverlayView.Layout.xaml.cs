/*
 * Builds the modifier overlay in code: a dimmed, tap-absorbing backdrop around a data-bound,
 * stepped panel.
 */
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskDetailModifierOverlayView : ContentView
{

	private static object Resource(string key) => Application.Current.Resources[key];

	private static IValueConverter Converter(string key) => (IValueConverter)Resource(key);

	/// <summary>
	/// Every binding here has no explicit source, so each resolves against this view's
	/// BindingContext.
	/// </summary>
	private void InitializeComponent()
	{
		// Dimmed background that swallows taps outside the panel
		var overlayGrid = new Grid();
		overlayGrid.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)Resource("OpacityLight"), (Color)Resource("OpacityDark"));
		overlayGrid.GestureRecognizers.Add(new TapGestureRecognizer());

		var cornerShape = new RoundRectangle();
		cornerShape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("KioskAppearanceConfig.ProductModifier.Border.CornerRadius", converter: Converter("StringToCornerRadiusConverter")));

		var panelBorder = new Border
		{
			Padding = new Thickness(0),
			HorizontalOptions = LayoutOptions.Center,
			StrokeShape = cornerShape
		};
		panelBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.ProductModifier.Border.BackColor", converter: Converter("StringToColorConverter")));
		panelBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("KioskAppearanceConfig.ProductModifier.Border.HeightOrDefault"));
		panelBorder.SetBinding(Border.StrokeProperty, new Binding("KioskAppearanceConfig.ProductModifier.Border.BorderColor", converter: Converter("StringToColorConverter")));
		panelBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("KioskAppearanceConfig.ProductModifier.Border.BorderWidthOrDefault"));
		panelBorder.SetBinding(View.VerticalOptionsProperty, new Binding("KioskContext.OverlayVerticalOrientation", converter: Converter("EVerticalAlignmentToLayoutOptionsConverter")));
		panelBorder.SetBinding(VisualElement.WidthRequestProperty, new Binding("KioskAppearanceConfig.ProductModifier.Border.WidthOrDefault"));

		var panelGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Auto)
			}
		};

		// Header: product name and close button
		var headerGrid = new Grid();
		Grid.SetRow(headerGrid, 0);
		headerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.ProductModifier.Border.BackColor", converter: Converter("StringToColorConverter")));

		var productNameText = new UITextView();
		productNameText.SetBinding(UITextView.TextProperty, new Binding("ProductName"));
		productNameText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.TitleProductName"));
		headerGrid.Children.Add(productNameText);

		var closeIcon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Glyph = (string)Resource("IconClose"),
			Size = 36d
		};
		closeIcon.SetBinding(FontImageSource.ColorProperty, new Binding("KioskAppearanceConfig.General.Palette.OnBackground", converter: Converter("StringToColorConverter")));

		var closeButton = new ImageButton
		{
			HeightRequest = 60d,
			HorizontalOptions = LayoutOptions.End,
			Style = (Style)Resource("TransparentImageButton"),
			VerticalOptions = LayoutOptions.Start,
			WidthRequest = 60d,
			Source = closeIcon
		};
		closeButton.SetBinding(ImageButton.CommandProperty, new Binding("CancelCommand"));
		headerGrid.Children.Add(closeButton);
		panelGrid.Children.Add(headerGrid);

		// Previous selections
		var previousSelectionsBorder = new Border
		{
			Padding = new Thickness(0d, 0d, 0d, 24d),
			StrokeThickness = 0d
		};
		Grid.SetRow(previousSelectionsBorder, 1);
		previousSelectionsBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("KioskAppearanceConfig.ProductModifier.PreviousSelectionsLabel.HeightOrDefault"));

		var previousSelectionsText = new UITextView
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		previousSelectionsText.SetBinding(UITextView.TextProperty, new Binding("PreviousSelectionsText"));
		previousSelectionsText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.PreviousSelectionsLabel.Text"));
		previousSelectionsBorder.Content = previousSelectionsText;
		panelGrid.Children.Add(previousSelectionsBorder);

		// Step indicator
		var stepsLayout = new HorizontalStackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			Spacing = 55d
		};
		Grid.SetRow(stepsLayout, 2);
		stepsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ProductModifierList"));
		stepsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("TotalSteps", converter: Converter("IntToPluralBoolConverter")));
		BindableLayout.SetItemTemplate(stepsLayout, new DataTemplate(new StepIndicatorTemplate { parentValues = new object[] { this } }.LoadDataTemplate));
		panelGrid.Children.Add(stepsLayout);

		// Current step
		var stepGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star)
			},
			RowSpacing = 6d
		};
		Grid.SetRow(stepGrid, 3);

		var stepTitleText = new UITextView
		{
			Margin = new Thickness(0d, 10d, 0d, 0d),
			VerticalOptions = LayoutOptions.End
		};
		Grid.SetRow(stepTitleText, 0);
		stepTitleText.SetBinding(UITextView.TextProperty, new Binding("SelectedProductModifier.TranslatedTitle"));
		stepTitleText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.TitleModifier"));
		stepGrid.Children.Add(stepTitleText);

		var ruleButton = new UIVButtonView();
		Grid.SetRow(ruleButton, 1);
		ruleButton.SetValue(UIVButtonView.ButtonHorizontalOptionsProperty, LayoutOptions.Center);
		ruleButton.SetValue(UIVButtonView.ButtonVerticalOptionsProperty, LayoutOptions.Center);
		ruleButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.ValidationButton"));
		ruleButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("SelectedProductModifier.RuleDescription", converter: Converter("StringNullOrEmptyBoolConverter")));
		ruleButton.SetBinding(UIVButtonView.TextProperty, new Binding("SelectedProductModifier.RuleDescription"));
		stepGrid.Children.Add(ruleButton);

		var itemsScrollView = new ScrollView
		{
			Margin = new Thickness(10d, 4d)
		};
		Grid.SetRow(itemsScrollView, 3);

		var itemsContainer = new VerticalStackLayout
		{
			Spacing = 8d
		};

		var itemsLayout = new VerticalStackLayout
		{
			Spacing = 8d
		};
		itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("CurrentModifierItems"));
		BindableLayout.SetItemTemplate(itemsLayout, CreateModifierItemTemplate());
		itemsContainer.Children.Add(itemsLayout);
		itemsScrollView.Content = itemsContainer;
		stepGrid.Children.Add(itemsScrollView);
		panelGrid.Children.Add(stepGrid);

		// Footer: navigation buttons and total
		var footerGrid = new Grid
		{
			Padding = new Thickness(20d, 15d),
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(2d, GridUnitType.Star)),
				new ColumnDefinition(GridLength.Star)
			},
			ColumnSpacing = 15d
		};
		Grid.SetRow(footerGrid, 4);
		footerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.ProductModifier.Border.BackColor", converter: Converter("StringToColorConverter")));

		var cancelButton = new UIVButtonView();
		Grid.SetColumn(cancelButton, 0);
		cancelButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.CancelButton"));
		cancelButton.SetBinding(UIVButtonView.CommandProperty, new Binding("CancelCommand"));
		cancelButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFirstStep"));
		cancelButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductModifier.CancelButton.Text.Text"));
		footerGrid.Children.Add(cancelButton);

		var backButton = new UIVButtonView();
		Grid.SetColumn(backButton, 0);
		backButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.BackButton"));
		backButton.SetBinding(UIVButtonView.CommandProperty, new Binding("PreviousStepCommand"));
		backButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFirstStep", converter: Converter("InverseBoolConverter")));
		backButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductModifier.BackButton.Text.Text"));
		footerGrid.Children.Add(backButton);

		var totalContainer = new VerticalStackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			Spacing = 8d,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(totalContainer, 1);

		var totalLayout = new HorizontalStackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			Spacing = 5d
		};

		var totalLabelText = new UITextView();
		totalLabelText.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.ProductModifier.TotalLabel.Text"));
		totalLabelText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.TotalLabel"));
		totalLayout.Children.Add(totalLabelText);

		var totalPriceText = new UITextView();
		totalPriceText.SetBinding(UITextView.TextProperty, new Binding("TotalPrice", stringFormat: "{0:C}"));
		totalPriceText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.TotalLabel"));
		totalLayout.Children.Add(totalPriceText);

		totalContainer.Children.Add(totalLayout);
		footerGrid.Children.Add(totalContainer);

		var nextButton = new UIVButtonView();
		Grid.SetColumn(nextButton, 2);
		nextButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.NextButton"));
		nextButton.SetBinding(UIVButtonView.CommandProperty, new Binding("NextStepCommand"));
		nextButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLastStep", converter: Converter("InverseBoolConverter")));
		nextButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductModifier.NextButton.Text.Text"));
		footerGrid.Children.Add(nextButton);

		var finishButton = new UIVButtonView();
		Grid.SetColumn(finishButton, 2);
		finishButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.FinishButton"));
		finishButton.SetBinding(UIVButtonView.CommandProperty, new Binding("NextStepCommand"));
		finishButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLastStep"));
		finishButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.ProductModifier.FinishButton.Text.Text"));
		footerGrid.Children.Add(finishButton);

		panelGrid.Children.Add(footerGrid);

		panelBorder.Content = panelGrid;
		overlayGrid.Children.Add(panelBorder);
		Content = overlayGrid;
	}
}
