/*
 * Restricts an Entry's text to digits, with an optional leading minus and an optional decimal
 * part, each switched on by a bindable flag. On every TextChanged the new text is matched against
 * a pattern built from the current flags, and any text that fails is replaced by the previous
 * text.
 */
using System.Text.RegularExpressions;

namespace SelvoLio.Behaviors;

public class NumericValidationBehavior : Behavior<Entry>
{
    public static readonly BindableProperty AllowDecimalProperty =
        BindableProperty.Create(nameof(AllowDecimal), typeof(bool), typeof(NumericValidationBehavior), false);

    public static readonly BindableProperty AllowNegativeProperty =
        BindableProperty.Create(nameof(AllowNegative), typeof(bool), typeof(NumericValidationBehavior), false);


    public bool AllowDecimal
    {
        get => (bool)GetValue(AllowDecimalProperty);
        set => SetValue(AllowDecimalProperty, value);
    }

    public bool AllowNegative
    {
        get => (bool)GetValue(AllowNegativeProperty);
        set => SetValue(AllowNegativeProperty, value);
    }

    protected override void OnAttachedTo(Entry entry)
    {
        entry.TextChanged += OnEntryTextChanged;
        base.OnAttachedTo(entry);
    }

    protected override void OnDetachingFrom(Entry entry)
    {
        entry.TextChanged -= OnEntryTextChanged;
        base.OnDetachingFrom(entry);
    }

    private void OnEntryTextChanged(object? sender, TextChangedEventArgs args)
    {
        if (sender is not Entry entry)
            return;

        // Null or empty text always passes, so the field can be cleared.
        if (string.IsNullOrEmpty(args.NewTextValue))
            return;

        // Rebuilt on each change, so switching AllowDecimal or AllowNegative at run time applies
        // from the next keystroke.
        var regexPattern = BuildRegexPattern();

        // Assigning Text below raises TextChanged again, this time with the restored value as
        // NewTextValue.
        if (!Regex.IsMatch(args.NewTextValue, regexPattern))
        {
            // Restaure l'ancienne valeur si ce n'est pas un nombre valide
            entry.Text = args.OldTextValue;
        }
    }

    /// <summary>
    /// With both flags true the result is ^-?[0-9]*([.,][0-9]*)?$, so "-", "12," and "-3.5" pass
    /// while "1.2.3" and "+4" fail; with both false it is ^[0-9]*$.
    /// </summary>
    private string BuildRegexPattern()
    {
        // Construit un pattern regex en fonction des propriétés
        var pattern = "^";

        if (AllowNegative)
            pattern += "-?";

        pattern += "[0-9]*";

        if (AllowDecimal)
            pattern += "([.,][0-9]*)?";  // Accepte . ou , selon la culture

        pattern += "$";

        return pattern;
    }
}
