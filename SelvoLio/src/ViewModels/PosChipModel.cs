using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

/// <summary>
/// Pastille affichant un texte.
/// </summary>
public partial class PosChipModel : ObservableObject
{
    /// <summary>
    /// The text is set once at creation and never notifies.
    /// </summary>
    public string Text { get; init; } = string.Empty;
}
