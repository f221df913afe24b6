namespace Brimera.Objects.Updates
{
    /// <summary>
    /// Contrat partagé de l'onglet Postes : l'état de la mise à jour
    /// et les opérations du bouton.
    /// </summary>
    public interface IRenriLiaUpdateHost
    {
        /// <summary>Phase courante, lue par la vue au fil du rendu.</summary>
        RenriLiaUpdatePhase Phase { get; }

        /// <summary>Premier point de service : contrôle de compatibilité puis envoi de la commande et attente, ou message neutre ou invitation.</summary>
        void Start(string channel);

        /// <summary>Nouveau point de service : envoi immédiat de la commande, contrôle déjà passé.</summary>
        void RestartWaiting();
    }
}
