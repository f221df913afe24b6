/*
 * Bundles an imported sales order with its details, payments, proofs, vouchers and total items,
 * and flattens the nested detail tree into a single list.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Brimera.Objects
{
    /// <summary>
    /// Commande importée avec ses détails, paiements, justificatifs,
    /// bons et totaux.
    /// </summary>
    [DataContract]
    public class MergeImportSalesOrderObject : BaseObject
    {
        [DataMember]
        public SalesOrder SalesOrder { get; set; }

        [DataMember]
        public SalesOrderDetail[] SalesOrderDetails { get; set; }

        [DataMember]
        public SalesOrderPayment[] SalesOrderPayments { get; set; }

        [DataMember]
        public SalesOrderProof[] SalesOrderProofs { get; set; }

        [DataMember]
        public SalesOrderVoucher[] SalesOrderVouchers { get; set; }

        [DataMember]
        public SalesOrderTotalItem[] SalesOrderTotalItems { get; set; }

        /// <summary>
        /// Walks the detail tree depth first, adding each parent before its children. Example:
        /// details A (with children A1 and A2) and B give A, A1, A2, B. A null SalesOrderDetails
        /// yields an empty list.
        /// </summary>
        public IEnumerable<SalesOrderDetail> GetLinearSalesOrderDetails()
        {
            List<SalesOrderDetail> result = new List<SalesOrderDetail>();
            AppendSalesOrderDetail(SalesOrderDetails, result);
            return result;
        }

        void AppendSalesOrderDetail(IEnumerable<SalesOrderDetail> source, List<SalesOrderDetail> target)
        {
            if (source != null)
            {
                foreach (var item in source)
                {
                    // The item is added before recursing, which keeps each parent ahead of its own
                    // sub-details.
                    target.Add(item);
                    if (item.SalesOrderDetails != null && item.SalesOrderDetails.Length > 0)
                    {
                        AppendSalesOrderDetail(item.SalesOrderDetails, target);
                    }
                }
            }
        }
    }
}
