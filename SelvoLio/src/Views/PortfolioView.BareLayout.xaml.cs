/*
 * Builds the portfolio page in code, binding controls to PortfolioViewModel properties and
 * commands.
 */
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class PortfolioView : ContentPage
{
    /// <summary>
    /// No binding sets a source, so the page's BindingContext must be a PortfolioViewModel.
    /// </summary>
    private void InitializeComponent()
    {
        var goBackwardButton = new Button();
        goBackwardButton.SetBinding(Button.CommandProperty, nameof(PortfolioViewModel.GoBackwardCommand));

        var viewModelNameText = new Label();
        viewModelNameText.SetBinding(VisualElement.IsVisibleProperty, static (PortfolioViewModel vm) => vm.IsViewModelNameVisible);
        viewModelNameText.SetBinding(Label.TextProperty, static (PortfolioViewModel vm) => vm.ViewModelName);

        var displayViewModelNameButton = new Button();
        displayViewModelNameButton.SetBinding(Button.CommandProperty, nameof(PortfolioViewModel.DisplayViewModelNameCommand));

        var boolExample1Switch = new Switch();
        boolExample1Switch.SetBinding(Switch.IsToggledProperty, static (PortfolioViewModel vm) => vm.BoolExample1);

        var boolExample2Switch = new Switch();
        boolExample2Switch.SetBinding(Switch.IsToggledProperty, static (PortfolioViewModel vm) => vm.BoolExample2);

        var boolExample3Switch = new Switch();
        boolExample3Switch.SetBinding(Switch.IsToggledProperty, static (PortfolioViewModel vm) => vm.BoolExample3);

        var boolExample1Label = new Label();
        boolExample1Label.SetBinding(Label.TextProperty, static (PortfolioViewModel vm) => vm.BoolExample1);

        var textExample1Entry = new Entry();
        textExample1Entry.SetBinding(Entry.TextProperty, static (PortfolioViewModel vm) => vm.TextExample1);

        var clearText1Button = new Button();
        clearText1Button.SetBinding(Button.CommandProperty, nameof(PortfolioViewModel.ClearText1Command));

        var showKeyboardForTextButton = new Button();
        showKeyboardForTextButton.SetBinding(Button.CommandProperty, nameof(PortfolioViewModel.ShowKeyboardForTextCommand));

        var textExample2Label = new Label();
        textExample2Label.SetBinding(Label.TextProperty, static (PortfolioViewModel vm) => vm.TextExample2);

        var editorExample1Editor = new Editor();
        editorExample1Editor.SetBinding(Editor.TextProperty, static (PortfolioViewModel vm) => vm.EditorExample1);

        var clearEditor1Button = new Button();
        clearEditor1Button.SetBinding(Button.CommandProperty, nameof(PortfolioViewModel.ClearEditor1Command));

        var editorExample2Editor = new Editor();
        editorExample2Editor.SetBinding(Editor.TextProperty, static (PortfolioViewModel vm) => vm.EditorExample2);

        var clearEditor2Button = new Button();
        clearEditor2Button.SetBinding(Button.CommandProperty, nameof(PortfolioViewModel.ClearEditor2Command));

        var autoCompleteTextLabel = new Label();
        autoCompleteTextLabel.SetBinding(Label.TextProperty, static (PortfolioViewModel vm) => vm.AutoCompleteText);

        var autoCompleteSelectedItemLabel = new Label();
        autoCompleteSelectedItemLabel.SetBinding(Label.TextProperty, static (PortfolioViewModel vm) => vm.AutoCompleteSelectedItem);

        var clearAutoCompleteButton = new Button();
        clearAutoCompleteButton.SetBinding(Button.CommandProperty, nameof(PortfolioViewModel.ClearAutoCompleteCommand));

        var autoCompleteEntry = new Entry();
        autoCompleteEntry.SetBinding(Entry.TextProperty, static (PortfolioViewModel vm) => vm.AutoCompleteText);

        var autoCompleteSelectedItemEntry = new Entry();
        autoCompleteSelectedItemEntry.SetBinding(Entry.TextProperty, static (PortfolioViewModel vm) => vm.AutoCompleteSelectedItem);

        Content = new ScrollView
        {
            Content = new VerticalStackLayout
            {
                Children =
                {
                    goBackwardButton,
                    viewModelNameText,
                    displayViewModelNameButton,
                    boolExample1Switch,
                    boolExample2Switch,
                    boolExample3Switch,
                    boolExample1Label,
                    textExample1Entry,
                    clearText1Button,
                    showKeyboardForTextButton,
                    textExample2Label,
                    editorExample1Editor,
                    clearEditor1Button,
                    editorExample2Editor,
                    clearEditor2Button,
                    autoCompleteTextLabel,
                    autoCompleteSelectedItemLabel,
                    clearAutoCompleteButton,
                    autoCompleteEntry,
                    autoCompleteSelectedItemEntry
                }
            }
        };
    }
}
