/*
 * Builds the portfolio page in code: a 60-unit header row, then a scrolling stack of sample
 * controls. Bindings name PortfolioViewModel members as paths, so they resolve against the page's
 * BindingContext. Styles, colors and font sizes come from application resources.
 */
using Brimera.ApplicationObjects;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class PortfolioView : ContentPage
{
	public PortfolioView()
	{
		InitializeComponent();
	}

	/// <summary>
	/// The title and view-model-name labels share header column 1. A double tap on the title runs
	/// DisplayViewModelNameCommand.
	/// </summary>
	private void InitializeComponent()
	{
		Title = SystemConfig.AppName;
		Shell.SetNavBarIsVisible(this, false);
		Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

		var rootGrid = new Grid
		{
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(new GridLength(60)),
				new RowDefinition(GridLength.Star))
		};

		// Header
		var headerGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(new GridLength(60)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(60))),
			Style = (Style)Resource("HeaderGridStyle")
		};
		Grid.SetRow(headerGrid, 0);

		var backButton = new Button { Style = (Style)Resource("HeaderGoBackwardButtonStyle") };
		Grid.SetColumn(backButton, 0);
		backButton.SetBinding(Button.CommandProperty, nameof(PortfolioViewModel.GoBackwardCommand));
		headerGrid.Children.Add(backButton);

		var viewModelNameLabel = new Label { Style = (Style)Resource("LabelViewModelNameStyle") };
		Grid.SetColumn(viewModelNameLabel, 1);
		viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(PortfolioViewModel.IsViewModelNameVisible));
		viewModelNameLabel.SetBinding(Label.TextProperty, nameof(PortfolioViewModel.ViewModelName));
		headerGrid.Children.Add(viewModelNameLabel);

		var titleLabel = new Label
		{
			Style = (Style)Resource("LabelTitleStyle"),
			Text = SystemConfig.AppName
		};
		Grid.SetColumn(titleLabel, 1);
		var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
		titleTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PortfolioViewModel.DisplayViewModelNameCommand));
		titleLabel.GestureRecognizers.Add(titleTap);
		headerGrid.Children.Add(titleLabel);

		rootGrid.Children.Add(headerGrid);

		// Content
		var scrollView = new ScrollView();
		Grid.SetRow(scrollView, 1);

		var stack = new VerticalStackLayout
		{
			Padding = new Thickness(20),
			Spacing = 40
		};

		var pageTitle = new Label
		{
			Text = "UI Controls Portfolio",
			FontSize = 32,
			FontAttributes = FontAttributes.Bold,
			HorizontalOptions = LayoutOptions.Center
		};
		pageTitle.SetAppThemeColor(Label.TextColorProperty, PrimaryColor, PrimaryColor);
		stack.Children.Add(pageTitle);

		var titleSeparator = new BoxView { HeightRequest = 3 };
		titleSeparator.SetAppThemeColor(BoxView.ColorProperty, PrimaryColor, PrimaryColor);
		stack.Children.Add(titleSeparator);

		// UIBoolEntryView
		stack.Children.Add(SectionTitle("UIBoolEntryView"));
		stack.Children.Add(Description("Boolean toggle control with two buttons (True/False). Simple and reliable non-nullable implementation."));

		var boolEntry1 = new UIBoolEntryView();
		boolEntry1.SetValue(UIBoolEntryView.LabelTextProperty, "Activer la commande SUR PLACE");
		boolEntry1.SetValue(UIBoolEntryView.TrueValueProperty, "OUI");
		boolEntry1.SetValue(UIBoolEntryView.FalseValueProperty, "NON");
		boolEntry1.SetBinding(UIBoolEntryView.ValueProperty, nameof(PortfolioViewModel.BoolExample1), BindingMode.TwoWay);
		stack.Children.Add(boolEntry1);

		var boolEntry2 = new UIBoolEntryView();
		boolEntry2.SetValue(UIBoolEntryView.LabelTextProperty, "Enable TAKEAWAY Orders");
		boolEntry2.SetValue(UIBoolEntryView.TrueValueProperty, "ENABLED");
		boolEntry2.SetValue(UIBoolEntryView.FalseValueProperty, "DISABLED");
		boolEntry2.SetBinding(UIBoolEntryView.ValueProperty, nameof(PortfolioViewModel.BoolExample2), BindingMode.TwoWay);
		stack.Children.Add(boolEntry2);

		var boolEntry3 = new UIBoolEntryView();
		boolEntry3.SetValue(UIBoolEntryView.LabelTextProperty, "Read-Only Example (always true)");
		boolEntry3.SetValue(UIBoolEntryView.TrueValueProperty, "YES");
		boolEntry3.SetValue(UIBoolEntryView.FalseValueProperty, "NO");
		boolEntry3.SetValue(UIBoolEntryView.IsReadOnlyProperty, true);
		boolEntry3.SetBinding(UIBoolEntryView.ValueProperty, nameof(PortfolioViewModel.BoolExample3));
		stack.Children.Add(boolEntry3);

		var boolValuesGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star)),
			ColumnSpacing = 10
		};

		var bool1Caption = new Label { Text = "BoolExample1:", FontAttributes = FontAttributes.Bold };
		Grid.SetColumn(bool1Caption, 0);
		boolValuesGrid.Children.Add(bool1Caption);

		var bool1Value = new Label();
		Grid.SetColumn(bool1Value, 1);
		bool1Value.SetBinding(Label.TextProperty, nameof(PortfolioViewModel.BoolExample1));
		boolValuesGrid.Children.Add(bool1Value);

		var bool2Caption = new Label { Text = "BoolExample2:", FontAttributes = FontAttributes.Bold };
		Grid.SetColumn(bool2Caption, 2);
		boolValuesGrid.Children.Add(bool2Caption);

		stack.Children.Add(boolValuesGrid);

		stack.Children.Add(Separator());

		// UITextEntryView
		stack.Children.Add(SectionTitle("UITextEntryView"));
		stack.Children.Add(Description("Single-line text entry with floating label, reset button, and optional keyboard command."));

		var textEntry1 = new UITextEntryView();
		textEntry1.SetValue(UITextEntryView.LabelTextProperty, "Nom du produit");
		textEntry1.SetBinding(UITextEntryView.TextProperty, nameof(PortfolioViewModel.TextExample1), BindingMode.TwoWay);
		textEntry1.SetBinding(UITextEntryView.ResetCommandProperty, nameof(PortfolioViewModel.ClearText1Command));
		textEntry1.SetBinding(UITextEntryView.KeyboardCommandProperty, nameof(PortfolioViewModel.ShowKeyboardForTextCommand));
		stack.Children.Add(textEntry1);

		var textEntry2 = new UITextEntryView();
		textEntry2.SetValue(UITextEntryView.LabelTextProperty, "Code-barres (sans boutons)");
		textEntry2.SetBinding(UITextEntryView.TextProperty, nameof(PortfolioViewModel.TextExample2), BindingMode.TwoWay);
		stack.Children.Add(textEntry2);

		var textEntry3 = new UITextEntryView();
		textEntry3.SetValue(UITextEntryView.LabelTextProperty, "Read-Only Field");
		textEntry3.SetValue(UITextEntryView.TextProperty, "This text cannot be edited");
		textEntry3.SetValue(UITextEntryView.IsReadOnlyProperty, true);
		stack.Children.Add(textEntry3);

		stack.Children.Add(Separator());

		// UIEditorEntryView
		stack.Children.Add(SectionTitle("UIEditorEntryView"));
		stack.Children.Add(Description("Multi-line text editor with auto-size, floating label, and reset button."));

		var editorEntry1 = new UIEditorEntryView { HeightRequest = 150 };
		editorEntry1.SetValue(UIEditorEntryView.LabelTextProperty, "Description du produit");
		editorEntry1.SetBinding(UIEditorEntryView.TextProperty, nameof(PortfolioViewModel.EditorExample1), BindingMode.TwoWay);
		editorEntry1.SetValue(UIEditorEntryView.AutoSizeProperty, EditorAutoSizeOption.TextChanges);
		editorEntry1.SetValue(UIEditorEntryView.MaxLengthProperty, 500);
		editorEntry1.SetBinding(UIEditorEntryView.ResetCommandProperty, nameof(PortfolioViewModel.ClearEditor1Command));
		stack.Children.Add(editorEntry1);

		var editorEntry2 = new UIEditorEntryView { HeightRequest = 200 };
		editorEntry2.SetValue(UIEditorEntryView.LabelTextProperty, "Notes internes (sans auto-size)");
		editorEntry2.SetBinding(UIEditorEntryView.TextProperty, nameof(PortfolioViewModel.EditorExample2), BindingMode.TwoWay);
		editorEntry2.SetValue(UIEditorEntryView.AutoSizeProperty, EditorAutoSizeOption.Disabled);
		editorEntry2.SetValue(UIEditorEntryView.MaxLengthProperty, 1000);
		editorEntry2.SetBinding(UIEditorEntryView.ResetCommandProperty, nameof(PortfolioViewModel.ClearEditor2Command));
		stack.Children.Add(editorEntry2);

		var editorEntry3 = new UIEditorEntryView { HeightRequest = 100 };
		editorEntry3.SetValue(UIEditorEntryView.LabelTextProperty, "Commentaires (Read-Only)");
		editorEntry3.SetValue(UIEditorEntryView.TextProperty, "Ceci est un commentaire en lecture seule.\nIl ne peut pas être modifié.\n\nParfait pour afficher des informations statiques.");
		editorEntry3.SetValue(UIEditorEntryView.IsReadOnlyProperty, true);
		editorEntry3.SetValue(UIEditorEntryView.AutoSizeProperty, EditorAutoSizeOption.TextChanges);
		stack.Children.Add(editorEntry3);

		stack.Children.Add(Separator());

		// UIAutoCompleteEntryView
		stack.Children.Add(SectionTitle("UIAutoCompleteEntryView"));
		stack.Children.Add(Description("Auto-complete entry with async suggestions provider, debouncing, and custom item display."));

		var autoCompleteEntry = new UIAutoCompleteEntryView();
		autoCompleteEntry.SetValue(UIAutoCompleteEntryView.LabelTextProperty, "Rechercher un pays");
		autoCompleteEntry.SetBinding(UIAutoCompleteEntryView.TextProperty, nameof(PortfolioViewModel.AutoCompleteText), BindingMode.TwoWay);
		autoCompleteEntry.SetBinding(UIAutoCompleteEntryView.SelectedItemProperty, nameof(PortfolioViewModel.AutoCompleteSelectedItem), BindingMode.TwoWay);
		autoCompleteEntry.SetBinding(UIAutoCompleteEntryView.SuggestionsProviderProperty, "SearchCountries");
		autoCompleteEntry.SetValue(UIAutoCompleteEntryView.MinimumSearchLengthProperty, 2);
		autoCompleteEntry.SetValue(UIAutoCompleteEntryView.DebounceMillisecondsProperty, 300);
		autoCompleteEntry.SetValue(UIAutoCompleteEntryView.MaxSuggestionsProperty, 5);
		autoCompleteEntry.SetBinding(UIAutoCompleteEntryView.ResetCommandProperty, nameof(PortfolioViewModel.ClearAutoCompleteCommand));
		stack.Children.Add(autoCompleteEntry);

		var autoCompleteValuesGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Star)),
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)),
			RowSpacing = 5,
			Margin = new Thickness(0, 10, 0, 0)
		};

		var textCaption = new Label
		{
			Text = "Text:",
			FontAttributes = FontAttributes.Bold,
			Margin = new Thickness(0, 0, 10, 0)
		};
		Grid.SetRow(textCaption, 0);
		Grid.SetColumn(textCaption, 0);
		autoCompleteValuesGrid.Children.Add(textCaption);

		var textValue = new Label();
		Grid.SetRow(textValue, 0);
		Grid.SetColumn(textValue, 1);
		textValue.SetBinding(Label.TextProperty, nameof(PortfolioViewModel.AutoCompleteText));
		autoCompleteValuesGrid.Children.Add(textValue);

		var selectedCaption = new Label
		{
			Text = "Selected:",
			FontAttributes = FontAttributes.Bold,
			Margin = new Thickness(0, 0, 10, 0)
		};
		Grid.SetRow(selectedCaption, 1);
		Grid.SetColumn(selectedCaption, 0);
		autoCompleteValuesGrid.Children.Add(selectedCaption);

		var selectedValue = new Label();
		Grid.SetRow(selectedValue, 1);
		Grid.SetColumn(selectedValue, 1);
		selectedValue.SetBinding(Label.TextProperty, nameof(PortfolioViewModel.AutoCompleteSelectedItem));
		autoCompleteValuesGrid.Children.Add(selectedValue);

		stack.Children.Add(autoCompleteValuesGrid);

		var autoCompleteHint = Description("💡 Tapez au moins 2 caractères pour voir les suggestions (ex: 'Fr', 'Be', 'Can')");
		autoCompleteHint.FontAttributes = FontAttributes.Italic;
		autoCompleteHint.Margin = new Thickness(0, 10, 0, 0);
		stack.Children.Add(autoCompleteHint);

		stack.Children.Add(Separator());

		// UIBorderView
		stack.Children.Add(SectionTitle("UIBorderView"));
		stack.Children.Add(Description("Border preview control with bindable BorderConfig. Supports Min/Max size constraints."));

		var borderStack = new HorizontalStackLayout { Spacing = 20 };
		borderStack.Children.Add(new UIBorderView
		{
			MinimumHeightRequest = 80,
			MaximumHeightRequest = 120,
			MinimumWidthRequest = 150,
			MaximumWidthRequest = 200
		});
		borderStack.Children.Add(new UIBorderView
		{
			MinimumHeightRequest = 60,
			MaximumHeightRequest = 100,
			MinimumWidthRequest = 200,
			MaximumWidthRequest = 300
		});
		stack.Children.Add(borderStack);

		stack.Children.Add(Separator());

		// UIVButtonView / UIHButtonView
		stack.Children.Add(SectionTitle("UIVButtonView / UIHButtonView"));
		stack.Children.Add(Description("Vertical and Horizontal button preview controls with ButtonConfig binding."));

		var buttonStack = new HorizontalStackLayout
		{
			Spacing = 20,
			HorizontalOptions = LayoutOptions.Center
		};
		buttonStack.Children.Add(new UIVButtonView
		{
			MinimumHeightRequest = 100,
			MaximumHeightRequest = 150,
			MinimumWidthRequest = 150,
			MaximumWidthRequest = 200
		});
		buttonStack.Children.Add(new UIHButtonView
		{
			MinimumHeightRequest = 80,
			MaximumHeightRequest = 120,
			MinimumWidthRequest = 250,
			MaximumWidthRequest = 350
		});
		stack.Children.Add(buttonStack);

		var endSeparator = new BoxView { HeightRequest = 3 };
		endSeparator.SetAppThemeColor(BoxView.ColorProperty, PrimaryColor, PrimaryColor);
		stack.Children.Add(endSeparator);

		var endLabel = new Label
		{
			Text = "End of Portfolio",
			FontSize = (double)Resource("FontSizeLarge"),
			HorizontalOptions = LayoutOptions.Center
		};
		endLabel.SetAppThemeColor(Label.TextColorProperty, Colors.Gray, Colors.LightGray);
		stack.Children.Add(endLabel);

		stack.Children.Add(new BoxView { HeightRequest = 50, Color = Colors.Transparent });

		scrollView.Content = stack;
		rootGrid.Children.Add(scrollView);

		Content = rootGrid;
	}

	/// <summary>
	/// Callers cast the looked-up value, so a key holding another type throws InvalidCastException.
	/// </summary>
	private static object Resource(string key) => Application.Current.Resources[key];

	private static Color PrimaryColor => (Color)Resource("Primary");

	private static Label SectionTitle(string text)
	{
		var label = new Label
		{
			Text = text,
			FontSize = (double)Resource("FontSizeLarge"),
			FontAttributes = FontAttributes.Bold
		};
		label.SetAppThemeColor(Label.TextColorProperty, PrimaryColor, PrimaryColor);
		return label;
	}

	private static Label Description(string text)
	{
		var label = new Label
		{
			Text = text,
			FontSize = (double)Resource("FontSizeSmall")
		};
		label.SetAppThemeColor(Label.TextColorProperty, Colors.Gray, Colors.LightGray);
		return label;
	}

	private static BoxView Separator()
	{
		var boxView = new BoxView { HeightRequest = 2 };
		boxView.SetAppThemeColor(BoxView.ColorProperty, Colors.LightGray, Colors.Gray);
		return boxView;
	}
}
