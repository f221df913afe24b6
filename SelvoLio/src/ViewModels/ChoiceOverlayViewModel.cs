using System;
using System.Collections.ObjectModel;
using System.Linq;

using Brimera.Objects;
using Brimera.Objects.UIConfig;

using SelvoLio.Services;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

/// <summary>ViewModel pour l'overlay modale choix (sélection d'un élément dans une liste).</summary>
public partial class ChoiceOverlayViewModel: BaseViewModel
{

#region Callback

    /// <summary>Callback invoquée à chaque action utilisateur.</summary>
    private readonly Action<bool?, ChoiceItem> _Callback;

#endregion

#region Observables — CommunityToolkit.Mvvm

    /// <summary>Titre de affichage dans l'en-tête de popin.</summary>
    [ObservableProperty]
    private string title;

    /// <summary>Message descriptif de l'opération en cours.</summary>
    [ObservableProperty]
    private string message;

    /// <summary>Indique si le message a un contenu texte (binding pour show/hide).</summary>
    [ObservableProperty]
    private bool hasMessage;

    /// <summary>Nombre de colonnes dans la grille des boutons.</summary>
    [ObservableProperty]
    private int columnCount;

    /// <summary>Collection observable des éléments de sélection.</summary>
    [ObservableProperty]
    private ObservableCollection<ChoiceItem> choiceItems = new();

    /// <summary>Valeur initiale fournie par l'appelant (pour pré-sélection).</summary>
    [ObservableProperty]
    private string initialValue;

    /// <summary>Élément actuellement sélectionné par l'utilisateur.</summary>
    [ObservableProperty]
    private ChoiceItem value;

    /// <summary>Palette de couleurs de la borne de paiement courante.</summary>
    public ColorPalette ColorPalette { get; }

#endregion

#region Constructeur

    /// <summary>
    /// Items are copied into a new collection, and a null sequence makes the ObservableCollection
    /// constructor throw.
    /// </summary>
    public ChoiceOverlayViewModel(
        string title,
        string message,
        string initialValue,
        System.Collections.Generic.IEnumerable<ChoiceItem> choiceItems,
        int columnCount,
        Action<bool?, ChoiceItem> callback,
        ColorPalette colorPalette = null
    )
    {
        _Callback    = callback;
        Title        = title;
        Message      = message;
        // HasMessage is set only here, so it reflects the message passed in and not later changes
        // to Message.
        HasMessage   = !string.IsNullOrEmpty(message);
        ColumnCount  = columnCount;
        InitialValue = initialValue;

        ColorPalette = colorPalette ?? AppPalette.Current;

        // InitialValue is matched to ChoiceItem.Value with ordinal string equality. The first
        // match wins, and no match leaves Value null.
        ChoiceItems = new ObservableCollection<ChoiceItem>(choiceItems);

        // Pré-remplit le choix courant si une valeur initiale est fournie et trouvée dans la liste.
        if (!string.IsNullOrEmpty(initialValue))
            Value = ChoiceItems.FirstOrDefault(it => it.Value == InitialValue);
    }

#endregion

#region Commandes

    /// <summary>Sélectionne un item dans la grille.</summary>
    [RelayCommand]
    private void Selected(ChoiceItem value)
    {
        // Unlike the machine picker, every tap confirms at once and calls back again.
        Value = value;
        _Callback(true, Value);
    }

    /// <summary>Valide le choix en cours.</summary>
    [RelayCommand]
    private void Valid()
    {
        // With nothing selected, the callback still gets true and a null item. Only an item
        // flagged IsNull is held back.
        if (Value != null && Value.IsNull) // On évite les sélections nulles.
            return;

        _Callback(true, Value);
    }

    /// <summary>Annule la sélection.</summary>
    [RelayCommand]
    private void Cancel()
    {
        _Callback(false, null);
    }

#endregion

}
