/*
 * Data contracts for one day of factory activity. The request carries only the date. The result
 * gathers stores, planned sales orders and production rows for that day, with an Error string
 * alongside. Production rows nest, since each row can hold configuration rows of its own type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class FactoryDayRequest
    {
        [DataMember]
        public DateTime Date { get; set; }
    }

    [DataContract]
    public class FactoryDayResult
    {
        [DataMember]
        public List<FactoryStore> Stores { get; set; } = new List<FactoryStore>();
        [DataMember]
        public List<PlanifiedSalesOrderDocument> Orders { get; set; } = new List<PlanifiedSalesOrderDocument>();
        [DataMember]
        public List<FactoryProductionRow> Production { get; set; } = new List<FactoryProductionRow>();
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public string Error { get; set; }
    }

    [DataContract]
    public class FactoryProductionRow
    {
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public string ConfigurationName { get; set; }
        [DataMember]
        public string CategoryName { get; set; }
        [DataMember]
        public string SubCategoryName { get; set; }
        [DataMember]
        public bool IsWeight { get; set; }
        [DataMember]
        public double Total { get; set; }
        /// <summary>
        /// Entries are nullable, so a missing quantity stays distinct from a zero quantity.
        /// </summary>
        [DataMember]
        public List<double?> Quantities { get; set; } = new List<double?>();
        /// <summary>
        /// Holds the same type as its parent, so rows form a tree of any depth; a new row starts
        /// with an empty list.
        /// </summary>
        [DataMember]
        public List<FactoryProductionRow> Configurations { get; set; } = new List<FactoryProductionRow>();
    }
}
