namespace Brimera.Objects.Updates
{
    /// <summary>
    /// Phase de la mise à jour RenriLia dans l'onglet Postes.
    /// </summary>
    public enum RenriLiaUpdatePhase
    {
        /// <summary>Aucune mise à jour en cours : le bouton est actif.</summary>
        None = 0,

        /// <summary>En attente d'un point de service.</summary>
        Waiting = 1,

        /// <summary>Applications en cours : le bouton est désactivé.</summary>
        Running = 2
    }
}
