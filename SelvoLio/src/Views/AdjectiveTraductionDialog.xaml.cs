/*
 * Builds the translations page in code, binding controls to view-model members by name.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class AdjectiveTraductionDialog : ContentPage
{
	/// <summary>
	/// Style keys resolve from page resources first, then application resources.
	/// </summary>
	private void InitializeComponent()
	{
		var scope = (NameScope)(NameScope.GetNameScope(this) ?? new NameScope());
		NameScope.SetNameScope(this, scope);

		object FindResource(string key) =>
			Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

		Title = "Traductions";
		this.SetAppTheme(VisualElement.BackgroundColorProperty, FindResource("OpacityLight"), FindResource("OpacityDark"));
		Shell.SetNavBarIsVisible(this, false);

		var pageBorder = new Border
		{
			Margin = new Thickness(0, 10, 0, 10),
			HorizontalOptions = LayoutOptions.Fill,
			MaximumWidthRequest = 900,
			MinimumHeightRequest = 340,
			Style = (Style)FindResource("FormBorderStyle"),
			VerticalOptions = LayoutOptions.Fill
		};

		var rootGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(new GridLength(60)),
				new RowDefinition(GridLength.Star)
			}
		};

		// Header
		var headerGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(60)),
				new ColumnDefinition(GridLength.Star)
			},
			Style = (Style)FindResource("HeaderGridStyle")
		};
		Grid.SetRow(headerGrid, 0);

		var backButton = new Button
		{
			Style = (Style)FindResource("HeaderGoBackwardButtonStyle")
		};
		Grid.SetColumn(backButton, 0);
		backButton.SetBinding(Button.CommandProperty, "QuitCommand");
		headerGrid.Children.Add(backButton);

		var titleStack = new VerticalStackLayout
		{
			VerticalOptions = LayoutOptions.Center,
			HorizontalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(titleStack, 1);

		var titleLabel = new Label
		{
			Style = (Style)FindResource("LabelTitleStyle"),
			Text = "TRADUCTIONS",
			HorizontalTextAlignment = TextAlignment.Center
		};
		titleStack.Children.Add(titleLabel);

		var categoryNameLabel = new Label
		{
			Style = (Style)FindResource("LabelViewModelNameStyle"),
			HorizontalTextAlignment = TextAlignment.Center
		};
		categoryNameLabel.SetBinding(Label.TextProperty, "CategoryFR");
		titleStack.Children.Add(categoryNameLabel);

		headerGrid.Children.Add(titleStack);
		rootGrid.Children.Add(headerGrid);

		// Body
		var scrollView = new ScrollView
		{
			Padding = new Thickness(15)
		};
		Grid.SetRow(scrollView, 1);

		var content = new VerticalStackLayout
		{
			Spacing = 20
		};

		var toggleAiButton = new Button
		{
			Text = "TRADUCTION ASSISTÉE PAR IA ▼",
			BackgroundColor = Color.FromArgb("#2B579A"),
			TextColor = Colors.White,
			HeightRequest = 45,
			CornerRadius = 8
		};
		toggleAiButton.SetBinding(Button.CommandProperty, "ToggleAiPanelCommand");
		content.Children.Add(toggleAiButton);

		// AI panel
		var aiBorder = new Border
		{
			Style = (Style)FindResource("FormBorderStyle"),
			Padding = new Thickness(10)
		};
		aiBorder.SetBinding(VisualElement.IsVisibleProperty, "IsAiPanelVisible");

		var aiStack = new VerticalStackLayout
		{
			Spacing = 10
		};
		aiStack.Children.Add(new Label
		{
			Text = "AIDE À LA TRADUCTION (IA)",
			FontAttributes = FontAttributes.Bold
		});
		aiStack.Children.Add(new Label
		{
			FontSize = 11,
			TextColor = Colors.Gray,
			Text = "1. Copier le prompt ➜ 2. Coller dans ChatGPT ➜ 3. Coller la réponse ➜ 4. Appliquer"
		});

		var aiGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(10)),
				new ColumnDefinition(GridLength.Star)
			}
		};

		var promptStack = new VerticalStackLayout
		{
			Spacing = 5
		};
		Grid.SetColumn(promptStack, 0);
		promptStack.Children.Add(new Label
		{
			Text = "PROMPT GÉNÉRÉ",
			FontSize = 12,
			FontAttributes = FontAttributes.Bold
		});
		var promptEditor = new Editor
		{
			IsReadOnly = true,
			HeightRequest = 150,
			BackgroundColor = Color.FromArgb("#EFEFEF")
		};
		promptEditor.SetBinding(Editor.TextProperty, "PromptText");
		promptStack.Children.Add(promptEditor);
		var copyButton = new Button
		{
			Text = "COPIER",
			HeightRequest = 40,
			BackgroundColor = Colors.LightGray,
			TextColor = Colors.Black
		};
		copyButton.SetBinding(Button.CommandProperty, "CopyPromptCommand");
		promptStack.Children.Add(copyButton);
		aiGrid.Children.Add(promptStack);

		var responseStack = new VerticalStackLayout
		{
			Spacing = 5
		};
		Grid.SetColumn(responseStack, 2);
		responseStack.Children.Add(new Label
		{
			Text = "RÉPONSE IA (COLLER ICI)",
			FontSize = 12,
			FontAttributes = FontAttributes.Bold
		});
		var responseEditor = new Editor
		{
			HeightRequest = 150,
			BackgroundColor = Colors.White
		};
		responseEditor.SetBinding(Editor.TextProperty, "AiResponseText");
		responseStack.Children.Add(responseEditor);
		var applyButton = new Button
		{
			Text = "APPLIQUER",
			HeightRequest = 40,
			BackgroundColor = Color.FromArgb("#28A745"),
			TextColor = Colors.White
		};
		applyButton.SetBinding(Button.CommandProperty, "ApplyResponseCommand");
		responseStack.Children.Add(applyButton);
		aiGrid.Children.Add(responseStack);

		aiStack.Children.Add(aiGrid);

		var statusLabel = new Label
		{
			TextColor = Color.FromArgb("#28A745"),
			FontAttributes = FontAttributes.Bold,
			HorizontalOptions = LayoutOptions.Center
		};
		statusLabel.SetBinding(Label.TextProperty, "AiStatusMessage");
		aiStack.Children.Add(statusLabel);

		aiBorder.Content = aiStack;
		content.Children.Add(aiBorder);

		// Category
		var categoryBorder = new Border
		{
			Style = (Style)FindResource("FormBorderStyle"),
			Padding = new Thickness(10)
		};
		var categoryStack = new VerticalStackLayout
		{
			Spacing = 10
		};
		categoryStack.Children.Add(new Label
		{
			Text = "CATÉGORIE",
			FontAttributes = FontAttributes.Bold,
			FontSize = 16
		});

		categoryStack.Children.Add(new Label
		{
			Style = (Style)FindResource("LabelFieldStyle"),
			Text = "FR"
		});
		var categoryFrEntry = new Entry
		{
			Margin = new Thickness(0, 0, 0, 10),
			IsReadOnly = true,
			Style = (Style)FindResource("IsReadOnlyEntryFieldStyle")
		};
		categoryFrEntry.SetBinding(Entry.TextProperty, "CategoryFR");
		categoryStack.Children.Add(categoryFrEntry);

		categoryStack.Children.Add(new Label
		{
			Style = (Style)FindResource("LabelFieldStyle"),
			Text = "EN"
		});
		var categoryEnGrid = new Grid
		{
			Margin = new Thickness(0, 0, 0, 10)
		};
		var categoryEnTap = new TapGestureRecognizer
		{
			NumberOfTapsRequired = 1
		};
		categoryEnTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectCategoryENCommand");
		categoryEnGrid.GestureRecognizers.Add(categoryEnTap);
		var categoryEnEntry = new Entry
		{
			Style = (Style)FindResource("IsReadOnlyEntryFieldStyle")
		};
		categoryEnEntry.SetBinding(Entry.TextProperty, "CategoryEN");
		categoryEnGrid.Children.Add(categoryEnEntry);
		categoryStack.Children.Add(categoryEnGrid);

		categoryStack.Children.Add(new Label
		{
			Style = (Style)FindResource("LabelFieldStyle"),
			Text = "ES"
		});
		var categoryEsGrid = new Grid
		{
			Margin = new Thickness(0, 0, 0, 10)
		};
		var categoryEsTap = new TapGestureRecognizer
		{
			NumberOfTapsRequired = 1
		};
		categoryEsTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectCategoryESCommand");
		categoryEsGrid.GestureRecognizers.Add(categoryEsTap);
		var categoryEsEntry = new Entry
		{
			Style = (Style)FindResource("IsReadOnlyEntryFieldStyle")
		};
		categoryEsEntry.SetBinding(Entry.TextProperty, "CategoryES");
		categoryEsGrid.Children.Add(categoryEsEntry);
		categoryStack.Children.Add(categoryEsGrid);

		categoryStack.Children.Add(new Label
		{
			Style = (Style)FindResource("LabelFieldStyle"),
			Text = "DE"
		});
		var categoryDeGrid = new Grid
		{
			Margin = new Thickness(0, 0, 0, 10)
		};
		var categoryDeTap = new TapGestureRecognizer
		{
			NumberOfTapsRequired = 1
		};
		categoryDeTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectCategoryDECommand");
		categoryDeGrid.GestureRecognizers.Add(categoryDeTap);
		var categoryDeEntry = new Entry
		{
			Style = (Style)FindResource("IsReadOnlyEntryFieldStyle")
		};
		categoryDeEntry.SetBinding(Entry.TextProperty, "CategoryDE");
		categoryDeGrid.Children.Add(categoryDeEntry);
		categoryStack.Children.Add(categoryDeGrid);

		categoryBorder.Content = categoryStack;
		content.Children.Add(categoryBorder);

		// Adjective names
		var adjectivesBorder = new Border
		{
			Style = (Style)FindResource("FormBorderStyle"),
			Padding = new Thickness(10)
		};
		var adjectivesStack = new VerticalStackLayout
		{
			Spacing = 10
		};
		adjectivesStack.Children.Add(new Label
		{
			Text = "NOM DE L'ADJECTIF",
			FontAttributes = FontAttributes.Bold,
			FontSize = 16
		});

		var adjectiveList = new VerticalStackLayout
		{
			Spacing = 14
		};
		adjectiveList.SetBinding(BindableLayout.ItemsSourceProperty, "AdjectiveItems");

		var itemTemplate = CreateAdjectiveNameTemplate();
		adjectiveList.SetValue(BindableLayout.ItemTemplateProperty, itemTemplate);

		adjectivesStack.Children.Add(adjectiveList);
		adjectivesBorder.Content = adjectivesStack;
		content.Children.Add(adjectivesBorder);

		scrollView.Content = content;
		rootGrid.Children.Add(scrollView);
		pageBorder.Content = rootGrid;

		Content = pageBorder;
	}
}
