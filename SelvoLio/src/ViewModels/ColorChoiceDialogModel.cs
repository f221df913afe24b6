/*
 * Backs a color-picking dialog: it holds a palette of ColorItem entries, tracks the current choice
 * in Value and SelectedColor, and reports the outcome through Callback. The constructor fills the
 * palette from the caller's items or a default list and seeds SelectedColor from the initial
 * color, and Loaded later marks the matching palette entry. Selected and Valid close the dialog
 * and then pass true with the chosen color to Callback, while Cancel closes it and passes false
 * with null. Customize opens a second dialog whose result becomes the single custom entry at the
 * head of the palette, without closing this one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using SelvoLio.Models;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.ViewModels;

public partial class ColorChoiceDialogModel : BaseViewModel
{
    #region Services
    readonly IDialogService _DialogService;
    IDialogService DialogService => _DialogService;

    readonly ViewModelService _ViewModelService;
    ViewModelService ViewModelService => _ViewModelService;
    #endregion

    #region Bindings
    [ObservableProperty]
    private LayoutOptions _VerticalOptions;

    [ObservableProperty]
    private string _Title;

    [ObservableProperty]
    private string _Message;

    [ObservableProperty]
    private ObservableCollection<ColorItem> _ColorItems = new ObservableCollection<ColorItem>();

    [ObservableProperty]
    private int _ColumnCount;

    [ObservableProperty]
    private bool _AllowCustom;

    [ObservableProperty]
    private Color _InitialColor;

    [ObservableProperty]
    private ColorItem _Value;

    [ObservableProperty]
    private Color _SelectedColor = Colors.Transparent;

    /// <summary>
    /// Called only after CloseDialogAsync has completed, so the receiver runs once the dialog is
    /// gone.
    /// </summary>
    public Action<bool?, Color> Callback { get; internal set; }

    [RelayCommand]
    private async Task Selected(ColorItem colorItem)
    {
        // Picking a palette entry commits at once, unlike Customize, which only updates the
        // selection.
        Value = colorItem;
        SelectedColor = colorItem.Color;

		await this._DialogService.CloseDialogAsync();
        Callback?.Invoke(true, this.SelectedColor);
    }

    [RelayCommand]
    private async Task Customize()
    {
        await ViewModelService.ShowColorSelectDialog(
            "Personnaliser la couleur",
            SelectedColor.ToHex(),
            (dialogResult, color) => {
                // A declined dialog or a blank string leaves the palette and selection unchanged.
                if (dialogResult && !string.IsNullOrWhiteSpace(color))
                {
                    // Convert hex to Color
                    Color colorFromHex = Color.Parse(color);

                    // Remove previous custom colors
                    var customColor = ColorItems.FirstOrDefault(it => it.IsCustom == true);
                    // Removing any earlier custom entry keeps at most one custom item in the list.
                    if (customColor != null)
                    {
                        ColorItems.Remove(customColor);
                    }

                    // Add new custom color at the beginning of the list
                    var colorItem = new ColorItem("Personnalisée", colorFromHex, true);
                    // Index 0 puts the custom color first, and Value plus SelectedColor follow it,
                    // but the dialog stays open until Valid, Selected or Cancel runs.
                    ColorItems.Insert(0, colorItem);
                    Value = colorItem;
                    SelectedColor = colorFromHex;
                }
            }
        );
    }

    [RelayCommand]
    private async Task Valid()
    {
		await this._DialogService.CloseDialogAsync();
		// If nothing was picked, this reports the initial color set in the constructor, or
		// Transparent when that was null.
		Callback?.Invoke(true, this.SelectedColor);
	}

    [RelayCommand]
    private async Task Cancel()
    {
		await this._DialogService.CloseDialogAsync();
		// A null color goes with false, so receivers must check the flag before using the color.
		Callback?.Invoke(false, null);
	}
    #endregion

    #region Constructor
    public ColorChoiceDialogModel(IDialogService dialogService, ViewModelService viewModelService, string title, string message, Color initialColor,
        IEnumerable<ColorItem> colorItems = null, int columnCount = 6, bool allowCustom = true)
    {
        this._DialogService = dialogService;
        _ViewModelService = viewModelService;
        _Title = title;
        Message = message;
        ColumnCount = columnCount;
        InitialColor = initialColor;
        AllowCustom = allowCustom;

        // Caller items are copied into a new collection, so Customize's insert and remove never
        // touch the caller's sequence; with null, the 24 default colors fill exactly four rows at
        // the default six columns.
        ColorItems = colorItems != null
            ? new ObservableCollection<ColorItem>(colorItems)
            : GetDefaultColors();

        VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        // A null initial color falls back to Transparent, so ToHex in Customize has a value to
        // format.
        SelectedColor = initialColor ?? Colors.Transparent;
    }
    #endregion

    #region Methods
    /// <summary>
    /// The 300 ms wait comes before the lookup, and the method is async void, so callers of Loaded
    /// do not wait for the selection to appear.
    /// </summary>
    public override async void Loaded()
    {
        base.Loaded();

        // Attendre un peu pour que le CollectionView soit complètement initialisé
        await Task.Delay(300);

        // Simuler la sélection de la couleur initiale pour afficher le CheckMark
        // Comparer avec une tolérance pour gérer les différences de représentation des couleurs
        var initialColorItem = ColorItems.FirstOrDefault(it =>
            ColorsAreEqual(it.Color, InitialColor));

        // With no match within tolerance, Value stays unset and SelectedColor keeps the
        // constructor's value.
        if (initialColorItem != null)
        {
            Value = initialColorItem;
			// Mettre à jour SelectedColor pour que le CheckMark soit visible
			SelectedColor = initialColorItem.Color;
		}
    }

    /// <summary>
    /// Compare deux couleurs avec une tolérance pour tenir compte des différences de représentation
    /// </summary>
    private static bool ColorsAreEqual(Color color1, Color color2)
    {
        // Two nulls count as equal; one null against a color does not.
        if (color1 == null || color2 == null)
            return color1 == color2;

        // Tolérance de 1% (0.01) sur chaque composante RGB et A
        const float tolerance = 0.01f;

        // Components are floats from 0 to 1, so red 0.500 against 0.505 differs by 0.005 and
        // matches, while 0.50 against 0.52 differs by 0.02 and fails; all four components must
        // pass.
        return Math.Abs(color1.Red - color2.Red) < tolerance &&
               Math.Abs(color1.Green - color2.Green) < tolerance &&
               Math.Abs(color1.Blue - color2.Blue) < tolerance &&
               Math.Abs(color1.Alpha - color2.Alpha) < tolerance;
    }

    static ObservableCollection<ColorItem> GetDefaultColors()
    {
        // Each entry is created with the custom flag false, so Customize never removes a default
        // color.
        return [
            // Couleurs primaires
            new("Rouge", Colors.Red, false),
            new("Orange", Colors.Orange, false),
            new("Jaune", Colors.Yellow, false),
            new("Vert", Colors.Green, false),
            new("Bleu", Colors.Blue, false),
            new("Violet", Colors.Purple, false),

            // Nuances de rouge
            new("Rouge foncé", Colors.DarkRed, false),

            // Nuances d'orange
            new("Orange foncé", Colors.DarkOrange, false),

            // Nuances de vert
            new("Vert foncé", Colors.DarkGreen, false),

            // Nuances de bleu
            new("Bleu foncé", Colors.DarkBlue, false),

            // Nuances de violet
            new("Violet foncé", Colors.DarkViolet, false),
            new("Magenta foncé", Colors.DarkMagenta, false),

            // Couleurs claires et pastels
            new("Rose", Colors.Pink, false),
            new("Corail", Colors.Coral, false),
            new("Or", Colors.Gold, false),
            new("Cyan", Colors.Cyan, false),
            new("Bleu clair", Colors.LightBlue, false),
            new("Lavande", Colors.Lavender, false),

            // Niveaux de gris
            new("Blanc", Colors.White, false),
            new("Gris clair", Colors.LightGray, false),
            new("Gris", Colors.Gray, false),
            new("Gris foncé", Colors.DarkGray, false),
            new("Noir", Colors.Black, false),

            // Transparent
            new("Transparent", Colors.Transparent, false)
        ];
    }
    #endregion
}
