/*
 * Pairs one InventoryForm with a List of its lines and a result code and message. It adds two
 * read-only quantity summaries that are recomputed from the lines on every read.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class InventoryFormModel : BaseObject
    {
        #region Constructors
        public InventoryFormModel()
        {
        }
        #endregion
        #region Properties
        [DataMember]
        public InventoryForm InventoryForm { get; set; }
        [DataMember]
        public List<InventoryLine> InventoryLines { get; set; }
        [DataMember]
        public int ResultCode { get; set; }
        [DataMember]
        public string ResultMessage { get; set; }

        public double TotalQty
        {
            get 
            {
                // Sums Qty over all lines. A null or empty list gives 0, and lines of 2 and -0.5
                // give 1.5.
                double total = 0;
                if (InventoryLines != null)
                {
                    foreach (InventoryLine il in InventoryLines)
                    {
                        total += il.Qty;
                    }
                }

                return total;
            }
        }
        public bool HasQty
        {
            get
            {
                // Returns true as soon as one line has a nonzero Qty. Unlike TotalQty, lines of 2
                // and -2 give true even though their total is 0.
                if (InventoryLines != null)
                {
                    foreach (InventoryLine il in InventoryLines)
                    {
                        if (il.Qty != 0)
                            return true;
                    }
                }

                return false;

            }

        }
        #endregion
    }
}
