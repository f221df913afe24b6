/*
 * Bundles a sales order with its details, payments, proofs, vouchers, total items and event logs,
 * plus three boolean flags, for conversion to and from JSON text. The static Deserialize and
 * Serialize methods delegate to ObjectHelper and pass true as the second argument in both
 * directions.
 */
using Brimera.ApplicationObjects;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [System.Runtime.Serialization.DataContract()]
    public class SyncSalesOrderObject : BaseObject
    {
        #region Static Methods
        /// <summary>
        /// A null or empty string yields a new, empty instance rather than null, so callers can
        /// read properties without checking the result for null. A whitespace-only string is still
        /// handed to ObjectHelper.
        /// </summary>
        public static SyncSalesOrderObject Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
            {
                return ObjectHelper.DeserializeObject<SyncSalesOrderObject>(dataInJson, true);
            }
            return new SyncSalesOrderObject();
        }

        public static string Serialize(SyncSalesOrderObject data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }
        #endregion
        
        public SyncSalesOrderObject()
        {
        }

        #region Extended Attributes
        [System.Runtime.Serialization.DataMember()]
        public SalesOrder SalesOrder { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public SalesOrderDetail[] SalesOrderDetails { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public SalesOrderPayment[] SalesOrderPayments { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public SalesOrderProof[] SalesOrderProofs { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public SalesOrderVoucher[] SalesOrderVouchers { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public SalesOrderTotalItem[] SalesOrderTotalItems { get; set; }

        /// <summary>
        /// CheckProcessFid, CheckProcessStock and CheckProcessCustomerAccount are plain booleans.
        /// They are false on a new instance, including the one Deserialize returns for empty input.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public bool CheckProcessFid { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public bool CheckProcessStock { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public bool CheckProcessCustomerAccount { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public EventLog[] EventLogs { get; set; }
        #endregion
    }
}
