/*
 * Data contracts answering a reward-context request: whether rewards can be used and why not, when
 * they apply, the customer's points, and each reward option with its status and origin.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class RewardContextResult
	: BaseObject
{
	[DataMember]
	public bool Available { get; set; }

	/// <summary>
	/// RewardPlanRules.GetUnavailableMessage maps the codes LICENCE, POSTE and CLIENT to display
	/// text; any other value gives null.
	/// </summary>
	[DataMember]
	public string UnavailableReason { get; set; }

	[DataMember]
	public bool UseRewardOnIdentification { get; set; }

	[DataMember]
	public bool UseRewardOnCashIn { get; set; }

	[DataMember]
	public decimal Points { get; set; }

	[DataMember]
	public bool HasStartedRewards { get; set; }

	[DataMember]
	public List<RewardContextItem> Rewards { get; set; } = new List<RewardContextItem>();
}

[DataContract]
public class RewardContextItem
	: BaseObject
{
	[DataMember]
	public Guid CustomerOptionId { get; set; }

	[DataMember]
	public string Name { get; set; }

	[DataMember]
	public string Reference { get; set; }

	[DataMember]
	public string Title { get; set; }

	[DataMember]
	public ECustomerOptionStatus Status { get; set; }

	[DataMember]
	public string Origin { get; set; }
}
