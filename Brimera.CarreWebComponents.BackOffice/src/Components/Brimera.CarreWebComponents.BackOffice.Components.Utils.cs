using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Components;

// Lecture des erreurs de chargement d'une liste.
public static class LoadErrors
{
    // Une route absente se lit "404", seul ou en tête du message ("404:...").
    public static bool IsRouteMissing(string? error) =>
        error == "404" || (error?.StartsWith("404:", StringComparison.Ordinal) ?? false);
}
