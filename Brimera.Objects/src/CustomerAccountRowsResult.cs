using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// One page of rows. Total counts every match so the client can page, and the token and TakenAt
    /// identify the snapshot used.
    /// </summary>
    [DataContract]
    public class CustomerAccountRowsResult
    {
        [DataMember]
        public CustomerAccountRow[] Rows { get; set; }
        // Nombre total de clients correspondant au Search (pour la pagination côté front).
        [DataMember]
        public int Total { get; set; }
        [DataMember]
        public Guid SnapshotToken { get; set; }
        [DataMember]
        public DateTime TakenAt { get; set; }
    }
}
