namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Action d'une touche du <see cref="VirtualKeyboard"/>.
/// </summary>
public enum EVirtualKey
{
    /// <summary>Caractère affiché sur la touche.</summary>
    Char,

    /// <summary>Espace.</summary>
    Space,

    /// <summary>Retour à la ligne ('\n').</summary>
    NewLine,

    /// <summary>Efface le dernier caractère.</summary>
    Backspace,

    /// <summary>Efface toute la valeur.</summary>
    Clear,

    /// <summary>Bascule minuscules / majuscules.</summary>
    Shift,

    /// <summary>Bascule lettres / symboles.</summary>
    Symbols
}
