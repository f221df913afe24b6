namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// L'hôte de l'outil IA : un adaptateur passif, générique quel que soit l'hôte
/// (loader, WebView, serveur).
/// <para>
/// L'exécution des actions passe par <see cref="IPosActionsClient"/>.
/// </para>
/// </summary>
public interface IAgentHost
{
    /// <summary>
    /// La route d'accueil de l'outil : là où l'hôte le ramène si la page
    /// affichée ne l'offre pas. <see cref="Offers"/> dit si une route en relève.
    /// </summary>
    string HomeRoute { get; }

    /// <summary>
    /// Dit si l'outil est présenté par la route affichée.
    /// </summary>
    bool Offers(string route);
}
