/*
 * Data for sending sales order lines to preparation: the order, its line ids, print locations,
 * user and machine, print results, lines whose send status is to be set, retry and error counters,
 * and profile and printer ids. It converts to and from a string through ObjectHelper, and ToString
 * returns that serialized form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class RequestSalesOrderDetailsToPreparationContent : BaseObject
    {
        public static RequestSalesOrderDetailsToPreparationContent Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<RequestSalesOrderDetailsToPreparationContent>(dataInJson, true);
            // Unlike ReportItemFilters.Deserialize, empty input gives a new default object, not
            // null.
            return new RequestSalesOrderDetailsToPreparationContent();

        }

        public static string Serialize(RequestSalesOrderDetailsToPreparationContent data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }

        public RequestSalesOrderDetailsToPreparationContent()
        {
        }

        public override string ToString()
        {
            return Serialize(this);
        }

        [DataMember]
        public Guid SalesOrderId { get; set; }

        [DataMember]
        public Guid[] SalesOrderDetailIds { get; set; }

        [DataMember]
        public EPrintLocation PrintLocations { get; set; }

        [DataMember]
        public string UserLogin { get; set; }
        [DataMember]
        public string PosMachineName { get; set; }

        [DataMember]
        public SalesOrderPrintResults RequestPrintResults { get; set; }

        /// <summary>
        /// Starts null; no constructor here creates the list.
        /// </summary>
        [DataMember]
        public List<Guid> SetSendStatusSalesOrderDetailIds { get; set; }


        /// <summary>
        /// These counters start at zero and nothing here increments them.
        /// </summary>
        [DataMember]
        public int BarDistributionRetryCount { get; set; }

        [DataMember]
        public int RequestRetryCount { get; set; }

        [DataMember]
        public int ErrorCount { get; set; }

        [DataMember]
        public string ProfilId { get; set; }

        [DataMember]
        public string SharedPrinterId { get; set; }
    }
}
