namespace SelvoLio.Views.PosHost;

/// <summary>
/// Layout universel caisse (idioms.md §Le principe) : UN chemin pour phone/tablette/desktop,
/// adaptatif par construction — `Micon.Skin.*` coupe les cellules trop grandes, les colonnes se
/// replient (`Xs` → `Sm`), les gros boutons passent en vertical (`Start` → `Center`) sur phone,
/// le clavier se ferme par l'onglet + juste-à-temps.
/// Ne couvre QUE le cycle caisse ; le back office (gestion) garde ses propres tests d'idiome.
/// </summary>
public static class PadLayout
{
    /// <summary>Ligne de vérification de l'idiome résolu (idioms.md : reste derrière le toggle dev).</summary>
    public static string Diagnostic =>
        $"{DeviceInfo.Current.Idiom} → layout {(IsTablet ? "tablette" : "téléphone")}";

    /// <summary>
    /// Always false here, so OpensOnPending currently reduces to IsTablet.
    /// </summary>
    internal static bool IsTabConfiguration()
    {
        return false;
    }

    static bool ResolveIsTablet()
    {
        // Every idiom other than Phone counts as tablet, including Desktop, TV, Watch and Unknown.
        return DeviceInfo.Current.Idiom != DeviceIdiom.Phone;
    }

    /// <summary>
    /// Un layout est "tablette" dès que l'idiome n'est pas Phone. Le téléphone pur (iPhone/
    /// Android, idiome Phone) a son propre layout : pavés inline par ligne, pas d'onglets.
    /// </summary>
    public static readonly bool IsTablet = ResolveIsTablet();

    /// <summary>Ouvre sur "en attente" si l'app n'est pas un self (affichage vendeur) — idioms.md.</summary>
    public static readonly bool OpensOnPending = IsTablet || IsTabConfiguration();

    /// <summary>
    /// La saisie caisse passe par le pavé tactile sur téléphone ; tablette / desktop utilisent
    /// le clavier système.
    /// </summary>
    public static readonly bool UsesPadEntry = !IsTablet;
}
