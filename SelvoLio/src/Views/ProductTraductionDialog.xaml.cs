/*
 * Builds the product translation page in code: a header with back and previous/next product
 * buttons, then a scrollable body with the translation key, two prompt-and-response panels, and
 * read-only name and description fields for FR, EN, ES and DE. Every control gets its data and
 * commands through binding paths resolved against the page's binding context. Two helpers add one
 * labelled, tappable row per language. Styles come from FindStaticResource, which looks in page
 * resources and then application resources.
 */
#pragma warning disable CS1591

using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class ProductTraductionDialog : ContentPage
{
    /// <summary>
    /// Builds the layout of this content page.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "Traductions";
        this.SetAppTheme(BackgroundColorProperty, FindStaticResource("OpacityLight"), FindStaticResource("OpacityDark"));
        Shell.SetNavBarIsVisible(this, false);

        // Header: back button, title block and product navigation.
        var header = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(60)),
                new ColumnDefinition(new GridLength(60)),
            },
            Style = (Style)FindStaticResource("HeaderGridStyle"),
        };

        var backButton = new Button { Style = (Style)FindStaticResource("HeaderGoBackwardButtonStyle") };
        backButton.SetBinding(Button.CommandProperty, "QuitCommand");
        header.Add(backButton, 0);

        var titleStack = new VerticalStackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center,
        };
        titleStack.Add(new Label
        {
            Style = (Style)FindStaticResource("LabelTitleStyle"),
            Text = "TRADUCTIONS",
            HorizontalTextAlignment = TextAlignment.Center,
        });
        var productNameLabel = new Label
        {
            Style = (Style)FindStaticResource("LabelViewModelNameStyle"),
            HorizontalTextAlignment = TextAlignment.Center,
        };
        productNameLabel.SetBinding(Label.TextProperty, "Product.Name");
        titleStack.Add(productNameLabel);
        var navigationLabel = new Label
        {
            FontSize = 11,
            TextColor = Colors.Gray,
            HorizontalTextAlignment = TextAlignment.Center,
        };
        navigationLabel.SetBinding(Label.TextProperty, "NavigationText");
        navigationLabel.SetBinding(IsVisibleProperty, "HasNavigation");
        titleStack.Add(navigationLabel);
        header.Add(titleStack, 1);

        header.Add(CreateNavigationButton("◄", "PreviousProductCommand"), 2);
        header.Add(CreateNavigationButton("►", "NextProductCommand"), 3);

        // Scrollable body.
        var content = new VerticalStackLayout { Spacing = 20 };

        // Translation key.
        var keyStack = new VerticalStackLayout();
        keyStack.Add(new Label
        {
            Style = (Style)FindStaticResource("LabelRequiredFieldStyle"),
            Text = "CLÉ DE TRADUCTION (NOM REF)",
        });
        var keyEntry = new Entry { Style = (Style)FindStaticResource("IsReadOnlyEntryFieldStyle") };
        keyEntry.SetBinding(Entry.TextProperty, "Product.ExternalRef", BindingMode.TwoWay);
        keyStack.Add(keyEntry);
        content.Add(new Border
        {
            Style = (Style)FindStaticResource("FormBorderStyle"),
            Padding = new Thickness(10),
            Content = keyStack,
        });

        // AI-assisted name translation.
        var aiToggleButton = new Button
        {
            Text = "TRADUCTION ASSISTÉE PAR IA ▼",
            BackgroundColor = new Color(43, 87, 154),
            TextColor = Colors.White,
            HeightRequest = 45,
            CornerRadius = 8,
        };
        aiToggleButton.SetBinding(Button.CommandProperty, "ToggleAiPanelCommand");
        content.Add(aiToggleButton);

        var aiStack = new VerticalStackLayout { Spacing = 10 };
        aiStack.Add(new Label { Text = "AIDE À LA TRADUCTION (IA)", FontAttributes = FontAttributes.Bold });
        aiStack.Add(new Label
        {
            FontSize = 11,
            TextColor = Colors.Gray,
            Text = "1. Copier le prompt ➜ 2. Coller dans ChatGPT ➜ 3. Coller la réponse ➜ 4. Appliquer",
        });

        var aiGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(10)),
                new ColumnDefinition(GridLength.Star),
            },
        };

        var promptStack = new VerticalStackLayout { Spacing = 5 };
        promptStack.Add(new Label { Text = "PROMPT GÉNÉRÉ", FontSize = 12, FontAttributes = FontAttributes.Bold });
        var promptEditor = new Editor
        {
            IsReadOnly = true,
            HeightRequest = 150,
            BackgroundColor = new Color(239, 239, 239),
        };
        promptEditor.SetBinding(Editor.TextProperty, "PromptText");
        promptStack.Add(promptEditor);
        var copyPromptButton = new Button
        {
            Text = "COPIER",
            HeightRequest = 40,
            BackgroundColor = Colors.LightGray,
            TextColor = Colors.Black,
        };
        copyPromptButton.SetBinding(Button.CommandProperty, "CopyPromptCommand");
        promptStack.Add(copyPromptButton);
        aiGrid.Add(promptStack, 0);

        var responseStack = new VerticalStackLayout { Spacing = 5 };
        responseStack.Add(new Label { Text = "RÉPONSE IA (COLLER ICI)", FontSize = 12, FontAttributes = FontAttributes.Bold });
        var responseEditor = new Editor
        {
            HeightRequest = 150,
            BackgroundColor = Colors.White,
        };
        responseEditor.SetBinding(Editor.TextProperty, "AiResponseText");
        responseStack.Add(responseEditor);
        var applyResponseButton = new Button
        {
            Text = "APPLIQUER",
            HeightRequest = 40,
            BackgroundColor = new Color(40, 167, 69),
            TextColor = Colors.White,
        };
        applyResponseButton.SetBinding(Button.CommandProperty, "ApplyResponseCommand");
        responseStack.Add(applyResponseButton);
        aiGrid.Add(responseStack, 2);

        aiStack.Add(aiGrid);

        var aiStatusLabel = new Label
        {
            TextColor = new Color(40, 167, 69),
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Center,
        };
        aiStatusLabel.SetBinding(Label.TextProperty, "AiStatusMessage");
        aiStack.Add(aiStatusLabel);

        var aiBorder = new Border
        {
            Style = (Style)FindStaticResource("FormBorderStyle"),
            Padding = new Thickness(10),
            Content = aiStack,
        };
        aiBorder.SetBinding(IsVisibleProperty, "IsAiPanelVisible");
        content.Add(aiBorder);

        // Product names.
        var nameStack = new VerticalStackLayout { Spacing = 10 };
        nameStack.Add(new Label { Text = "NOM DU PRODUIT", FontAttributes = FontAttributes.Bold, FontSize = 16 });
        AddNameTranslation(nameStack, "FR", "SelectNameFRCommand", "NameFR");
        AddNameTranslation(nameStack, "EN", "SelectNameENCommand", "NameEN");
        AddNameTranslation(nameStack, "ES", "SelectNameESCommand", "NameES");
        AddNameTranslation(nameStack, "DE", "SelectNameDECommand", "NameDE");
        content.Add(new Border
        {
            Style = (Style)FindStaticResource("FormBorderStyle"),
            Padding = new Thickness(10),
            Content = nameStack,
        });

        // Menu descriptions.
        var descriptionStack = new VerticalStackLayout { Spacing = 10 };
        descriptionStack.Add(new Label { Text = "DESCRIPTION MENU", FontAttributes = FontAttributes.Bold, FontSize = 16 });

        var descriptionAiToggleButton = new Button
        {
            Text = "GÉNÉRER LA DESCRIPTION FR AVEC IA ▼",
            BackgroundColor = new Color(23, 162, 184),
            TextColor = Colors.White,
            CornerRadius = 6,
            HeightRequest = 40,
        };
        descriptionAiToggleButton.SetBinding(Button.CommandProperty, "ToggleDescriptionAiPanelCommand");
        descriptionStack.Add(descriptionAiToggleButton);

        var descriptionAiStack = new VerticalStackLayout { Spacing = 10 };
        descriptionAiStack.Add(new Label
        {
            FontSize = 11,
            TextColor = Colors.Gray,
            Text = "Générer une description à partir du nom du produit.",
        });

        var descriptionAiGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(10)),
                new ColumnDefinition(GridLength.Star),
            },
        };

        var descriptionPromptStack = new VerticalStackLayout { Spacing = 5 };
        descriptionPromptStack.Add(new Label { Text = "PROMPT", FontSize = 11, FontAttributes = FontAttributes.Bold });
        var descriptionPromptEditor = new Editor
        {
            IsReadOnly = true,
            HeightRequest = 120,
            BackgroundColor = new Color(239, 239, 239),
        };
        descriptionPromptEditor.SetBinding(Editor.TextProperty, "DescriptionPromptText");
        descriptionPromptStack.Add(descriptionPromptEditor);
        var copyDescriptionPromptButton = new Button { Text = "COPIER", HeightRequest = 35 };
        copyDescriptionPromptButton.SetBinding(Button.CommandProperty, "CopyDescriptionPromptCommand");
        descriptionPromptStack.Add(copyDescriptionPromptButton);
        descriptionAiGrid.Add(descriptionPromptStack, 0);

        var descriptionResponseStack = new VerticalStackLayout { Spacing = 5 };
        descriptionResponseStack.Add(new Label { Text = "RÉPONSE IA", FontSize = 11, FontAttributes = FontAttributes.Bold });
        var descriptionResponseEditor = new Editor
        {
            HeightRequest = 120,
            BackgroundColor = Colors.White,
        };
        descriptionResponseEditor.SetBinding(Editor.TextProperty, "DescriptionAiResponseText");
        descriptionResponseStack.Add(descriptionResponseEditor);
        var applyDescriptionResponseButton = new Button
        {
            Text = "APPLIQUER",
            BackgroundColor = new Color(40, 167, 69),
            TextColor = Colors.White,
            HeightRequest = 35,
        };
        applyDescriptionResponseButton.SetBinding(Button.CommandProperty, "ApplyDescriptionResponseCommand");
        descriptionResponseStack.Add(applyDescriptionResponseButton);
        descriptionAiGrid.Add(descriptionResponseStack, 2);

        descriptionAiStack.Add(descriptionAiGrid);

        var descriptionAiStatusLabel = new Label
        {
            TextColor = new Color(40, 167, 69),
            FontAttributes = FontAttributes.Bold,
        };
        descriptionAiStatusLabel.SetBinding(Label.TextProperty, "DescriptionAiStatusMessage");
        descriptionAiStack.Add(descriptionAiStatusLabel);

        var descriptionAiBorder = new Border
        {
            Padding = new Thickness(10),
            BackgroundColor = new Color(248, 249, 250),
            Content = descriptionAiStack,
        };
        descriptionAiBorder.SetBinding(IsVisibleProperty, "IsDescriptionAiPanelVisible");
        descriptionStack.Add(descriptionAiBorder);

        AddDescriptionTranslation(descriptionStack, "FR", "SelectCatalogDescriptionFRCommand", "CatalogDescriptionFR");
        AddDescriptionTranslation(descriptionStack, "EN", "SelectCatalogDescriptionENCommand", "CatalogDescriptionEN");
        AddDescriptionTranslation(descriptionStack, "ES", "SelectCatalogDescriptionESCommand", "CatalogDescriptionES");
        AddDescriptionTranslation(descriptionStack, "DE", "SelectCatalogDescriptionDECommand", "CatalogDescriptionDE");

        content.Add(new Border
        {
            Style = (Style)FindStaticResource("FormBorderStyle"),
            Padding = new Thickness(10),
            Content = descriptionStack,
        });

        var scroll = new ScrollView
        {
            Padding = new Thickness(15),
            Content = content,
        };

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(60)),
                new RowDefinition(GridLength.Star),
            },
        };
        rootGrid.Add(header, 0, 0);
        rootGrid.Add(scroll, 0, 1);

        Content = new Border
        {
            Margin = new Thickness(0, 10, 0, 10),
            HorizontalOptions = LayoutOptions.Fill,
            MaximumWidthRequest = 900,
            MinimumHeightRequest = 340,
            Style = (Style)FindStaticResource("FormBorderStyle"),
            VerticalOptions = LayoutOptions.Fill,
            Content = rootGrid,
        };
    }

    /// <summary>
    /// Navigation arrows bind visibility to HasNavigation, the same flag as the position label, so
    /// all three hide together; text color follows the light or dark theme.
    /// </summary>
    private Button CreateNavigationButton(string text, string commandPath)
    {
        var button = new Button
        {
            Text = text,
            BackgroundColor = Colors.Transparent,
        };
        button.SetBinding(Button.CommandProperty, commandPath);
        button.SetBinding(IsVisibleProperty, "HasNavigation");
        button.SetAppThemeColor(Button.TextColorProperty, Colors.Black, Colors.White);
        return button;
    }

    private void AddNameTranslation(VerticalStackLayout stack, string language, string selectCommandPath, string textPath)
    {
        stack.Add(new Label { Style = (Style)FindStaticResource("LabelFieldStyle"), Text = language });

        var row = new Grid { Margin = new Thickness(0, 0, 0, 10) };
        // The tap recognizer sits on the row grid, so tapping the row runs that language's select
        // command while the entry stays read-only.
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        tap.SetBinding(TapGestureRecognizer.CommandProperty, selectCommandPath);
        row.GestureRecognizers.Add(tap);

        var entry = new Entry { Style = (Style)FindStaticResource("IsReadOnlyEntryFieldStyle") };
        entry.SetBinding(Entry.TextProperty, textPath);
        row.Add(entry);

        stack.Add(row);
    }

    private void AddDescriptionTranslation(VerticalStackLayout stack, string language, string selectCommandPath, string textPath)
    {
        stack.Add(new Label { Style = (Style)FindStaticResource("LabelFieldStyle"), Text = language });

        var row = new Grid { Margin = new Thickness(0, 0, 0, 10) };
        var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
        tap.SetBinding(TapGestureRecognizer.CommandProperty, selectCommandPath);
        row.GestureRecognizers.Add(tap);

        // Read-only, so the description changes only through the bound textPath.
        var editor = new Editor
        {
            IsReadOnly = true,
            HeightRequest = 70,
        };
        editor.SetBinding(Editor.TextProperty, textPath);
        row.Add(editor);

        stack.Add(row);
    }

    private object FindStaticResource(string key)
    {
        // Page resources are searched first, so a page key hides an application key of the same
        // name.
        if (Resources.TryGetValue(key, out var value))
            return value;

        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;

        // A missing key throws with its name rather than returning null, so layout construction
        // stops right there.
        throw new KeyNotFoundException($"StaticResource not found for key {key}");
    }
}
