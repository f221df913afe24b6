using System.Collections.Generic;

namespace Brimera.Objects
{
    /// <summary>
    /// Résultat de la fiche timeline : carte du ticket et ses moments.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class SalesOrderTimelineResult : BaseObject
    {
        /// <summary>
        /// Items starts as an empty list so callers can add without a null check; a deserialized
        /// instance can still carry null if the payload has none.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string? ErrorMessage { get; set; }

        [System.Runtime.Serialization.DataMember]
        public SalesOrderTimelineCard? Card { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<SalesOrderTimelineItem> Items { get; set; } = new List<SalesOrderTimelineItem>();
    }
}
