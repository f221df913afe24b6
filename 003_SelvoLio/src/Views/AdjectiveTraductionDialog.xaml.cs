using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class AdjectiveTraductionDialog : ContentPage
{
	/// <summary>
	/// Builds the page in code; bindings resolve against BindingContext set elsewhere.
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

		var itemTemplate = new DataTemplate();
		var templateLoader = new bsp
		{
			_scope0 = scope,
			_scope1 = scope,
			_scope2 = scope,
			_scope3 = scope,
			_scope4 = scope,
			_scope5 = scope,
			_scope6 = scope,
			_scope7 = scope,
			_scope8 = scope,
			_scope9 = scope,
			_scope10 = scope,
			_scope11 = scope,
			_scope12 = scope,
			_scope13 = scope,
			_scope14 = scope,
			_scope15 = scope,
			_scope16 = scope,
			_scope17 = scope,
			_scope18 = scope,
			_scope19 = scope,
			_scope20 = scope,
			_scope21 = scope,
			_scope22 = scope,
			_scope23 = scope,
			_scope24 = scope,
			_scope25 = scope,
			_scope26 = scope,
			_scope27 = scope,
			_scope28 = scope,
			_scope29 = scope,
			_scope30 = scope,
			_scope31 = scope,
			_scope32 = scope,
			_scope33 = scope,
			_scope34 = scope,
			_scope35 = scope,
			_scope36 = scope,
			_scope37 = scope,
			_scope38 = scope,
			_scope39 = scope,
			_scope40 = scope,
			_scope41 = scope,
			_scope42 = scope,
			_scope43 = scope,
			_scope44 = scope,
			_scope45 = scope,
			_scope46 = scope,
			_scope47 = scope,
			_scope48 = scope,
			_scope49 = scope,
			_scope50 = scope,
			_scope51 = scope,
			_scope52 = scope,
			_scope53 = scope,
			_scope54 = scope,
			_scope55 = scope,
			_scope56 = scope,
			_scope57 = scope,
			_scope58 = scope,
			_scope59 = scope,
			_scope60 = scope,
			_scope61 = scope,
			_scope62 = scope,
			_scope63 = scope,
			_scope64 = scope,
			_scope65 = scope,
			_scope66 = scope,
			_scope67 = scope,
			_scope68 = scope,
			_scope69 = scope,
			_scope70 = scope,
			_scope71 = scope,
			_scope72 = scope,
			_scope73 = scope,
			_scope74 = scope,
			_scope75 = scope,
			_scope76 = scope,
			_scope77 = scope,
			_scope78 = scope,
			_scope79 = scope,
			_scope80 = scope,
			_scope81 = scope,
			_scope82 = scope,
			_scope83 = scope,
			_scope84 = scope,
			_scope85 = scope,
			_scope86 = scope,
			_scope87 = scope,
			_scope88 = scope,
			_scope89 = scope,
			_scope90 = scope,
			_scope91 = scope,
			_scope92 = scope,
			_scope93 = scope,
			_scope94 = scope,
			_scope95 = scope,
			_scope96 = scope,
			_scope97 = scope,
			_scope98 = scope,
			_scope99 = scope,
			_scope100 = scope,
			_scope101 = scope,
			_scope102 = scope,
			_scope103 = scope,
			_scope104 = scope,
			_scope105 = scope,
			_scope106 = scope,
			_scope107 = scope,
			_scope108 = scope,
			_scope109 = scope,
			_scope110 = scope,
			_scope111 = scope,
			_scope112 = scope,
			_scope113 = scope,
			_scope114 = scope,
			_scope115 = scope,
			_scope116 = scope,
			_scope117 = scope,
			_scope118 = scope,
			_scope119 = scope,
			_scope120 = scope,
			_scope121 = scope,
			_scope122 = scope,
			_scope123 = scope,
			_scope124 = scope,
			_scope125 = scope,
			_scope126 = scope,
			_scope127 = scope,
			_scope128 = scope,
			_scope129 = scope,
			_scope130 = scope,
			_scope131 = scope,
			_scope132 = scope,
			_scope133 = scope,
			_scope134 = scope,
			_scope135 = scope,
			_scope136 = scope,
			_scope137 = scope,
			_scope138 = scope,
			_scope139 = scope,
			_scope140 = scope,
			_scope141 = scope,
			_scope142 = scope,
			_scope143 = scope,
			_scope144 = scope,
			_scope145 = scope,
			_scope146 = scope,
			_scope147 = scope,
			_scope148 = scope,
			_scope149 = scope,
			_scope150 = scope,
			_scope151 = scope,
			_scope152 = scope,
			_scope153 = scope,
			_scope154 = scope,
			_scope155 = scope,
			_scope156 = scope,
			_scope157 = scope,
			_scope158 = scope,
			_scope159 = scope,
			_scope160 = scope,
			_scope161 = scope,
			_scope162 = scope,
			_scope163 = scope,
			_scope164 = scope,
			_scope165 = scope,
			_scope166 = scope,
			_scope167 = scope,
			_scope168 = scope,
			_scope169 = scope,
			_scope170 = scope,
			_scope171 = scope,
			_scope172 = scope,
			_scope173 = scope,
			_scope174 = scope,
			_scope175 = scope,
			_scope176 = scope,
			_scope177 = scope,
			_scope178 = scope,
			_scope179 = scope,
			_scope180 = scope,
			_scope181 = scope,
			_scope182 = scope,
			_scope183 = scope,
			_scope184 = scope,
			_scope185 = scope,
			_scope186 = scope,
			_scope187 = scope,
			_scope188 = scope,
			_scope189 = scope,
			_scope190 = scope,
			_scope191 = scope,
			_scope192 = scope,
			_scope193 = scope,
			_scope194 = scope,
			_scope195 = scope,
			_scope196 = scope,
			_scope197 = scope,
			_scope198 = scope,
			_scope199 = scope,
			_scope200 = scope,
			_scope201 = scope,
			_scope202 = scope,
			_scope203 = scope,
			_scope204 = scope,
			parentValues = new object[] { itemTemplate, adjectiveList, adjectivesStack, adjectivesBorder, content, scrollView, rootGrid, pageBorder, this },
			root = this
		};
		itemTemplate.LoadTemplate = templateLoader.LoadDataTemplate;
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
