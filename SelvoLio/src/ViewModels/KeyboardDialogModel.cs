/*
 * Backs an on-screen keyboard dialog: it holds the text being typed, a title and message, and a
 * grid of key objects for the view to bind to. The constructor builds all keys once, storing each
 * in a named property and in KeyItems. Mode commands change State, and its generated change
 * handler pushes the new mode to every key in KeyItems. Character, newline and backspace commands
 * edit Value. Valid or Cancel close the dialog through the dialog service and then report the
 * outcome to Callback.
 */
using Brimera.TechnicalServices;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;

namespace SelvoLio.ViewModels;
public partial class KeyboardDialogModel : BaseViewModel
{
    #region DialogModel
    /// <summary>
    /// Receives the result once the dialog has closed: true with the typed text from Valid, or
    /// false with null from Cancel; when unset, the outcome is simply dropped.
    /// </summary>
    public Action<bool?, string?>? Callback { get; set; }
    /// <summary>
    /// Mode codes stored in State; LowerCase (1) is the starting mode because _State is initialised
    /// to it.
    /// </summary>
    public const int UperCase = 2;
    public const int LowerCase = 1;
    public const int Symbol = 3;
    private readonly IDialogService _DialogService;
    private IDialogService DialogService => _DialogService;
    #endregion

    [ObservableProperty]
    private LayoutOptions _VerticalOptions;
    /// <summary>
    /// Current keyboard mode; the generated setter calls OnStateChanged, which copies the value
    /// onto every key.
    /// </summary>
    [ObservableProperty]
    private int _State = LowerCase;
    [ObservableProperty]
    private bool _IsPassword;
    [ObservableProperty]
    private string _Value;
    [ObservableProperty]
    private string? _Message;
    [ObservableProperty]
    private KeyItem? _D0;
    [ObservableProperty]
    private KeyItem? _D1;
    [ObservableProperty]
    private KeyItem? _D2;
    [ObservableProperty]
    private KeyItem? _D3;
    [ObservableProperty]
    private KeyItem? _D4;
    [ObservableProperty]
    private KeyItem? _D5;
    [ObservableProperty]
    private KeyItem? _D6;
    [ObservableProperty]
    private KeyItem? _D7;
    [ObservableProperty]
    private KeyItem? _D8;
    [ObservableProperty]
    private KeyItem? _D9;
    [ObservableProperty]
    private KeyItem? _R1C1;
    [ObservableProperty]
    private KeyItem? _R1C2;
    [ObservableProperty]
    private KeyItem? _R1C3;
    [ObservableProperty]
    private KeyItem? _R1C4;
    [ObservableProperty]
    private KeyItem? _R1C5;
    [ObservableProperty]
    private KeyItem? _R1C6;
    [ObservableProperty]
    private KeyItem? _R1C7;
    [ObservableProperty]
    private KeyItem? _R1C8;
    [ObservableProperty]
    private KeyItem? _R1C9;
    [ObservableProperty]
    private KeyItem? _R1C10;
    [ObservableProperty]
    private KeyItem? _R2C1;
    [ObservableProperty]
    private KeyItem? _R2C2;
    [ObservableProperty]
    private KeyItem? _R2C3;
    [ObservableProperty]
    private KeyItem? _R2C4;
    [ObservableProperty]
    private KeyItem? _R2C5;
    [ObservableProperty]
    private KeyItem? _R2C6;
    [ObservableProperty]
    private KeyItem? _R2C7;
    [ObservableProperty]
    private KeyItem? _R2C8;
    [ObservableProperty]
    private KeyItem? _R2C9;
    [ObservableProperty]
    private KeyItem? _R2C10;
    [ObservableProperty]
    private KeyItem? _R3C1;
    [ObservableProperty]
    private KeyItem? _R3C2;
    [ObservableProperty]
    private KeyItem? _R3C3;
    [ObservableProperty]
    private KeyItem? _R3C4;
    [ObservableProperty]
    private KeyItem? _R3C5;
    [ObservableProperty]
    private KeyItem? _R3C6;
    [ObservableProperty]
    private KeyItem? _R3C7;
    [ObservableProperty]
    private KeyItem? _R3C8;
    [ObservableProperty]
    private KeyItem? _R3C9;
    [ObservableProperty]
    private KeyItem? _R3C10;
    [ObservableProperty]
    private KeyItem? _R4C1;
    [ObservableProperty]
    private KeyItem? _R4C10;
    /// <summary>
    /// Records the letter case while the symbol page is shown, so HideSymbol can return to the case
    /// that was active before.
    /// </summary>
    [ObservableProperty]
    private bool _IsUperCase;
    [ObservableProperty]
    private bool _IsSymbol;
    /// <summary>
    /// Holds the same key objects as the named properties, in build order; a key follows mode
    /// changes only if it is in this list.
    /// </summary>
    [ObservableProperty]
    private List<KeyItem?> _KeyItems = new List<KeyItem?>();
    [ObservableProperty]
    private string? _Title;

