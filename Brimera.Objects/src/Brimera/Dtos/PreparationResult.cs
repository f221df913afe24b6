/*
 * Answer to a preparation query: the preparation lines for one product category name, bounded by a
 * begin date and an end date.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class PreparationResult {

        [DataMember]
        public PreparationLine[] PreparationLines { get; set; }

        [DataMember]
        public string ProductCategoryName { get; set; }

        [DataMember]
        public DateTime LimitBeginDate { get; set; }

        [DataMember]
        public DateTime LimitEndDate { get; set; }
    }
}
