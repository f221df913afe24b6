/*
 * Displays a labelled text value with optional advance and reset commands, and works out three
 * read-only visibility flags from the text and which commands are set. The flags are computed once
 * in the constructor and again whenever the three static handlers run for the Text, ResetCommand
 * or AdvanceCommand values. The reset and advance buttons never show together: reset takes
 * priority whenever there is text.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;


namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UIChoiceEntryView : ContentView
{
    public string LabelText
    {
        get => (string)GetValue(UIChoiceEntryView.LabelTextProperty);
        set => SetValue(UIChoiceEntryView.LabelTextProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(UIChoiceEntryView.TextProperty);
        set => SetValue(UIChoiceEntryView.TextProperty, value);
    }

    public ICommand? AdvanceCommand
    {
        get => (ICommand?)GetValue(UIChoiceEntryView.AdvanceCommandProperty);
        set => SetValue(UIChoiceEntryView.AdvanceCommandProperty, value);
    }

    public object? AdvanceCommandParameter
    {
        get => GetValue(UIChoiceEntryView.AdvanceCommandParameterProperty);
        set => SetValue(UIChoiceEntryView.AdvanceCommandParameterProperty, value);
    }

    public ICommand? ResetCommand
    {
        get => (ICommand?)GetValue(UIChoiceEntryView.ResetCommandProperty);
        set => SetValue(UIChoiceEntryView.ResetCommandProperty, value);
    }

    public object? ResetCommandParameter
    {
        get => GetValue(UIChoiceEntryView.ResetCommandParameterProperty);
        set => SetValue(UIChoiceEntryView.ResetCommandParameterProperty, value);
    }

    public double FloatingLabelFontSize
    {
        get => (double)GetValue(UIChoiceEntryView.FloatingLabelFontSizeProperty);
        set => SetValue(UIChoiceEntryView.FloatingLabelFontSizeProperty, value);
    }

    public double LabelFontSize
    {
        get => (double)GetValue(UIChoiceEntryView.LabelFontSizeProperty);
        set => SetValue(UIChoiceEntryView.LabelFontSizeProperty, value);
    }

    /// <summary>
    /// The three flags have private setters. UpdateVisibilityFlags is the only code that writes
    /// them, so bound views can read them but not change them.
    /// </summary>
    public bool ShouldShowFloatingLabel
    {
        get => (bool)GetValue(UIChoiceEntryView.ShouldShowFloatingLabelProperty);
        private set => SetValue(UIChoiceEntryView.ShouldShowFloatingLabelProperty, value);
    }

    public bool ShouldShowResetButton
    {
        get => (bool)GetValue(UIChoiceEntryView.ShouldShowResetButtonProperty);
        private set => SetValue(UIChoiceEntryView.ShouldShowResetButtonProperty, value);
    }

    public bool ShouldShowAdvanceButton
    {
        get => (bool)GetValue(UIChoiceEntryView.ShouldShowAdvanceButtonProperty);
        private set => SetValue(UIChoiceEntryView.ShouldShowAdvanceButtonProperty, value);
    }

    public UIChoiceEntryView()
    {
        InitializeComponent();

        // This sets the starting flags after the components are loaded. With the default empty
        // Text, the label and reset button start hidden.
        UpdateVisibilityFlags();
    }

    /// <summary>
    /// Recomputes the flags for the view that was passed in. It does nothing if the object is any
    /// other type.
    /// </summary>
    private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIChoiceEntryView choiceEntry)
        {
            choiceEntry.UpdateVisibilityFlags();
        }
    }

    private static void OnResetCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIChoiceEntryView choiceEntry)
        {
            choiceEntry.UpdateVisibilityFlags();
        }
    }

    private static void OnAdvanceCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIChoiceEntryView choiceEntry)
        {
            choiceEntry.UpdateVisibilityFlags();
        }
    }

    /// <summary>
    /// Text "abc" with both commands set gives label on, reset on and advance off. Empty text with
    /// both commands set gives label off, reset off and advance on.
    /// </summary>
    private void UpdateVisibilityFlags()
    {
        bool isValueNotEmpty = !string.IsNullOrEmpty(this.Text);

        this.ShouldShowFloatingLabel = isValueNotEmpty;
        this.ShouldShowResetButton = (this.ResetCommand is not null) && isValueNotEmpty;
        // This line reads ShouldShowResetButton, so it has to run after the reset flag is assigned
        // on the line above.
        this.ShouldShowAdvanceButton = (this.AdvanceCommand is not null) && !this.ShouldShowResetButton;
    }
}
