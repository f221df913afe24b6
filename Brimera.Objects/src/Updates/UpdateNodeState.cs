using System.Runtime.Serialization;

namespace Brimera.Objects.Updates
{
    /// <summary>
    /// États de la mise à jour RenriLia sur la petite machine.
    /// </summary>
    [DataContract]
    public enum UpdateNodeState
    {
        /// <summary>Commande reçue.</summary>
        [EnumMember]
        Requested = 0,

        /// <summary>Résolution des chemins de mise à jour et téléchargement du paquet.</summary>
        [EnumMember]
        Preparing = 1,

        /// <summary>Préparée : paquet, chemin et empreinte vérifiés localement.</summary>
        [EnumMember]
        Ready = 2,

        /// <summary>Application différée ; la cause est conservée.</summary>
        [EnumMember]
        Deferred = 3,

        /// <summary>Maintenance en cours avant toute sauvegarde.</summary>
        [EnumMember]
        Maintenance = 4,

        /// <summary>Sauvegarde confirmée, application non commencée.</summary>
        [EnumMember]
        BackedUp = 5,

        /// <summary>Installation en cours.</summary>
        [EnumMember]
        Installing = 6,

        /// <summary>Vérification de l'empreinte, des migrations et de la version.</summary>
        [EnumMember]
        Validating = 7,

        /// <summary>Le point a sa nouvelle version.</summary>
        [EnumMember]
        Succeeded = 8,

        /// <summary>Échec.</summary>
        [EnumMember]
        Failed = 9,

        /// <summary>Reproposé au démarrage suivant comme une demande fraîche.</summary>
        [EnumMember]
        RecoveryRequired = 10,
    }
}
