using System;

namespace Brimera.Objects
{
    /// <summary>
    /// Requête fiche timeline d'un ticket, avec année et mois d'archive facultatifs.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class SalesOrderTimelineRequest : BaseObject
    {
        [System.Runtime.Serialization.DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>
        /// Both archive fields are optional; null means no archive period is given.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? ArchiveYear { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int? ArchiveMonth { get; set; }
    }
}
