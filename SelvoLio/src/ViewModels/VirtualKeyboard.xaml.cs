using System.Diagnostics.CodeAnalysis;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

/// <summary>
/// Gère le clavier à l'écran utilisé en interface borne pour les terminaux tactiles.
/// Affiche un layout AZERTY avec différents états (minuscules, majuscules, symboles)
/// et gère la saisie utilisateur avant validation ou annulation.
/// </summary>
public partial class KeyboardOverlayViewModel : BaseViewModel
{
    /// <summary>
    /// These values are the only states pushed to the keys. State starts at LowerCase.
    /// </summary>
    public const int UperCase = 2;
    public const int LowerCase = 1;
    public const int Symbol = 3;

    /// <summary>
    /// This is called with true and the text on validation, and with false and null on cancel.
    /// </summary>
    private readonly Action<bool?, string> _Callback;

    public KeyboardOverlayViewModel(string title, string message, string initialValue, bool isPassword, Action<bool?, string> callback, Brimera.Objects.UIConfig.ColorPalette? colorPalette = null, bool isMultiLine = false)
    {
        _Callback = callback;
        Title = title;
        // A null initial value becomes empty, so Value starts non-null and the edit commands can
        // append to it.
        Value = initialValue ?? string.Empty;
        Message = message;
        // Without a palette from the caller, the current application palette is used.
        ColorPalette = colorPalette ?? AppPalette.Current;
        // HasMessage is set only here. Assigning Message later does not update it.
        HasMessage = !string.IsNullOrEmpty(message);
        IsPasswordField = isPassword;
        // IsPasswordField stays fixed for the dialog, while IsPassword starts equal to it and is
        // flipped by ToggleShowPassword to reveal or hide the text.
        IsPassword = isPassword;
        IsMultiLine = isMultiLine;
        BuildKeysAZERTY();
    }

    /// <summary>
    /// Palette de couleurs appliquée au contexte utilisé pour garantir la cohérence visuelle.
    /// </summary>
    public Brimera.Objects.UIConfig.ColorPalette ColorPalette { get; }

    /// <summary>
    /// Indique si le champ doit masquer la saisie (utilisé pour les codes PIN ou mots de passe).
    /// </summary>
    public bool IsPasswordField { get; }

    /// <summary>
    /// Active ou désactive le mode multi-ligne du champ de saisie.
    /// </summary>
    public bool IsMultiLine { get; }

    /// <summary>
    /// Inverse de IsMultiLine utilisé pour piloter l'UI.
    /// </summary>
    public bool IsSingleLine => !IsMultiLine;

    /// <summary>
    /// Hauteur de la zone de saisie en fonction du mode multi-/mono-ligne.
    /// </summary>
    public double InputHeight => IsMultiLine ? 96d : 44d;

    /// <summary>
    /// When true the input is masked. Its initial value comes from the isPassword argument.
    /// </summary>
    [ObservableProperty]
    public partial bool IsPassword { get; set; }

    /// <summary>
    /// Contenu actuellement saisi ; mis à jour en direct.
    /// </summary>
    [ObservableProperty]
    public partial string Value { get; set; } = string.Empty;

    /// <summary>
    /// Message d'aide ou d'erreur éventuel affiché au-dessus du champ.
    /// </summary>
    [ObservableProperty]
    public partial string Message { get; set; }

    /// <summary>
    /// Indique si un message doit être affiché (true si Message non vide).
    /// </summary>
    [ObservableProperty]
    public partial bool HasMessage { get; set; }

    /// <summary>
    /// Titre du dialogue affiché en haut du clavier.
    /// </summary>
    [ObservableProperty]
    public partial string Title { get; set; }

    // AZERTY key layout represented as KeyItem instances to drive the UI and micro-state machine.

    /// <summary>
    /// Touche 0 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D0 { get; set; }

    /// <summary>
    /// Touche 1 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D1 { get; set; }

    /// <summary>
    /// Touche 2 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D2 { get; set; }

    /// <summary>
    /// Touche 3 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D3 { get; set; }

    /// <summary>
    /// Touche 4 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D4 { get; set; }

    /// <summary>
    /// Touche 5 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D5 { get; set; }

    /// <summary>
    /// Touche 6 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D6 { get; set; }

    /// <summary>
    /// Touche 7 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D7 { get; set; }