    /// <summary>
    /// Assigns backing fields directly, so no change notifications or OnStateChanged run during
    /// construction; initialValue may be null, and Char, AddNewLine and BackSpaceChar all accept a
    /// null Value.
    /// </summary>
    public KeyboardDialogModel(IDialogService dialogService, string? title, string? message, string? initialValue, bool isPassword = false)
    {
        this._DialogService = dialogService;
        _Title = title;
        _Value = initialValue!;
        _Message = message;
        _IsPassword = isPassword;

        // Vertical placement is read once, from the app-wide dialog preferences, when the model is
        // created.
        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        this.BuildKeysAZERTY();
    }
    /// <summary>
    /// Appends the pressed key's text to Value, or starts Value with it when Value is null; for
    /// example "ab" plus "c" gives "abc".
    /// </summary>
    [RelayCommand]
    private void Char(string? c)
    {
        if (this.Value == null)
        {
            this.Value = c;
        }
        else
        {
            this.Value += c;
        }
    }
    /// <summary>
    /// Clears KeyItems first so a rebuild does not add duplicates; each key gets three texts, which
    /// line up with the lower, upper and symbol pages.
    /// </summary>
    private void BuildKeysAZERTY()
    {
        this.KeyItems.Clear();
        // Digit keys carry the same text in all three slots, so they look the same in every mode.
        D0 = new KeyItem("0", "0", "0");
        this.KeyItems.Add(D0);
        D1 = new KeyItem("1", "1", "1");
        this.KeyItems.Add(D1);
        D2 = new KeyItem("2", "2", "2");
        this.KeyItems.Add(D2);
        D3 = new KeyItem("3", "3", "3");
        this.KeyItems.Add(D3);
        D4 = new KeyItem("4", "4", "4");
        this.KeyItems.Add(D4);
        D5 = new KeyItem("5", "5", "5");
        this.KeyItems.Add(D5);
        D6 = new KeyItem("6", "6", "6");
        this.KeyItems.Add(D6);
        D7 = new KeyItem("7", "7", "7");
        this.KeyItems.Add(D7);
        D8 = new KeyItem("8", "8", "8");
        this.KeyItems.Add(D8);
        D9 = new KeyItem("9", "9", "9");
        this.KeyItems.Add(D9);
        // Letter rows follow AZERTY order, with the symbol page text as the third argument.
        R1C1 = new KeyItem("a", "A", "$");
        this.KeyItems.Add(R1C1);
        R1C2 = new KeyItem("z", "Z", "€");
        this.KeyItems.Add(R1C2);
        R1C3 = new KeyItem("e", "E", "%");
        this.KeyItems.Add(R1C3);
        R1C4 = new KeyItem("r", "R", "#");
        this.KeyItems.Add(R1C4);
        R1C5 = new KeyItem("t", "T", "&");
        this.KeyItems.Add(R1C5);
        R1C6 = new KeyItem("y", "Y", "*");
        this.KeyItems.Add(R1C6);
        R1C7 = new KeyItem("u", "U", "(");
        this.KeyItems.Add(R1C7);
        R1C8 = new KeyItem("i", "I", ")");
        this.KeyItems.Add(R1C8);
        R1C9 = new KeyItem("o", "O", "!");
        this.KeyItems.Add(R1C9);
        R1C10 = new KeyItem("p", "P", "?");
        this.KeyItems.Add(R1C10);
        R2C1 = new KeyItem("q", "Q", "-");
        this.KeyItems.Add(R2C1);
        R2C2 = new KeyItem("s", "S", "+");
        this.KeyItems.Add(R2C2);
        R2C3 = new KeyItem("d", "D", "=");
        this.KeyItems.Add(R2C3);
        R2C4 = new KeyItem("f", "F", "é");
        this.KeyItems.Add(R2C4);
        R2C5 = new KeyItem("g", "G", "à");
        this.KeyItems.Add(R2C5);
        R2C6 = new KeyItem("h", "H", "ô");
        this.KeyItems.Add(R2C6);
        R2C7 = new KeyItem("j", "J", "ê");
        this.KeyItems.Add(R2C7);
        R2C8 = new KeyItem("k", "K", "à");
        this.KeyItems.Add(R2C8);
        R2C9 = new KeyItem("l", "L", "[");
        this.KeyItems.Add(R2C9);
        R2C10 = new KeyItem("m", "M", "]");
        this.KeyItems.Add(R2C10);
        R3C1 = new KeyItem("w", "W", "|");
        this.KeyItems.Add(R3C1);
        R3C2 = new KeyItem("x", "X", ":");
        this.KeyItems.Add(R3C2);
        R3C3 = new KeyItem("c", "C", ";");
        this.KeyItems.Add(R3C3);
        R3C4 = new KeyItem("v", "V", ",");
        this.KeyItems.Add(R3C4);
        R3C5 = new KeyItem("b", "B", ".");
        this.KeyItems.Add(R3C5);
        R3C6 = new KeyItem("n", "N", "\\");
        this.KeyItems.Add(R3C6);
        R3C7 = new KeyItem("'", "'", "<");
        this.KeyItems.Add(R3C7);
        R3C8 = new KeyItem(".", ".", ">");
        this.KeyItems.Add(R3C8);
        R3C9 = new KeyItem(".", ".", "ù");
        this.KeyItems.Add(R3C9);
        R3C10 = new KeyItem("@", "@", "ù");
        this.KeyItems.Add(R3C10);
        R4C10 = new KeyItem(",", ",", "@");
        this.KeyItems.Add(R4C10);
    }


