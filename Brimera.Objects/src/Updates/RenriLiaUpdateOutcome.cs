namespace Brimera.Objects.Updates
{
    /// <summary>
    /// Verdict du contrôle de compatibilité avec le contexte de la petite caisse.
    /// </summary>
    public enum RenriLiaUpdateOutcome
    {
        /// <summary>Pas de mise à jour en réserve ou aucun chemin de mise à jour résolu : message neutre, aucun statut, aucun appel réseau.</summary>
        UpToDate = 0,

        /// <summary>Le contrôle de licence refuse : aucun statut, invitation contact vente.</summary>
        NoPackage = 1,

        /// <summary>Application MAJ refusée : aucun statut posé, erreur renvoyée.</summary>
        NotCompatible = 2,

        /// <summary>Licence ne couvrant pas la mise à jour : aucun statut, invitation contact vente.</summary>
        LicenceNotCovered = 3,

        /// <summary>Contrôle passé.</summary>
        Proceed = 4
    }
}
