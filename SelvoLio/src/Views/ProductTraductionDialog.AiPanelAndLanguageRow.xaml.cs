/*
 * Sets up a translation dialog page and builds parts of its layout in code. The constructor makes
 * the view model the page's binding context. Two static helpers build view pieces whose controls
 * bind to property and command paths given as strings. Those paths resolve against whatever
 * binding context the returned views inherit once they are placed in the page.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class ProductTraductionDialog : ContentPage
{
    public ProductTraductionDialog(ProductTraductionDialogModel viewModel)
    {
        InitializeComponent();
        // Child views inherit this binding context, so the path strings passed to the helpers
        // resolve against this view model.
        BindingContext = viewModel;
    }

    /// <summary>
    /// The toggle button sits outside the inner panel, so it stays visible to reopen the panel when
    /// the bound visibility is false.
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
        // One binding on the inner stack shows or hides the prompt, copy, response, apply and
        // status controls together.
        panel.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);

        return new VerticalStackLayout
        {
            Spacing = 6,
            Children = { toggleButton, panel }
        };
    }

    /// <summary>
    /// When multiline is true the input is an Editor that grows with its text; otherwise it is a
    /// single-line Entry. Both bind Text to textPath.
    /// </summary>
    private static View CreateLanguageRow(string languageCode, string selectCommandPath, string textPath, bool multiline)
    {
        var selectButton = new Button { Text = languageCode };
        selectButton.SetBinding(Button.CommandProperty, selectCommandPath);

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

        // The Auto column fits the button's language-code text and the Star column takes the rest.
        // For example, a 400-wide row with a 60-wide button leaves 332 for the input after the 8
        // spacing.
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
