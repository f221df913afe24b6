/*
 * General message passed between point-of-sale machines and users. It carries action and type
 * strings, free-form content, a creation date, an optional limit date, and the source and target
 * machine and user login. Nothing here validates any of the strings.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class ProcessingMessage {

        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Nullable, so a message may have no limit date.
        /// </summary>
        [DataMember]
        public DateTime? LimitDate { get; set; }

        [DataMember]
        public string SourcePosMachine { get; set; }

        [DataMember]
        public string SourceUserLogin { get; set; }

        [DataMember]
        public string TargetPosMachine { get; set; }

        [DataMember]
        public string TargetUserLogin { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Content { get; set; }
    }
}
