/*
 * Serializable brand record. Its four text properties call NotifyPropertyChanged, inherited
 * through BaseObject, on every assignment. BrandId, CreateDate and xModifiedDate are plain
 * auto-properties that raise no notification.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects {

    [DataContract()]
    public class Brand : BaseObject {

        [DataMember]
        public Guid BrandId { get; set; }

        [DataMember]
        public DateTime? CreateDate { get; set; }

        [DataMember]
        public DateTime? xModifiedDate { get; set; }

        /// <summary>
        /// The setter stores the value through the field keyword before it notifies, so a handler
        /// that reads Name back gets the new text.
        /// </summary>
        [DataMember]
        public string Name { get; set { field = value; NotifyPropertyChanged(); } }

        [DataMember]
        public string BackColor { get; set { field = value; NotifyPropertyChanged(); } }

        [DataMember]
        public string ForeColor { get; set { field = value; NotifyPropertyChanged(); } }

        [DataMember]
        public string Description { get; set { field = value; NotifyPropertyChanged(); } }
    }
}