    #region Command
    /// <summary>
    /// Setting State pushes uppercase to the keys; IsUperCase is kept for the view and for
    /// HideSymbol.
    /// </summary>
    [RelayCommand]
    private void ShowUpercase()
    {
        this.State = UperCase;
        this.IsUperCase = true;
    }
    [RelayCommand]
    private void ShowLowercase()
    {
        this.State = LowerCase;
        this.IsUperCase = false;
    }
    [RelayCommand]
    private void ShowSymbole()
    {
        this.State = Symbol;
        this.IsSymbol = true;

    }
    [RelayCommand]
    private void HideSymbol()
    {
        // Example: uppercase, then symbols, then hide sets State back to UperCase (2) rather than
        // to lowercase.
        this.State = this.IsUperCase ? UperCase : LowerCase;
        this.IsSymbol = false;
    }
    [RelayCommand]
    private void AddNewLine()
    {
        // When Value is null, concatenation yields just the newline.
        this.Value += Environment.NewLine;
    }
    [RelayCommand]
    private void BackSpaceChar()
    {
        // Empty, whitespace-only and one-character values all become empty; for example "ab"
        // becomes "a", while "a" or "  " become "".
        if (!string.IsNullOrWhiteSpace(this.Value) && Value.Length > 1)
        {
            this.Value = Value.Remove(Value.Length - 1, 1);
        }
        else
        {
            this.Value = string.Empty;
        }
    }
    [RelayCommand]
    private async Task Valid()
    {
        // Closing comes before the callback, so the caller acts on the result after the dialog is
        // gone; if closing throws, the callback is not reached.
        await this.DialogService.CloseDialogAsync();
        Callback?.Invoke(true, Value);
    }
    [RelayCommand]
    private async Task Cancel()
    {
        await this.DialogService.CloseDialogAsync();
        Callback?.Invoke(false, null);
    }
    #endregion
    #region ObservablePropertyCallBack

    #region State Change
    /// <summary>
    /// The toolkit calls this only when State actually changes value; null entries in KeyItems are
    /// skipped by the conditional access.
    /// </summary>
    partial void OnStateChanged(int value)
    {
        /// reherier les touche du clavier a changer de statut 
        foreach (KeyItem? key in KeyItems)
        {
            key?.State = value;
        }
    }
    #endregion
    #endregion
}
