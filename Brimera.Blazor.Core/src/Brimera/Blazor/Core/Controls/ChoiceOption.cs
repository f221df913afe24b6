namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Tuile du <see cref="TouchChoiceDialog"/> : libellé, description et icône facultatives, valeur portée.
/// Égalité de valeur : une sélection initiale reconstruite retrouve la tuile affichée.
/// </summary>
public sealed record ChoiceOption(string Label, string? Description = null, string? IconUrl = null, object? Value = null);
