/*
 * Holds four DataMember-serialized criteria: a begin date and an end date that both default to
 * SystemConfig.OriginDate, a free text, and a cancelled flag.
 */
using System;

#region using graph, states...


using Brimera.ApplicationObjects;

#endregion using graph, states...

namespace Brimera.Objects
{
    public class OpenCustomerOrderFilter : BaseObject
    {
        [System.Runtime.Serialization.DataMember]
        public DateTime BeginDate { get; set; } = SystemConfig.OriginDate;

        [System.Runtime.Serialization.DataMember]
        public DateTime EndDate { get; set; } = SystemConfig.OriginDate;

        [System.Runtime.Serialization.DataMember]
        public string Text { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Cancelled { get; set; }
    }
}
