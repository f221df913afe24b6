using System;

namespace Brimera.Objects
{
	/// <summary>
	/// Backoffice request to the customer account report.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class CustomerAccountReportRequest
	{
		/// <summary>
		/// Kind of report to print.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public ECustomerAccountReportPrintType PrintType { get; set; }

		/// <summary>
		/// Only this customer, all customers when empty.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Guid CustomerId { get; set; }

		/// <summary>
		/// End of the period.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public DateTime EndDate { get; set; }

		/// <summary>
		/// Access control to the tickets folder.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String PrinterUserLogin { get; set; }

		/// <summary>
		/// Access control to the tickets folder.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public String PrinterPosMachineName { get; set; }

		/// <summary>
		/// True when the response must carry the print to send to the printer.
		/// </summary>
		[System.Runtime.Serialization.DataMember]
		public Boolean WithPrinting { get; set; }
	}
}
