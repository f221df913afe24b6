/*
 * Response to one action on a supplier order: the order, its lines, a ResultCode and a
 * ResultMessage. The constructor sets nothing, so SupplierOrder and SupplierOrderLines stay null
 * until filled.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SupplierOrderActionResult  : BaseObject
    {
        public SupplierOrderActionResult()
        {
        }

        #region "Properties"

        [DataMember]
        public SupplierOrder SupplierOrder { get; set; }

        [DataMember]
        public SupplierOrderLine[] SupplierOrderLines { get; set; }

        [DataMember]
        public int ResultCode { get; set; }

        [DataMember]
        public string ResultMessage { get; set; }

        #endregion
    }
}