    /// <summary>
    /// Touche 8 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D8 { get; set; }

    /// <summary>
    /// Touche 9 du pavé numérique.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem D9 { get; set; }

    /// <summary>
    /// Première rangée de lettres (A Z E R T...).
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C1 { get; set; }

    /// <summary>
    /// Deuxième touche de la première rangée (z / Z / €).
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C2 { get; set; }

    /// <summary>
    /// Troisième touche de la première rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C3 { get; set; }

    /// <summary>
    /// Quatrième touche de la première rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C4 { get; set; }

    /// <summary>
    /// Cinquième touche de la première rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C5 { get; set; }

    /// <summary>
    /// Sixième touche de la première rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C6 { get; set; }

    /// <summary>
    /// Septième touche de la première rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C7 { get; set; }

    /// <summary>
    /// Huitième touche de la première rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C8 { get; set; }

    /// <summary>
    /// Neuvième touche de la première rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C9 { get; set; }

    /// <summary>
    /// Dixième touche de la première rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R1C10 { get; set; }

    /// <summary>
    /// Première touche de la seconde rangée (Q S D F G H J K L M).
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C1 { get; set; }

    /// <summary>
    /// Deuxième touche de la seconde rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C2 { get; set; }

    /// <summary>
    /// Troisième touche de la seconde rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C3 { get; set; }

    /// <summary>
    /// Quatrième touche de la seconde rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C4 { get; set; }

    /// <summary>
    /// Cinquième touche de la seconde rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C5 { get; set; }

    /// <summary>
    /// Sixième touche de la seconde rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C6 { get; set; }

    /// <summary>
    /// Septième touche de la seconde rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C7 { get; set; }

    /// <summary>
    /// Huitième touche de la seconde rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C8 { get; set; }

    /// <summary>
    /// Neuvième touche de la seconde rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C9 { get; set; }

    /// <summary>
    /// Dixième touche de la seconde rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R2C10 { get; set; }

    /// <summary>
    /// Première touche de la troisième rangée (W X C V B N ...).
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C1 { get; set; }

    /// <summary>
    /// Deuxième touche de la troisième rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C2 { get; set; }

    /// <summary>
    /// Troisième touche de la troisième rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C3 { get; set; }

    /// <summary>
    /// Quatrième touche de la troisième rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C4 { get; set; }

    /// <summary>
    /// Cinquième touche de la troisième rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C5 { get; set; }

    /// <summary>
    /// Sixième touche de la troisième rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C6 { get; set; }

    /// <summary>
    /// Septième touche de la troisième rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C7 { get; set; }

    /// <summary>
    /// Huitième touche de la troisième rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C8 { get; set; }

    /// <summary>
    /// Neuvième touche de la troisième rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C9 { get; set; }

    /// <summary>
    /// Dixième touche de la troisième rangée.
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R3C10 { get; set; }

    /// <summary>
    /// Touche de la quatrième rangée (virgule, ou @ en mode symboles).
    /// </summary>
    [ObservableProperty]
    public partial KeyItem R4C10 { get; set; }

    /// <summary>
    /// Machine d'état du clavier :
    ///   UperCase = 2 → lettres majuscules,
    ///   LowerCase = 1 → lettres minuscules,
    ///   Symbol = 3 → caractères spéciaux.
    /// Chaque changement d'état appelle <see cref="OnStateChanged(int)"/> pour mettre à jour toutes les touches.
    /// </summary>
    [ObservableProperty]
    public partial int State { get; set; } = LowerCase;

    /// <summary>
    /// Indique si le champ est actuellement en mode majuscules.
    /// </summary>
    [ObservableProperty]
    public partial bool IsUperCase { get; set; }

    /// <summary>
    /// Indique si le champ montre des symboles.
    /// </summary>
    [ObservableProperty]
    public partial bool IsSymbol { get; set; }

    /// <summary>
    /// Liste des touches instanciées (0‑9 + lettres). Sert à mapper le layout et à propager l'état.
    /// </summary>
    [ObservableProperty]
    public partial List<KeyItem> KeyItems { get; set; } = [];

    // Helper to construct the AZERTY layout once.

