/*
 * Response to a supplier order query: the matching SupplierOrder array plus ResultCode and
 * ResultMessage. SupplierOrders stays null until filled, since the constructor sets nothing.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SupplierOrderGetResult  : BaseObject
    {
        public SupplierOrderGetResult()
        {
        }

        #region "Properties"

        [DataMember]
        public SupplierOrder[] SupplierOrders { get; set; }

        [DataMember]
        public int ResultCode { get; set; }

        [DataMember]
        public string ResultMessage { get; set; }

        #endregion
    }
}
