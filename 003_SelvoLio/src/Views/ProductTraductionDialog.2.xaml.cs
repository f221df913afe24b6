using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ProductTraductionDialog : ContentPage
{
    public ProductTraductionDialog(ProductTraductionDialogModel viewModel)
    {
        InitializeComponent();
        // Bindings created above resolve once this context is set.
        BindingContext = viewModel;
    }

    /// <summary>
    /// Every binding uses a string path resolved against the BindingContext at runtime; a
    /// misspelled path shows nothing and raises no error.
    /// </summary>
    private void InitializeComponent()
    {
        var quitButton = new Button { Text = "Quitter" };
        quitButton.SetBinding(Button.CommandProperty, "QuitCommand");

        var productNameEntry = new Entry();
        productNameEntry.SetBinding(Entry.TextProperty, "Product.Name");

        var navigationLabel = new Label { VerticalOptions = LayoutOptions.Center };
        navigationLabel.SetBinding(Label.TextProperty, "NavigationText");
        navigationLabel.SetBinding(VisualElement.IsVisibleProperty, "HasNavigation");

        var previousButton = new Button { Text = "<" };
        previousButton.SetBinding(Button.CommandProperty, "PreviousProductCommand");
        previousButton.SetBinding(VisualElement.IsVisibleProperty, "HasNavigation");

        var nextButton = new Button { Text = ">" };
        nextButton.SetBinding(Button.CommandProperty, "NextProductCommand");
        nextButton.SetBinding(VisualElement.IsVisibleProperty, "HasNavigation");

        var externalRefLabel = new Label();
        externalRefLabel.SetBinding(Label.TextProperty, "Product.ExternalRef");

        var header = new HorizontalStackLayout
        {
            Spacing = 10,
            Children = { quitButton, productNameEntry, previousButton, navigationLabel, nextButton }
        };

        var nameAiPanel = CreateAiPanel(
            "ToggleAiPanelCommand",
            "IsAiPanelVisible",
            "PromptText",
            "CopyPromptCommand",
            "AiResponseText",
            "ApplyResponseCommand",
            "AiStatusMessage");

        var nameRows = new VerticalStackLayout
        {
            Spacing = 6,
            Children =
            {
                CreateLanguageRow("FR", "SelectNameFRCommand", "NameFR", false),
                CreateLanguageRow("EN", "SelectNameENCommand", "NameEN", false),
                CreateLanguageRow("ES", "SelectNameESCommand", "NameES", false),
                CreateLanguageRow("DE", "SelectNameDECommand", "NameDE", false)
            }
        };

        var descriptionAiPanel = CreateAiPanel(
            "ToggleDescriptionAiPanelCommand",
            "IsDescriptionAiPanelVisible",
            "DescriptionPromptText",
            "CopyDescriptionPromptCommand",
            "DescriptionAiResponseText",
            "ApplyDescriptionResponseCommand",
            "DescriptionAiStatusMessage");

        var descriptionRows = new VerticalStackLayout
        {
            Spacing = 6,
            Children =
            {
                CreateLanguageRow("FR", "SelectCatalogDescriptionFRCommand", "CatalogDescriptionFR", true),
                CreateLanguageRow("EN", "SelectCatalogDescriptionENCommand", "CatalogDescriptionEN", true),
                CreateLanguageRow("ES", "SelectCatalogDescriptionESCommand", "CatalogDescriptionES", true)
            }
        };

        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Padding = 20,
                Spacing = 12,
                Children =
                {
                    header,
                    externalRefLabel,
                    nameAiPanel,
                    nameRows,
                    descriptionAiPanel,
                    descriptionRows
                }
            }
        };
    }

    /// <summary>
    /// Builds one assistant block from binding paths, so the name and description panels share a
    /// layout but bind to separate view-model members.
    /// </summary>
    private static View CreateAiPanel(
        string toggleCommandPath,
        string isVisiblePath,
        string promptPath,
        string copyCommandPath,
        string responsePath,
        string applyCommandPath,
        string statusPath)
    {
        var toggleButton = new Button { Text = "IA" };
        toggleButton.SetBinding(Button.CommandProperty, toggleCommandPath);

        var promptEditor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
        promptEditor.SetBinding(Editor.TextProperty, promptPath);

        var copyButton = new Button { Text = "Copier" };
        copyButton.SetBinding(Button.CommandProperty, copyCommandPath);

        var responseEditor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
        responseEditor.SetBinding(Editor.TextProperty, responsePath);

        var applyButton = new Button { Text = "Appliquer" };
        applyButton.SetBinding(Button.CommandProperty, applyCommandPath);

        var statusLabel = new Label();
        statusLabel.SetBinding(Label.TextProperty, statusPath);

        var panel = new VerticalStackLayout
        {
            Spacing = 6,
            Children = { promptEditor, copyButton, responseEditor, applyButton, statusLabel }
        };
        // The toggle button sits outside this panel, so it stays visible and can reopen the panel
        // after the bound flag hides it.
        panel.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);

        return new VerticalStackLayout
        {
            Spacing = 6,
            Children = { toggleButton, panel }
        };
    }

    private static View CreateLanguageRow(string languageCode, string selectCommandPath, string textPath, bool multiline)
    {
        var selectButton = new Button { Text = languageCode };
        selectButton.SetBinding(Button.CommandProperty, selectCommandPath);

        // Multiline text gets an Editor that grows with its content; single-line text gets an
        // Entry.
        View input;
        if (multiline)
        {
            var editor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
            editor.SetBinding(Editor.TextProperty, textPath);
            input = editor;
        }
        else
        {
            var entry = new Entry();
            entry.SetBinding(Entry.TextProperty, textPath);
            input = entry;
        }

        // The language button keeps its natural width and the input fills the rest of the row.
        var row = new Grid
        {
            ColumnSpacing = 8,
            ColumnDefinitions =
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star }
            }
        };
        row.Add(selectButton, 0, 0);
        row.Add(input, 1, 0);
        return row;
    }
}
