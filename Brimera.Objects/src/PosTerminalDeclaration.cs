/*
 * A serializable record of one terminal: machine name, index, whether it is active and whether it
 * produces fiscal archives, plus when it was activated and deactivated.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class PosTerminalDeclaration
	{
		[DataMember]
		public string MachineName { get; set; }

		[DataMember]
		public int PosMachineIndex { get; set; }

		[DataMember]
		public bool IsActive { get; set; }

		[DataMember]
		public bool ProducesFiscalArchives { get; set; }

		[DataMember]
		public DateTime? ActivatedAt { get; set; }

		[DataMember]
		public DateTime? DeactivatedAt { get; set; }
	}
}