    /// <summary>
    /// Construit le layout AZERTY (0‑9 + lettres) à partir de la liste des KeyItem.
    /// </summary>
    private void BuildKeysAZERTY()
    {
        // Every key is both assigned to its property and added to this list. A key set on a
        // property but missing from the list would keep its old mode when State changes.
        KeyItems.Clear();

        // The three arguments follow the lowercase, uppercase, symbol order seen in the rows
        // below. Digits repeat the same text so they type the same character in every mode.
        D0 = new KeyItem("0", "0", "0");
        KeyItems.Add(D0);
        D1 = new KeyItem("1", "1", "1");
        KeyItems.Add(D1);
        D2 = new KeyItem("2", "2", "2");
        KeyItems.Add(D2);
        D3 = new KeyItem("3", "3", "3");
        KeyItems.Add(D3);
        D4 = new KeyItem("4", "4", "4");
        KeyItems.Add(D4);
        D5 = new KeyItem("5", "5", "5");
        KeyItems.Add(D5);
        D6 = new KeyItem("6", "6", "6");
        KeyItems.Add(D6);
        D7 = new KeyItem("7", "7", "7");
        KeyItems.Add(D7);
        D8 = new KeyItem("8", "8", "8");
        KeyItems.Add(D8);
        D9 = new KeyItem("9", "9", "9");
        KeyItems.Add(D9);
        //R1
        R1C1 = new KeyItem("a", "A", "$");
        KeyItems.Add(R1C1);
        R1C2 = new KeyItem("z", "Z", "€");
        KeyItems.Add(R1C2);
        R1C3 = new KeyItem("e", "E", "%");
        KeyItems.Add(R1C3);
        R1C4 = new KeyItem("r", "R", "#");
        KeyItems.Add(R1C4);
        R1C5 = new KeyItem("t", "T", "&");
        KeyItems.Add(R1C5);
        R1C6 = new KeyItem("y", "Y", "*");
        KeyItems.Add(R1C6);
        R1C7 = new KeyItem("u", "U", "(");
        KeyItems.Add(R1C7);
        R1C8 = new KeyItem("i", "I", ")");
        KeyItems.Add(R1C8);
        R1C9 = new KeyItem("o", "O", "!");
        KeyItems.Add(R1C9);
        R1C10 = new KeyItem("p", "P", "?");
        KeyItems.Add(R1C10);
        //R2
        R2C1 = new KeyItem("q", "Q", "-");
        KeyItems.Add(R2C1);
        R2C2 = new KeyItem("s", "S", "+");
        KeyItems.Add(R2C2);
        R2C3 = new KeyItem("d", "D", "=");
        KeyItems.Add(R2C3);
        R2C4 = new KeyItem("f", "F", "é");
        KeyItems.Add(R2C4);
        R2C5 = new KeyItem("g", "G", "à");
        KeyItems.Add(R2C5);
        R2C6 = new KeyItem("h", "H", "ô");
        KeyItems.Add(R2C6);
        R2C7 = new KeyItem("j", "J", "ê");
        KeyItems.Add(R2C7);
        // In symbol mode this key and R2C5 both type "à".
        R2C8 = new KeyItem("k", "K", "à");
        KeyItems.Add(R2C8);
        R2C9 = new KeyItem("l", "L", "[");
        KeyItems.Add(R2C9);
        R2C10 = new KeyItem("m", "M", "]");
        KeyItems.Add(R2C10);
        //R3
        R3C1 = new KeyItem("w", "W", "|");
        KeyItems.Add(R3C1);
        R3C2 = new KeyItem("x", "X", ":");
        KeyItems.Add(R3C2);
        R3C3 = new KeyItem("c", "C", ";");
        KeyItems.Add(R3C3);
        R3C4 = new KeyItem("v", "V", ",");
        KeyItems.Add(R3C4);
        R3C5 = new KeyItem("b", "B", ".");
        KeyItems.Add(R3C5);
        R3C6 = new KeyItem("n", "N", "\\");
        KeyItems.Add(R3C6);
        R3C7 = new KeyItem("'", "'", "<");
        KeyItems.Add(R3C7);
        R3C8 = new KeyItem(".", ".", ">");
        KeyItems.Add(R3C8);
        R3C9 = new KeyItem(".", ".", "ù");
        KeyItems.Add(R3C9);
        // In symbol mode this key and R3C9 both type "ù".
        R3C10 = new KeyItem("@", "@", "ù");
        KeyItems.Add(R3C10);
        //R4
        R4C10 = new KeyItem(",", ",", "@");
        KeyItems.Add(R4C10);
    }


