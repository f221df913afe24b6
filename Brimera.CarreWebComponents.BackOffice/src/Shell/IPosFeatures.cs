namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Les fonctions que la caisse hôte propose ; une page en cache ce qu'elle ne propose pas.</summary>
public interface IPosFeatures
{
    bool Supports(string code);
}
