namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Disposition du <see cref="VirtualKeyboard"/>.
/// </summary>
public enum EVirtualKeyboardLayout
{
    /// <summary>Clavier AZERTY complet, avec majuscules et symboles.</summary>
    Azerty,

    /// <summary>Clavier de recherche alphanumérique, sans nouvelle ligne.</summary>
    Search,

    /// <summary>Pavé numérique entier.</summary>
    Numeric,

    /// <summary>Pavé numérique avec séparateur décimal.</summary>
    Decimal,

    // Names other versions give to these layouts.
    Full = Azerty,
    Text = Azerty,
    Alphanum = Search,
    AlphaNumeric = Search,
}
