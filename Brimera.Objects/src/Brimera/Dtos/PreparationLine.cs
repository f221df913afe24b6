/*
 * Serialized queue line for one product in preparation, with its quantities, first and last order
 * dates, and per-batch preparation timing. EstimatedWaitingTimeInS is derived on first read from
 * QtyInPreparation, PreparedQtyPerPreparation and PreparationTimeInS. The result is cached in a
 * private field. The setter can override that cache, and it is also what receives the serialized
 * value.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos {

    [DataContract()]
    public class PreparationLine {

        [DataMember]
        public Guid? ProductId { get; set; }

        [DataMember]
        public string BarCode { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string ExternalRef { get; set; }

        [DataMember]
        public double QtyInPreparation { get; set; }

        [DataMember]
        public DateTime FirstOrderDate { get; set; }

        [DataMember]
        public DateTime LastOrderDate { get; set; }

        [DataMember]
        public int PreparationTimeInS { get; set; }

        [DataMember]
        public int PreparedQtyPerPreparation { get; set; }

        /// <summary>
        /// Cache for the estimate: null until it is first computed or assigned through the setter.
        /// </summary>
        private int? _EstimatedWaitingTimeInS;

        [DataMember]
        public int EstimatedWaitingTimeInS {
            get {
                // A zero batch size or a zero batch time returns 0 before the cache is checked.
                // This wins even over a value stored through the setter.
                if (PreparedQtyPerPreparation == 0 || PreparationTimeInS == 0) {
                    return 0;
                }

                // Computed only once. Later changes to the quantity or timing inputs do not
                // refresh the cached figure unless the setter replaces it.
                if (!_EstimatedWaitingTimeInS.HasValue) {
                    double tmp = QtyInPreparation;
                    _EstimatedWaitingTimeInS = 0;
                    // Counts whole batches, adding one batch time per pass until the remaining
                    // quantity is used up. For example, qty 5, batch 2 and 60 s give 5→3→1→-1,
                    // three passes, 180 s. The do-while always runs at least once, so qty 0 still
                    // gives 60 s.
                    do {
                        tmp -= PreparedQtyPerPreparation;
                        _EstimatedWaitingTimeInS += PreparationTimeInS;
                    } while (tmp > 0);
                }

                return _EstimatedWaitingTimeInS.Value;
            }
            set {
                _EstimatedWaitingTimeInS = value;
            }
        }
    }
}
