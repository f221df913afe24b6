/*
 * Settings for opening a new sales order. They cover the guest count, the owner and editing user
 * logins, the editing and creating machines, an offline flag, the business entity, the chosen
 * sales type and location, a name and a suffix flag.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderNewInfo
    {
        /// <summary>
        /// A plain int with no check here; it stays 0 unless set.
        /// </summary>
        [DataMember]
        public int GuestCount { get; set; }

        [DataMember]
        public string OwnerUserLogin { get; set; }

        [DataMember]
        public string EditUserLogin { get; set; }

        [DataMember]
        public string EditPosMachineName { get; set; }

        [DataMember]
        public string CreatePosMachineName { get; set; }

        [DataMember]
        public bool IsOffLine { get; set; }

        [DataMember]
        public string BusinessEntityBrimeraCode { get; set; }

        /// <summary>
        /// Mode de vente (type de commande) choisi a l'ouverture du ticket
        /// </summary>
        [DataMember]
        public Guid? SalesTypeId { get; set; }

        /// <summary>
        /// Emplacement choisi a l'ouverture du ticket
        /// </summary>
        [DataMember]
        public Guid? SalesLocationItemId { get; set; }

        [DataMember]
        public string SalesOrderName { get; set; }

        [DataMember]
        public bool AddCountSuffix { get; set; }
    }
}
