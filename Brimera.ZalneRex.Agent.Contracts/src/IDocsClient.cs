namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// L'accès à la documentation technique de la caisse pour l'outil IA.
/// </summary>
public interface IDocsClient
{
    /// <summary>
    /// Les sections du guide technique qui répondent à la question.
    /// </summary>
    /// <param name="path">l'emplacement de l'outil (libellé de menu) — optionnel ;</param>
    /// <param name="term">le sujet de la question.</param>
    /// <returns>
    /// les sections <b>les plus pertinentes d'abord</b>, ou <c>null</c> si le guide
    /// n'a pas pu être lu.
    /// </returns>
    Task<List<DocSection>?> SectionsAsync(
        string path, string term, CancellationToken cancellationToken = default);
}
