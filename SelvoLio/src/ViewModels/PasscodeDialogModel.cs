/*
 * View model for an on-screen password keyboard dialog. It builds a grid of key items, digits and
 * then AZERTY letter rows, and each key carries a lowercase, uppercase and symbol label. Key
 * commands append to Value, and the text shown is MaskedPassword, which is one asterisk per
 * character. The shift and symbol commands set a shared State integer, and each change is copied
 * onto every key in KeyItems. Validating or cancelling first closes the dialog through the dialog
 * service, then reports the result to Callback.
 */
using Brimera.CarreWebComponents;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// ModĹ‚le du dialogue de saisie du le mot de passe administrateur
    /// </summary>
    public partial class PasscodeDialogModel : BaseViewModel
    {
        /// <summary>
        /// Values for State, copied onto each KeyItem; LowerCase (1) is the starting state, so keys
        /// first show their first label.
        /// </summary>
        public const int UperCase = 2;
        public const int LowerCase = 1;
        public const int Symbol = 3;

        /// <summary>
        /// Création du ModĹ‚le du dialogue de saisie du mot de passe
        /// </summary>
        /// <param name="dialogService"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="initialValue"></param>
        public PasscodeDialogModel(IDialogService dialogService, string title, string message, string initialValue)
        {
            _DialogService = dialogService;
            _Title = title;
            _Value = initialValue;
            _Message = message;
            // Read once from app-wide preferences; later changes there do not move an already open
            // dialog.
            _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;

            // Must run here so that KeyItems already holds every key before any State change is
            // copied onto them.
            BuildKeysAZERTY();
        }

        /// <summary>
        /// Service d"ouverture et fermeture du dialogue
        /// </summary>
        private readonly IDialogService _DialogService;
        private IDialogService DialogService => _DialogService;

        /// <summary>
        /// Callback sur la fermeture du dialogue
        /// </summary>
        public Action<bool?, string>? Callback { get; set; }

        ////// ---- COMMANDES DU CLAVIER

        [RelayCommand]
        private void Char(string c)
        {
            // A null Value, possible when initialValue is null, starts over from the pressed
            // character: null then "a" gives "a", then "b" gives "ab".
            if (Value == null)
            {
                Value = c;
            }
            else
            {
                Value += c;
            }
            // MaskedPassword is computed from Value and has no notification of its own, so
            // bindings are told after each edit.
            OnPropertyChanged(nameof(MaskedPassword));
        }

        [ObservableProperty]
        private LayoutOptions _VerticalOptions;
        [ObservableProperty]
        private string _Value;
        [ObservableProperty]
        private string _Message;
        [ObservableProperty]
        private int _State = LowerCase;

        /// <summary>
        /// Generated hook that runs after State gets a new value (assigning the same value does not
        /// call it); each key receives the state so it can switch its label.
        /// </summary>
        partial void OnStateChanged(int value)
        {
            foreach (KeyItem b in KeyItems)
            {
                b.State = value;
            }
        }

        public string MaskedPassword
        {
            get
            {
                if (string.IsNullOrEmpty(Value))
                    return string.Empty;

                // One asterisk per character, so "abc" shows "***"; the length of the secret is
                // visible but not its content.
                return new string('*', Value.Length);
            }
        }

        /// <summary>
        /// Clavier azerty
        /// </summary>

        [ObservableProperty]
        private KeyItem _D0;
        [ObservableProperty]
        private KeyItem _D1;
        [ObservableProperty]
        private KeyItem _D2;
        [ObservableProperty]
        private KeyItem _D3;
        [ObservableProperty]
        private KeyItem _D4;
        [ObservableProperty]
        private KeyItem _D5;
        [ObservableProperty]
        private KeyItem _D6;
        [ObservableProperty]
        private KeyItem _D7;
        [ObservableProperty]
        private KeyItem _D8;
        [ObservableProperty]
        private KeyItem _D9;

        /// <summary>
        /// Letter keys by row R and column C, ten per row; each field holds the same instance that
        /// BuildKeysAZERTY adds to KeyItems, so the bound key and the state-propagated key are one
        /// object.
        /// </summary>
        [ObservableProperty]
        private KeyItem _R1C1;
        [ObservableProperty]
        private KeyItem _R1C2;
        [ObservableProperty]
        private KeyItem _R1C3;
        [ObservableProperty]
        private KeyItem _R1C4;
        [ObservableProperty]
        private KeyItem _R1C5;
        [ObservableProperty]
        private KeyItem _R1C6;
        [ObservableProperty]
        private KeyItem _R1C7;
        [ObservableProperty]
        private KeyItem _R1C8;
        [ObservableProperty]
        private KeyItem _R1C9;
        [ObservableProperty]
        private KeyItem _R1C10;

        [ObservableProperty]
        private KeyItem _R2C1;
        [ObservableProperty]
        private KeyItem _R2C2;
        [ObservableProperty]
        private KeyItem _R2C3;
        [ObservableProperty]
        private KeyItem _R2C4;
        [ObservableProperty]
        private KeyItem _R2C5;
        [ObservableProperty]
        private KeyItem _R2C6;
        [ObservableProperty]
        private KeyItem _R2C7;
        [ObservableProperty]
        private KeyItem _R2C8;
        [ObservableProperty]
        private KeyItem _R2C9;
        [ObservableProperty]
        private KeyItem _R2C10;


        [ObservableProperty]
        private KeyItem _R3C1;
        [ObservableProperty]
        private KeyItem _R3C2;
        [ObservableProperty]
        private KeyItem _R3C3;
        [ObservableProperty]
        private KeyItem _R3C4;
        [ObservableProperty]
        private KeyItem _R3C5;
        [ObservableProperty]
        private KeyItem _R3C6;
        [ObservableProperty]
        private KeyItem _R3C7;
        [ObservableProperty]
        private KeyItem _R3C8;
        [ObservableProperty]
        private KeyItem _R3C9;
        [ObservableProperty]
        private KeyItem _R3C10;

        [ObservableProperty]
        private KeyItem _R4C1;
        /// <summary>
        /// Kept apart from State so that leaving symbol mode can return to the case that was active
        /// before it.
        /// </summary>
        [ObservableProperty]
        private bool _IsUperCase = false;
        [ObservableProperty]
        private bool _IsSymbol = false;
        /// <summary>
        /// Plain list used to propagate State to every key; items are added in place, so it raises
        /// no collection change of its own.
        /// </summary>
        [ObservableProperty]
        private List<KeyItem> _KeyItems = new List<KeyItem>();
        [ObservableProperty]
        private string _Title;

        private void BuildKeysAZERTY()
        {
            // Emptied first so that a second build does not leave duplicate keys receiving state
            // changes.
            KeyItems.Clear();

            /// 0..9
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

            // Every call passes its labels in the same order: lowercase, uppercase, symbol; "a"
            // shows "A" under shift and "$" in symbol mode.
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

            R2C8 = new KeyItem("k", "K", "à");
            KeyItems.Add(R2C8);

            R2C9 = new KeyItem("l", "L", "[");
            KeyItems.Add(R2C9);

            R2C10 = new KeyItem("m", "M", "]");
            KeyItems.Add(R2C10);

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

            // Punctuation keys give the same character in both letter cases and differ only in
            // symbol mode.
            R3C7 = new KeyItem("'", "'", "<");
            KeyItems.Add(R3C7);

            R3C8 = new KeyItem(".", ".", ">");
            KeyItems.Add(R3C8);

            R3C9 = new KeyItem(".", ".", "ù");
            KeyItems.Add(R3C9);

            R3C10 = new KeyItem("@", "@", "ù");
            KeyItems.Add(R3C10);

        }

        /// <summary>
        /// Shift on: State becomes 2 and IsUperCase records it for HideSymbol.
        /// </summary>
        [RelayCommand]
        private void ShowUpercase()
        {
            State = UperCase;
            IsUperCase = true;
        }

        [RelayCommand]
        private void ShowLowercase()
        {
            State = LowerCase;
            IsUperCase = false;
        }

        /// <summary>
        /// State becomes 3, but IsUperCase is left unchanged so that the case choice survives the
        /// symbol view.
        /// </summary>
        [RelayCommand]
        private void ShowSymbols()
        {
            State = Symbol;
            IsSymbol = true;
        }

        [RelayCommand]
        private void HideSymbol()
        {
            // Restores the remembered case: shift on, then symbols, then hide takes State from 2
            // to 3 and back to 2; without shift it returns to 1.
            State = IsUperCase == true ? UperCase : LowerCase;
            IsSymbol = false;
        }

        [RelayCommand]
        private void AddNewLine()
        {
            // Appending to a null Value gives just the line break, because string concatenation
            // treats null as empty.
            Value += Environment.NewLine;
        }

        [RelayCommand]
        private void BackSpaceChar()
        {
            // Removes the last character when there are at least two, so "ab" becomes "a". A
            // single character, an empty value or one made only of whitespace such as "  " is
            // cleared entirely.
            if (String.IsNullOrWhiteSpace(Value) == false && Value.Length > 1)
            {
                Value = Value.Remove(Value.Length - 1, 1);
            }
            else
            {
                Value = string.Empty;
            }
            OnPropertyChanged(nameof(MaskedPassword));

        }

        [RelayCommand]
        private async Task Valid()
        {
            // The dialog is closed before the caller is notified, so Callback runs after the
            // dialog is gone; if closing throws, Callback is not reached.
            await DialogService.CloseDialogAsync();
            Callback?.Invoke(true, Value);
        }

        [RelayCommand]
        private async Task Cancel()
        {
            await DialogService.CloseDialogAsync();
            // Null is sent instead of the typed text, so a cancelled entry never reaches the
            // caller; the false flag tells the caller it was cancelled.
            Callback?.Invoke(false, null);
        }
    }
}
