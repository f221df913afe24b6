namespace Brimera.Objects.Custom.Ai
{
    /// <summary>
    /// Resultat d'un preview d'attribution d'image IA :
    /// distingue un badge no-match de l'absence de reponse transport, sans valeur sentinelle.
    /// </summary>
    public enum ImageAssignmentOutcome
    {
        /// <summary>Image retenue (seuil atteint).</summary>
        Assigned = 0,

        /// <summary>Mots-cles generes sans exploitation image.</summary>
        NoWords = 1,

        /// <summary>Bibliotheque vide ou indexation en cours.</summary>
        NoCandidate = 2,

        /// <summary>Aucune image au-dessus du seuil.</summary>
        NoMatch = 3,

        /// <summary>Configuration IA absente ou erreur classifiee.</summary>
        Error = 4
    }
}
