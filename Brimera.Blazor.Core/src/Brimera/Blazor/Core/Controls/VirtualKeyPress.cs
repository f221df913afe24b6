namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Frappe notifiée par le <see cref="VirtualKeyboard"/> : l'action de la touche et le texte qu'elle produit
/// (vide pour les touches de fonction).
/// </summary>
public readonly record struct VirtualKeyPress(EVirtualKey Key, string Text);
