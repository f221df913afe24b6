using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Plan du jour du live étendu aux jours libres : jours archivés pris comme
    /// source (réinjectés sur le jour calendaire courant) + ventes du jour
    /// saisies manuellement.
    /// </summary>
    [DataContract]
    public class LiveSelfDayPlan : BaseObject
    {
        /// <summary>Jours archivés sources. Vide ⇒ pas d'extension.</summary>
        [DataMember]
        public DateTime[] SourceArchivedDates { get; set; }

        /// <summary>Commandes ajoutées manuellement au plan du jour.</summary>
        [DataMember]
        public LiveSelfDayPlanItem[] Items { get; set; }
    }

    [DataContract]
    public class LiveSelfDayPlanItem : BaseObject
    {
        /// <summary>
        /// Identifies the order added to the day plan.
        /// </summary>
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>Seconde du jour (0-86399) de la clôture de rattachement.</summary>
        [DataMember]
        public int ClosedSecondOfDay { get; set; }

        /// <summary>Couverts comptabilisés forcés, ou null pour le calcul automatique.</summary>
        [DataMember]
        public int? GuestCount { get; set; }

        /// <summary>Login de l'utilisateur créateur.</summary>
        [DataMember]
        public string CreateUserLogin { get; set; }
    }
}
