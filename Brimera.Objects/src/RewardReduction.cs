/*
 * Plain holders for spreading a reduction over order lines: a Room amount per line going in, a
 * Discount share per line coming out, and a Lost total.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Objects;

public sealed class RewardReductionLine
{
	public Guid SalesOrderDetailId { get; set; }

	public decimal Room { get; set; }
}

public sealed class RewardReductionShare
{
	public Guid SalesOrderDetailId { get; set; }

	public decimal Discount { get; set; }
}

public sealed class RewardReductionResult
{
	public decimal Lost { get; set; }

	public List<RewardReductionShare> Shares { get; } = new List<RewardReductionShare>();
}
