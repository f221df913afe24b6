using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Build;
using SelvoLio.ViewModels;
using SelvoLio.Views.BlazorShared;

using Microsoft.AspNetCore.Components;

namespace SelvoLio.Views.PosHost;

/// <summary>« Informations matériel et logicielles » : identité du pad, bouton Se connecter, Diag. connexion. Mêmes commandes que KioskDeviceInfo.razor.</summary>
public partial class PadDeviceInfo : ComponentBase, IDisposable
{
    /// <summary>View-model de l'écran : commandes, identité, état de la mise à jour.</summary>
    [Parameter, EditorRequired]
    public DeviceInfoViewModel Vm { get; set; } = null!;

    /// <summary>
    /// Injected session, whose ShowNetworkDiagnostic backs the connection diagnostic button.
    /// </summary>
    [Inject]
    private BlazorHostSession Session { get; set; } = null!;

    /// <summary>
    /// Injected build info. When IsKnown, its Details replace the view-model's BuildConfiguration
    /// on the Build row.
    /// </summary>
    [Inject]
    private BuildInfo Build { get; set; } = null!;

    /// <summary>S'abonne aux changements du view-model : la sonde de supervision (et donc l'état et les ruptures) avance sans aucune saisie, et l'écran doit suivre. Modèle par paire, comme PadEnumSelector.</summary>
    protected override void OnInitialized() => Vm.PropertyChanged += Changed;

    /// <summary>Re-rend l'écran (la propriété n'est pas distinguée : à la fréquence d'un changement d'état, chaque rendu suit).</summary>
    private void Changed(object? sender, System.ComponentModel.PropertyChangedEventArgs args) => InvokeAsync(StateHasChanged);

    /// <summary>Se désabonne : le view-model vit dans l'hôte (poste de caisse), il ne doit pas garder l'écran en vie.</summary>
    public void Dispose() => Vm.PropertyChanged -= Changed;

    /// <summary>État vu du serveur (ligne et bandeau d'état).</summary>
    private string StateText => Vm.ServerLink is EServerLink.Connected or EServerLink.Unreachable ? ServerLinkText : PadRes.ConnectingToServer;

    /// <summary>Appareil kiosque : la mise à jour est la version des fichiers livrés, qui ne vient pas du serveur.</summary>
    private static bool IsKiosk => SystemConfig.IsCarreKiosk;

    /// <summary>État de la mise à jour vue du kiosque (l'écran n'offre le bouton que sur un appareil kiosque).</summary>
    private string UpdateText => Vm.IsCheckingUpdate
        ? PadRes.CheckingForUpdates
        : Vm.IsUpdateCheckFailed
            ? PadRes.UpdateCheckFailed
            : Vm.HasPendingUpdate
                ? string.Format(PadRes.UpdateAvailable, Vm.PendingUpdateVersion)
                : PadRes.UpToDate;

    /// <summary>Couleur de la mention de mise à jour : attirante quand une version attend, rouge quand la recherche a échoué.</summary>
    private string UpdateClass => Vm.IsCheckingUpdate ? "ph-dim" : Vm.IsUpdateCheckFailed ? "pdi-ko" : (Vm.HasPendingUpdate ? "pdi-new" : "pdi-ok");

    /// <summary>État du serveur disponible sur cet écran : la ligne qui le dit positivement, et, hors ligne, seulement depuis quand. Jamais de mot qui le laisserait entendre inversé.</summary>
    private string ServerLinkText => Vm.ServerLink switch
    {
        EServerLink.Connected => $"{string.Format(PadRes.ServerConnectedVersion, Vm.ServerVersion)} — {Vm.RenriLiaIp}",
        EServerLink.Unreachable => $"{string.Format(PadRes.ServerUnreachableSince, Vm.UnreachableSince?.ToString("HH:mm"))} — {Vm.RenriLiaIp}",
        _ => PadRes.ServerChecking
    };

    /// <summary>Retire le préfixe d'abonnement, passe le début en minuscules avec une majuscule initiale ; la partie entre parenthèses reste intacte : les dates et pourcentages envoyés par le serveur gardent leur forme.</summary>
    private static string Sentence(string text)
    {
        // The label match ignores case under the current culture, so a prefix sent in a different
        // case is still stripped.
        if (text.StartsWith(PadRes.Subscription, StringComparison.CurrentCultureIgnoreCase))
        {
            // Colons and spaces are trimmed after the label. For example, the label followed by ":
            // ACTIVE PLAN (30%)" becomes "ACTIVE PLAN (30%)".
            text = text[PadRes.Subscription.Length..].TrimStart(' ', ':');
        }
        // Only the first '(' splits the text. Everything from it onward is kept exactly as
        // received.
        int paren = text.IndexOf('(');
        // The head is lowered with the current culture. In the example, "ACTIVE PLAN " becomes
        // "active plan ".
        string head = (paren < 0 ? text : text[..paren]).ToLower();
        // An empty head is left as it is, since indexing head[0] would throw. This covers empty
        // input and text that starts with '('.
        string fr = head.Length == 0 ? head : char.ToUpper(head[0]) + head[1..];
        // The example yields "Active plan (30%)". Text without a parenthesis returns just the
        // reshaped head.
        return fr + (paren < 0 ? string.Empty : text[paren..]);
    }
}
