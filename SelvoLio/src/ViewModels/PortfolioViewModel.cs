/*
 * Supplies sample values and commands to a page that shows input controls. The toggle, single-line
 * text, multi-line editor and auto-complete fields each bind to a generated observable property,
 * and each clear command resets its own field. SearchCountries waits 300 ms, then returns the
 * fixed country names that contain the typed text in any letter case, sorted. For example, "an"
 * gives Canada, France and Nouvelle-Zélande. Navigation and toasts go through the service handed
 * to the base class.
 */
using Brimera.Objects;
using SelvoLio.Views;
using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class PortfolioViewModel : BaseBusinessPageViewModel
{

    //Control examples
    [ObservableProperty]
    bool boolExample1 = true;
        
    [ObservableProperty]
    bool boolExample2;
        
    [ObservableProperty]
    bool boolExample3 = true;
        
    [ObservableProperty]
    string textExample1 = "Exemple de texte court";
        
    [ObservableProperty]
    string textExample2 = string.Empty;
        
    [ObservableProperty]
    string editorExample1 = "Ceci est un exemple de texte multi-ligne.\n\nVous pouvez écrire plusieurs paragraphes ici.\n\nLe contrôle UIEditorEntryView s'adapte automatiquement.";

    [ObservableProperty]
    string editorExample2 = string.Empty;

    [ObservableProperty]
    string autoCompleteText = string.Empty;

    /// <summary>
    /// Typed as object because the auto-complete search results are returned as objects.
    /// </summary>
    [ObservableProperty]
    object? autoCompleteSelectedItem = null;

    // Liste de pays pour l'exemple d'autocomplete
    private static readonly List<string> S_Countries =
    [
        "France", "Belgique", "Suisse", "Canada", "Luxembourg",
        "Allemagne", "Italie", "Espagne", "Portugal", "Pays-Bas",
        "Royaume-Uni", "États-Unis", "Japon", "Chine", "Brésil",
        "Argentine", "Mexique", "Australie", "Nouvelle-Zélande", "Inde"
    ];
    
    /// <summary>
    /// The service is only passed to the base class, and the commands below reach it through the
    /// inherited ViewModelService.
    /// </summary>
    public PortfolioViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }
    public override void Loaded()
    {
        base.Loaded();
    }


    public override void OnAppearing()
    {
        base.OnAppearing();
    }

    [RelayCommand]
    private void ClearText1()
    {
        TextExample1 = string.Empty;
    }

    [RelayCommand]
    private void ClearText2()
    {
        TextExample2 = string.Empty;
    }

    [RelayCommand]
    private void ClearEditor1()
    {
        EditorExample1 = string.Empty;
    }

    [RelayCommand]
    private void ClearEditor2()
    {
        EditorExample2 = string.Empty;
    }

    [RelayCommand]
    private void ClearAutoComplete()
    {
        // The typed text and the selection are reset together, so no earlier choice stays selected
        // once the field is empty.
        AutoCompleteText = string.Empty;
        AutoCompleteSelectedItem = null;
    }

    /// <summary>
    /// Méthode de recherche pour l'exemple d'auto-complétion
    /// </summary>
    public async Task<IEnumerable<object>> SearchCountries(string searchText)
    {
        // Simuler un délai réseau/API
        await Task.Delay(300);

        // Filtrer les pays qui contiennent le texte recherché (insensible à la casse)
        return S_Countries
            .Where(c => c.Contains(searchText, StringComparison.OrdinalIgnoreCase))
            .OrderBy(c => c)
            .Cast<object>()
            .ToList();
    }

    /// <summary>
    /// Commande de démonstration qui affiche un toast
    /// </summary>
    [RelayCommand]
    private async Task ShowKeyboardForText()
    {
        await ViewModelService.ShowToastAsync("Keyboard command triggered!", 2000, "#323232", "White");
    }

    [RelayCommand]
    private async Task GoBackward()
    {
        // Going back to the previous page is left to the shared service.
        await ViewModelService.GoBackwardAsync();
    }
}
