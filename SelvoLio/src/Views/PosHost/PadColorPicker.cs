using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost.Theming;

using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>Sélecteur de couleur (la boîte de dialogue ouverte depuis l'écran Ecran) : pastille du choix en cours + champ libre + palettes. La liste nommée est celle du bloc, jamais celles du BO ; Effacer n'est pas proposé (cet écran a ses propres contrôles).</summary>
public partial class PadColorPicker : ComponentBase, IDisposable
{
    /// <summary>La boîte de dialogue de couleur à afficher.</summary>
    [Parameter, EditorRequired]
    public ColorSelectDialogModel Vm { get; set; } = null!;

    /// <summary>Appelé quand une couleur est retenue (choix d'une pastille ou Valider) : c'est elle qui ferme la boîte.</summary>
    [Parameter, EditorRequired]
    public Action<string> OnPick { get; set; } = null!;

    /// <summary>S'abonne aux changements de la boîte : Rebind la pose un par un, et le sélecteur doit suivre sans que l'hôte relance le rendu (même principe que PadEnumSelector).</summary>
    protected override void OnInitialized() => Vm.PropertyChanged += OnChanged;

    /// <summary>Re-rend le sélecteur : le choix en cours, la valeur du champ libre, peuvent changer hors clic.</summary>
    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args) => InvokeAsync(StateHasChanged);

    /// <summary>Verse de la couleur en style ; une valeur refusée par le bloc n'est pas peinte du tout.</summary>
    private static string Css(string color) => PadStyle.Color(color) ?? "transparent";

    /// <summary>Se désabonne : la boîte vit dans le store (session) en mode kiosque, il ne faut pas garder ce sélecteur vivant.</summary>
    public void Dispose() => Vm.PropertyChanged -= OnChanged;
}
