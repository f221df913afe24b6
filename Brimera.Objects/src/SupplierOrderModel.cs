/*
 * Holds a supplier order header together with its lines and a result code and message, and derives
 * two quantity figures from the lines on each read. Both figures treat a null line list as empty,
 * and neither is a DataMember, so they are not serialized.
 */
using System.Collections.Generic;

using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [System.Runtime.Serialization.DataContract()]
    public class SupplierOrderModel : BaseObject
    {
        public SupplierOrderModel()
        {
        }

        #region Extended Attributes
        [System.Runtime.Serialization.DataMember()]
        public SupplierOrder SupplierOrder { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public List<SupplierOrderLine> SupplierOrderLines { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public int ResultCode { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string ResultMessage { get; set; }
        #endregion

        #region Extended, Automatics
        /// <summary>
        /// Sums Qty over all lines; lines of 2.0 and -2.0 give 0.0.
        /// </summary>
        public double TotalQty
        {
            get
            {
                var result = 0.0;
                if (SupplierOrderLines != null)
                {
                    foreach (var s in SupplierOrderLines)
                    {
                        result += s.Qty;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Stops at the first nonzero Qty, so lines of 2.0 and -2.0 give true even though TotalQty
        /// is 0.0.
        /// </summary>
        public bool HasQty
        {
            get
            {
                if (SupplierOrderLines != null)
                {
                    foreach (var s in SupplierOrderLines)
                    {
                        if (s.Qty != 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        #endregion
    }
}
