/*
 * Describes which preparation printer documents to select: print locations, sales type codes, a
 * modification date, one sales order id and two flags. The locations are kept as an int so they
 * serialise as a number.
 */
using Brimera.Objects.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class OrderPreparationPrinterDocumentFilter
	{
        [DataMember]
        public int PrintLocationValues { get; set; }
        public EPrintLocation PrintLocations
        {
            get => (EPrintLocation)PrintLocationValues;
            set => PrintLocationValues = (int)value;
        }

        /// <summary>
        /// null = all
        /// </summary>
        [DataMember]
        public string[] SalesTypeCodes { get; set; }

        [DataMember]
        public DateTime? xModifiedDate { get; set; }

		[DataMember]
        public Guid? SalesOrderId { get; set; }

        [DataMember]
        public bool ForceRefreshServerFiles { get; set; }
    
        [DataMember]
        public bool WithPendingSalesOrderIds { get; set; }
    }
}
