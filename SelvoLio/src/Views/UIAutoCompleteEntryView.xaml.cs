/*
 * An autocomplete text entry control: as Text changes, it waits out a debounce delay, then asks a
 * caller-supplied async provider for matches and shows up to MaxSuggestions of them in a list
 * sized to fit them. Each text change goes through OnTextChanged, which refreshes the
 * floating-label and reset-button flags and then starts OnTextChangedAsync. Each search cancels
 * the one before it through the shared _DebounceCts, so the list shows results for the latest text
 * only. Picking a list item in OnSuggestionSelected writes SelectedItem and Text, and
 * _IsSelectingSuggestion stops that write from starting a new search.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SelvoLio.Views;

public partial class UIAutoCompleteEntryView : ContentView
{
    /// <summary>
    /// Token source for the most recent search. Each text change cancels it and replaces it, so an
    /// earlier search that is still delayed or awaiting its provider stops or discards its results.
    /// </summary>
    private CancellationTokenSource? _DebounceCts;
    /// <summary>
    /// True only while OnSuggestionSelected writes Text. During that time OnTextChanged skips both
    /// the search and the flag update.
    /// </summary>
    private bool _IsSelectingSuggestion;

    #region Bindable Properties

    public static readonly BindableProperty LabelTextProperty =
        BindableProperty.Create(nameof(LabelText), typeof(string), typeof(UIAutoCompleteEntryView), string.Empty);

    /// <summary>
    /// The binding is two-way, so typed text flows back to the source. The change callback drives
    /// the search.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(nameof(Text), typeof(string), typeof(UIAutoCompleteEntryView), string.Empty,
            BindingMode.TwoWay, propertyChanged: OnTextChanged);

    public static readonly BindableProperty KeyboardProperty =
        BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(UIAutoCompleteEntryView), Keyboard.Default);

    public static readonly BindableProperty MaxLengthProperty =
        BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(UIAutoCompleteEntryView), int.MaxValue);

    /// <summary>
    /// Receives the current text and returns candidate strings. While it is null, no search runs,
    /// although the list is still cleared.
    /// </summary>
    public static readonly BindableProperty SuggestionsProviderProperty =
        BindableProperty.Create(nameof(SuggestionsProvider), typeof(Func<string, Task<IEnumerable<string>>>), 
            typeof(UIAutoCompleteEntryView), null);

    /// <summary>
    /// Set only by OnSuggestionSelected. Typing afterwards leaves it unchanged.
    /// </summary>
    public static readonly BindableProperty SelectedItemProperty =
        BindableProperty.Create(nameof(SelectedItem), typeof(string), typeof(UIAutoCompleteEntryView), null, BindingMode.TwoWay);

    /// <summary>
    /// The reset button is shown only when this command is non-null and there is text, so a change
    /// to the command re-evaluates that flag.
    /// </summary>
    public static readonly BindableProperty ResetCommandProperty =
        BindableProperty.Create(nameof(ResetCommand), typeof(ICommand), typeof(UIAutoCompleteEntryView), null,
            propertyChanged: OnResetCommandChanged);

    public static readonly BindableProperty ResetCommandParameterProperty =
        BindableProperty.Create(nameof(ResetCommandParameter), typeof(object), typeof(UIAutoCompleteEntryView), null);

    /// <summary>
    /// Text shorter than this skips the search. With the default of 2, "a" gets no search but "ab"
    /// does.
    /// </summary>
    public static readonly BindableProperty MinimumSearchLengthProperty =
        BindableProperty.Create(nameof(MinimumSearchLength), typeof(int), typeof(UIAutoCompleteEntryView), 2);

    public static readonly BindableProperty DebounceMillisecondsProperty =
        BindableProperty.Create(nameof(DebounceMilliseconds), typeof(int), typeof(UIAutoCompleteEntryView), 300);

    /// <summary>
    /// Caps how many provider results are copied into Suggestions. Any further results are not
    /// enumerated.
    /// </summary>
    public static readonly BindableProperty MaxSuggestionsProperty =
        BindableProperty.Create(nameof(MaxSuggestions), typeof(int), typeof(UIAutoCompleteEntryView), 5);

    public static readonly BindableProperty SuggestionItemHeightProperty =
        BindableProperty.Create(nameof(SuggestionItemHeight), typeof(double), typeof(UIAutoCompleteEntryView), 50.0);

    public static readonly BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(UIAutoCompleteEntryView), false);

    public static readonly BindableProperty LabelFontSizeProperty =
        BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(UIAutoCompleteEntryView), 10.0);

    public static readonly BindableProperty EntryFontSizeProperty =
        BindableProperty.Create(nameof(EntryFontSize), typeof(double), typeof(UIAutoCompleteEntryView), -1.0);

    public static readonly BindableProperty ShouldShowFloatingLabelProperty =
        BindableProperty.Create(nameof(ShouldShowFloatingLabel), typeof(bool), typeof(UIAutoCompleteEntryView), false);

    public static readonly BindableProperty ShouldShowResetButtonProperty =
        BindableProperty.Create(nameof(ShouldShowResetButton), typeof(bool), typeof(UIAutoCompleteEntryView), false);

    public static readonly BindableProperty ShouldShowSuggestionsProperty =
        BindableProperty.Create(nameof(ShouldShowSuggestions), typeof(bool), typeof(UIAutoCompleteEntryView), false);

    public static readonly BindableProperty IsLoadingSuggestionsProperty =
        BindableProperty.Create(nameof(IsLoadingSuggestions), typeof(bool), typeof(UIAutoCompleteEntryView), false);

    /// <summary>
    /// This default collection object is shared by every instance. The constructor replaces it with
    /// a collection of the instance's own.
    /// </summary>
    public static readonly BindableProperty SuggestionsProperty =
        BindableProperty.Create(nameof(Suggestions), typeof(ObservableCollection<string>), 
            typeof(UIAutoCompleteEntryView), new ObservableCollection<string>());

    /// <summary>
    /// Set to the number of shown items times SuggestionItemHeight.
    /// </summary>
    public static readonly BindableProperty SuggestionsHeightProperty =
        BindableProperty.Create(nameof(SuggestionsHeight), typeof(double), typeof(UIAutoCompleteEntryView), 0.0);
    
    #endregion

    #region Properties

    public string LabelText
    {
        get => (string)GetValue(LabelTextProperty);
        set => SetValue(LabelTextProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Keyboard Keyboard
    {
        get => (Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }

    public int MaxLength
    {
        get => (int)GetValue(MaxLengthProperty);
        set => SetValue(MaxLengthProperty, value);
    }

    public Func<string, Task<IEnumerable<string>>> SuggestionsProvider
    {
        get => (Func<string, Task<IEnumerable<string>>>)GetValue(SuggestionsProviderProperty);
        set => SetValue(SuggestionsProviderProperty, value);
    }

    public string SelectedItem
    {
        get => (string)GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public ICommand ResetCommand
    {
        get => (ICommand)GetValue(ResetCommandProperty);
        set => SetValue(ResetCommandProperty, value);
    }

    public object ResetCommandParameter
    {
        get => GetValue(ResetCommandParameterProperty);
        set => SetValue(ResetCommandParameterProperty, value);
    }

    public int MinimumSearchLength
    {
        get => (int)GetValue(MinimumSearchLengthProperty);
        set => SetValue(MinimumSearchLengthProperty, value);
    }

    public int DebounceMilliseconds
    {
        get => (int)GetValue(DebounceMillisecondsProperty);
        set => SetValue(DebounceMillisecondsProperty, value);
    }

    public int MaxSuggestions
    {
        get => (int)GetValue(MaxSuggestionsProperty);
        set => SetValue(MaxSuggestionsProperty, value);
    }

    public double SuggestionItemHeight
    {
        get => (double)GetValue(SuggestionItemHeightProperty);
        set => SetValue(SuggestionItemHeightProperty, value);
    }

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    public double LabelFontSize
    {
        get => (double)GetValue(LabelFontSizeProperty);
        set => SetValue(LabelFontSizeProperty, value);
    }

    public double EntryFontSize
    {
        get => (double)GetValue(EntryFontSizeProperty);
        set => SetValue(EntryFontSizeProperty, value);
    }

    public bool ShouldShowFloatingLabel
    {
        get => (bool)GetValue(ShouldShowFloatingLabelProperty);
        private set => SetValue(ShouldShowFloatingLabelProperty, value);
    }

    public bool ShouldShowResetButton
    {
        get => (bool)GetValue(ShouldShowResetButtonProperty);
        private set => SetValue(ShouldShowResetButtonProperty, value);
    }

    public bool ShouldShowSuggestions
    {
        get => (bool)GetValue(ShouldShowSuggestionsProperty);
        private set => SetValue(ShouldShowSuggestionsProperty, value);
    }

    public bool IsLoadingSuggestions
    {
        get => (bool)GetValue(IsLoadingSuggestionsProperty);
        private set => SetValue(IsLoadingSuggestionsProperty, value);
    }

    public ObservableCollection<string> Suggestions
    {
        get => (ObservableCollection<string>)GetValue(SuggestionsProperty);
        private set => SetValue(SuggestionsProperty, value);
    }

    public double SuggestionsHeight
    {
        get => (double)GetValue(SuggestionsHeightProperty);
        private set => SetValue(SuggestionsHeightProperty, value);
    }
    
    #endregion

    public UIAutoCompleteEntryView()
    {
        InitializeComponent();
        // Gives this control its own collection, so clearing or filling it cannot affect other
        // instances.
        Suggestions = new ObservableCollection<string>();
        // Default property values raise no change callbacks, so the flags are computed once here.
        UpdateVisibilityFlags();
    }

    private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIAutoCompleteEntryView view && !view._IsSelectingSuggestion)
        {
            view.UpdateVisibilityFlags();
            // The returned task is not awaited, so the callback returns at once.
            // OnTextChangedAsync catches its own exceptions.
            view.OnTextChangedAsync((string)newValue ?? string.Empty);
        }
    }

    private static void OnResetCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is UIAutoCompleteEntryView view)
        {
            view.UpdateVisibilityFlags();
        }
    }

    private async Task OnTextChangedAsync(string text)
    {
        // Cancels any pending search before this one starts. This happens even when the new text
        // turns out too short to search.
        _DebounceCts?.Cancel();
        _DebounceCts = new CancellationTokenSource();
        var token = _DebounceCts.Token;

        // Hides and empties the list at once, so results for older text never stay on screen while
        // the new search waits.
        ShouldShowSuggestions = false;
        Suggestions.Clear();

        // Whitespace-only text, short text or a missing provider ends here. This is before the
        // try, so IsLoadingSuggestions is left untouched.
        if (string.IsNullOrWhiteSpace(text) || text.Length < MinimumSearchLength || SuggestionsProvider == null)
            return;

        try
        {
            // If newer text arrives within the delay, this throws OperationCanceledException and
            // the provider is never called.
            await Task.Delay(DebounceMilliseconds, token);
            IsLoadingSuggestions = true;

            // The provider is not given the token, so the check below throws away results from a
            // call that newer text has superseded.
            var suggestions = await SuggestionsProvider(text);
            
            if (token.IsCancellationRequested)
                return;

            // Clears once more before filling, so the list holds only this search's results.
            Suggestions.Clear();
            int count = 0;
            foreach (var suggestion in suggestions)
            {
                // For example, if the provider returns 8 items and MaxSuggestions is 5, then 5 are
                // added and the height becomes 5 × 50 = 250 with the default item height.
                if (count >= MaxSuggestions) break;
                Suggestions.Add(suggestion);
                count++;
            }

            SuggestionsHeight = count * SuggestionItemHeight;
            // The list opens only when there is at least one match. An empty result keeps it
            // hidden and its height at 0.
            ShouldShowSuggestions = Suggestions.Count > 0;
        }
        catch (OperationCanceledException)
        {
            // Debounce cancelled - normal behavior
        }
        catch (Exception)
        {
        }
        finally
        {
            // Runs on success, cancellation or error alike, so the loading state never stays true
            // after this search ends.
            IsLoadingSuggestions = false;
        }
    }

    /// <summary>
    /// Selection-changed handler for the suggestion list. Only the first selected item is used, and
    /// an empty or non-string selection does nothing.
    /// </summary>
    public void OnSuggestionSelected(object sender, SelectionChangedEventArgs e)
    {
        if (e.CurrentSelection?.FirstOrDefault() is string selectedSuggestion)
        {
            // Set before Text changes, so OnTextChanged neither searches for the picked value nor
            // recomputes the label and reset flags.
            _IsSelectingSuggestion = true;
            SelectedItem = selectedSuggestion;
            Text = selectedSuggestion;
            ShouldShowSuggestions = false;
            Suggestions.Clear();
            // Reset after the writes above, so later typing searches again.
            _IsSelectingSuggestion = false;
        }
    }

    /// <summary>
    /// Whitespace-only text counts as empty, which hides the floating label and the reset button.
    /// </summary>
    private void UpdateVisibilityFlags()
    {
        bool hasText = !string.IsNullOrWhiteSpace(Text);
        ShouldShowFloatingLabel = hasText;
        ShouldShowResetButton = ResetCommand != null && hasText;
    }
}