    /// <summary>
    /// Insère le caractère fourni dans la valeur courante.
    /// Correspond à la saisie d'une lettre normale sans transformation UP/DOWN.
    /// </summary>
    /// <param name="c">Caractère à concaténer à <see cref="Value"/>.</param>
    [RelayCommand]
    private void Char(string c)
    {
        // Characters are always appended at the end, never at a cursor position. A null parameter
        // leaves Value unchanged, because concatenating null adds nothing.
        Value += c;
    }

    /// <summary>
    /// Supprime le dernier caractère affiché; si le champ ne contient qu'un seul
    /// caractère, la valeur est réinitialisée à chaîne vide.
    /// </summary>
    [RelayCommand]
    private void BackSpaceChar()
    {
        // A value of length 0 or 1, or one made only of whitespace, is replaced by an empty
        // string. Otherwise only the last character is removed, for example "abc" becomes "ab" and
        // "a" becomes "".
        if(!string.IsNullOrWhiteSpace(Value) && Value.Length > 1)
            Value = Value.Remove(Value.Length-1, 1);
        else Value = String.Empty;
    }


    /// <summary>
    /// Passe l'état en lettres majuscules (limiteur de micro‑state : uppercase).
    /// </summary>
    [RelayCommand]
    private void ShowUpercase()
    {
        // IsUperCase records the case that HideSymbol restores after symbol mode.
        State = UperCase;
        IsUperCase = true;
    }

    /// <summary>
    /// Passe l'état en lettres minuscules (limiteur de micro‑state : lowercase).
    /// </summary>
    [RelayCommand]
    private void ShowLowercase()
    {
        // IsUperCase is cleared so that a later HideSymbol returns to lowercase.
        State = LowerCase;
        IsUperCase = false;
    }

    /// <summary>
    /// Bascule sur l'état symboles (#, @, %, etc.).
    /// </summary>
    [RelayCommand]
    private void ShowSymbole()
    {
        // IsUperCase is kept as it was so that HideSymbol can restore the previous letter case.
        State = Symbol;
        IsSymbol = true;
    }


    /// <summary>
    /// Quitte le mode symboles et revient à l'état précédent (upper/lower).
    /// </summary>
    [RelayCommand]
    private void HideSymbol()
    {
        // This relies on ShowSymbole leaving IsUperCase untouched while symbols are shown. Leaving
        // symbol mode after uppercase returns to UperCase, otherwise to LowerCase.
        State = IsUperCase ? UperCase : LowerCase;
        IsSymbol = false;
    }


    /// <summary>
    /// Ajoute un retour à la ligne (uniquement utilisé en mode multi‑ligne).
    /// </summary>
    [RelayCommand]
    private void AddNewLine()
    {
        // Nothing here checks IsMultiLine, so this appends the platform line break in either mode.
        Value += Environment.NewLine;
    }

    [RelayCommand]
    private void ToggleShowPassword()
    {
        // This only changes masking and leaves Value untouched.
        IsPassword = !IsPassword;
    }

    /// <summary>
    /// Valide la saisie et appelle le callback en passant <c>true</c>.
    /// </summary>
    [RelayCommand]
    private void Valid()
    {
        // Value is passed exactly as typed, with no trimming. Whitespace and line breaks are kept.
        _Callback.Invoke(true, Value);
    }

    /// <summary>
    /// Annule la saisie et appelle le callback en passant <c>false</c> et valeur nulle.
    /// </summary>
    [RelayCommand]
    private void Cancel()
    {
        // On cancel the string passed is null, not the typed text. Callers must handle a null
        // value whenever the flag is false. Only true or false are passed by this class.
        _Callback.Invoke(false, null);
    }

    /// <summary>
    /// Propage le nouvel état du clavier à toutes les touches.
    /// </summary>
    partial void OnStateChanged(int value)
    {
        // The generated State setter calls this only when the new value differs from the old one.
        // Only keys already in KeyItems are updated, so a key must be added to the list before
        // State changes if it is to follow the mode.
        foreach (KeyItem b in KeyItems)
        {
            b.State = value;
        }
    }
}
