/*
 * Asks for a reward plan on one sales order from a POS machine, listing the customer options to
 * apply.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class RewardPlanRequest
	: BaseObject
{
	[DataMember]
	public Guid SalesOrderId { get; set; }

	[DataMember]
	public string PosMachineName { get; set; }

	[DataMember]
	public List<Guid> CustomerOptionIds { get; set; } = new List<Guid>();
}
