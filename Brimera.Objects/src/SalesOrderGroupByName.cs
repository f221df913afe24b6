/*
 * Holds a named set of sales orders. The list starts empty, and ToString returns Name, which stays
 * null until it is set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderGroupByName : BaseObject
    {

        public SalesOrderGroupByName()
        {
            SalesOrders = new List<SalesOrder>();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<SalesOrder> SalesOrders { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
