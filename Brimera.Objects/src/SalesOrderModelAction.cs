/*
 * Carries one sales order model action with a machine name, user login and optional IsLineMode
 * flag.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class SalesOrderModelAction : BaseObject
	{
		[DataMember]
		public int ActionValue { get; set; }

		/// <summary>
		/// Only ActionValue is serialized. The casts do no range check, so any integer round-trips
		/// even without a matching enum member.
		/// </summary>
		public ESalesOrderModelAction Action
		{
			get { return (ESalesOrderModelAction)ActionValue; }
			set { ActionValue = (int)value; }
		}

		[DataMember]
		public string PosMachineName { get; set; }

		[DataMember]
		public string UserLogin { get; set; }

		[DataMember]
		public bool? IsLineMode { get; set; }
	}
}
