namespace SelvoLio.ViewModels;

/// <summary>
/// The log visualizer's own color vocabulary, one color per element kind.
/// </summary>
internal static class LogPalette
{
    /// <summary>
    /// Fixed colors so each kind of log element keeps the same meaning across the viewer.
    /// </summary>
    public static readonly Color Error = Color.FromArgb("#D32F2F");
    public static readonly Color Warning = Color.FromArgb("#ED8B00");
    public static readonly Color Neutral = Color.FromArgb("#8A8A8A");

    /// <summary>
    /// Invitation couleur sur un élément (ligne d'achat, lane, bouton), distincte de
    /// Error (rouge) et de Warning : l'anthracite ne dit rien de l'état de la ligne,
    /// cible uniquement ce que l'on touche.
    /// </summary>
    public static readonly Color Selected = Color.FromArgb("#404040");
}
