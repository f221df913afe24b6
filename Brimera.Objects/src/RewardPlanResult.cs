/*
 * Data contracts carrying a reward plan back for one sales order. The plan has a Refusal, a
 * Summary and the points available, then one RewardPlanItem per customer option with its own
 * refusal, flow, effect, quantities, voucher amounts and target product or offer. Each item can
 * list the order lines that could take the reward and the products payable with points, grouped
 * into point bands.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class RewardPlanResult
	: BaseObject
{
	[DataMember]
	public string Refusal { get; set; }

	[DataMember]
	public string Summary { get; set; }

	[DataMember]
	public decimal PointsAvailable { get; set; }

	[DataMember]
	public List<RewardPlanItem> Items { get; set; } = new List<RewardPlanItem>();
}

[DataContract]
public class RewardPlanItem
	: BaseObject
{
	[DataMember]
	public Guid CustomerOptionId { get; set; }

	[DataMember]
	public string Name { get; set; }

	[DataMember]
	public string Origin { get; set; }

	[DataMember]
	public string Refusal { get; set; }

	/// <summary>
	/// Flow and Effect are strings of the same kind that RewardPlanRules.GetFlow returns and sets
	/// as its effect.
	/// </summary>
	[DataMember]
	public string Flow { get; set; }

	[DataMember]
	public string Effect { get; set; }

	[DataMember]
	public ERewardCalculationMethod Method { get; set; }

	[DataMember]
	public double RewardValue { get; set; }

	[DataMember]
	public double AddQty { get; set; }

	[DataMember]
	public double FreeQty { get; set; }

	/// <summary>
	/// Nullable, like the result of GetVoucherUnitPrice, so a missing voucher price stays distinct
	/// from a zero price.
	/// </summary>
	[DataMember]
	public decimal? VoucherAmount { get; set; }

	[DataMember]
	public decimal VoucherLostAmount { get; set; }

	[DataMember]
	public string ProductName { get; set; }

	[DataMember]
	public Guid? ProductId { get; set; }

	[DataMember]
	public string ProductCategoryName { get; set; }

	[DataMember]
	public string ProductSubCategoryName { get; set; }

	[DataMember]
	public string SpecialOfferCode { get; set; }

	[DataMember]
	public bool DebitsPoints { get; set; }

	[DataMember]
	public List<RewardPlanLine> CandidateLines { get; set; } = new List<RewardPlanLine>();

	[DataMember]
	public List<RewardPlanProduct> PointsProducts { get; set; } = new List<RewardPlanProduct>();
}

[DataContract]
public class RewardPlanLine
	: BaseObject
{
	[DataMember]
	public Guid SalesOrderDetailId { get; set; }

	[DataMember]
	public double Qty { get; set; }

	[DataMember]
	public string Name { get; set; }

	[DataMember]
	public decimal TotalDue { get; set; }

	[DataMember]
	public string Label { get; set; }
}

[DataContract]
public class RewardPlanProduct
	: BaseObject
{
	[DataMember]
	public Guid ProductId { get; set; }

	[DataMember]
	public string Name { get; set; }

	[DataMember]
	public int Points { get; set; }

	/// <summary>
	/// Holds band text such as 0-10, as built by RewardPlanRules.GetPointsProducts.
	/// </summary>
	[DataMember]
	public string Group { get; set; }
}
