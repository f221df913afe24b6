using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class FreeReceiptLine : BaseObject
	{
		/// <summary>SalesOrderDetail à déplacer.</summary>
		[DataMember]
		public Guid SalesOrderDetailId { get; set; }
		/// <summary>Toujours positif; le signe du mouvement d'origine est restitué.</summary>
		[DataMember]
		public double Qty { get; set; }

		/// <summary>
		/// A parameterless constructor is kept so serializers can create the instance.
		/// </summary>
		public FreeReceiptLine() { }
	}

	/// <summary>
	/// Une demande non encore enregistrée d'impression du reçu d'un ticket sans prix.
	/// </summary>
	[DataContract]
	public class FreeReceiptPdfRequest : BaseObject
	{
		[DataMember]
		public Guid SalesOrderId { get; set; }
		/// <summary>Lignes réellement choisies.</summary>
		[DataMember]
		public List<FreeReceiptLine> Lines { get; set; }
		[DataMember]
		public string UserLogin { get; set; }
		[DataMember]
		public string PosMachineName { get; set; }
		/// <summary>
		/// The archive year and month are optional and are null when no archive period is given.
		/// </summary>
		[DataMember]
		public int? ArchiveYear { get; set; }
		[DataMember]
		public int? ArchiveMonth { get; set; }

		public FreeReceiptPdfRequest() { }
	}
}
