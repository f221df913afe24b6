/*
 * Decides how a customer's selected loyalty rewards apply to a sales order. It checks the
 * selection and each option's program, picks a flow and an effect, works out quantities and the
 * voucher price, and builds summary text and point bands. RewardPlanOption bundles a customer
 * option with its data and its resolved program rule. GetFlow reads option.Program and option.Data
 * with no null checks, so a null program, which GetProgramRefusal reports, must be ruled out
 * before calling it. Every refusal is a fixed message constant, and all formatting uses the fr-FR
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects;

/// <summary>
/// Program is null when no rule was found for ProgramCode, and GetProgramRefusal reports that case.
/// </summary>
public sealed class RewardPlanOption
{
	public Guid CustomerOptionId { get; set; }

	public ECustomerOptionStatus Status { get; set; }

	public Guid OptionId { get; set; }

	public string Comment { get; set; }

	public FidelityProgramData Data { get; set; }

	public string ProgramCode { get; set; }

	public FidelityProgramRule Program { get; set; }
}

/// <summary>
/// One product and its price in points, used as input to GetPointsProducts, which ignores zero or
/// negative points.
/// </summary>
public sealed class RewardPlanPointsCandidate
{
	public Guid ProductId { get; set; }

	public string Name { get; set; }

	public int Points { get; set; }
}

public static class RewardPlanRules
{
	/// <summary>
	/// Every formatted message here uses fr-FR conventions for dates, currency and percentages.
	/// </summary>
	public static readonly CultureInfo Culture = CultureInfo.GetCultureInfo("fr-FR");

	public const string SiteOrigin = "Site";
	public const string UnavailableLicence = "LICENCE";
	public const string UnavailablePosMachine = "POSTE";
	public const string UnavailableCustomer = "CLIENT";
	public const string FlowVoucher = "Voucher";
	public const string FlowSpecialOffer = "SpecialOffer";
	public const string FlowProduct = "Product";
	public const string FlowPoints = "Points";
	public const string EffectVoucherLine = "VoucherLine";
	public const string EffectProductWithPercent = "ProductWithPercent";
	public const string EffectProductOnly = "ProductOnly";
	public const string EffectFreeLine = "FreeLine";
	public const string EffectPercentLine = "PercentLine";
	public const string EffectSpecialOffer = "SpecialOffer";
	public const string EffectCloseOnly = "CloseOnly";
	public const string InsufficientPointsMessage = "SOLDE DE POINTS INSUFFISANT";
	public const string UnknownProgramTypeMessage = "TYPE PROGRAMME DE FIDELITE INCONNU";
	public const string NotAvailableYetMessage = "PAS ENCORE DISPONIBLE";
	public const string UnknownCodeMessage = "CODE INCONNU";
	public const string OtherCustomerMessage = "RECOMPENSE D'UN AUTRE CLIENT";
	public const string NoCustomerMessage = "AUCUN CLIENT SUR LE TICKET";
	public const string NotAvailableOnPointsMessage = "RECOMPENSE INDISPONIBLE SUR UN PROGRAMME A POINTS";
	public const string SpecialOfferAlreadyOnTicketMessage = "UN CODE D'OFFRE EST DEJA SUR LE TICKET ({0})";
	public const string LicenceMessage = "OFFRES SPECIALES NON AUTORISEES PAR LA LICENCE";
	public const string PosMachineMessage = "OFFRES SPECIALES NON ACTIVEES SUR CE POSTE";
	public const string NoProductSelectedMessage = "PRODUIT NON SELECTIONNE";
	public const string NoLineSelectedMessage = "PAS D'ARTICLE SELECTIONNE";
	public const string AddProductFailedMessage = "ECHEC AJOUT PRODUIT, RECOMMENCER ULTERIEUREMENT";
	public const string DiscountFailedMessage = "ECHEC REMISE PRODUIT, RECOMMENCER ULTERIEUREMENT";
	public const string InterruptedMessage = "OPERATION INTERROMPUE, VERIFIER LE TICKET";
	public const string NoPointsValueMessage = "PRODUIT SANS VALEUR EN POINTS";
	public const string NothingToReleaseMessage = "AUCUNE RECOMPENSE APPLIQUEE SUR CE TICKET";
	public const string CannotReleaseMessage = "ANNULATION IMPOSSIBLE, RETIRER LES LIGNES PAR LA CAISSE";

	/// <summary>
	/// A line can take a reward only when it is not cancelled, not already free and has no
	/// discount.
	/// </summary>
	public static bool IsCandidateLine(SalesOrderDetail line)
	{
		return !line.IsCancelled && !line.IsFree && line.DiscountValue == 0m;
	}

	/// <summary>
	/// A null sell value counts as 0 and so never exceeds the balance; a value of 120 against 100
	/// points does.
	/// </summary>
	public static bool IsBeyondPoints(int? sellValue, decimal points)
	{
		return (sellValue ?? 0) > points;
	}

	public static string GetUnavailableMessage(string unavailableReason)
	{
		switch (unavailableReason)
		{
			case UnavailableLicence:
				return LicenceMessage;
			case UnavailablePosMachine:
				return PosMachineMessage;
			case UnavailableCustomer:
				return NoCustomerMessage;
		}
		return null;
	}

	/// <summary>
	/// Checks run in this order and the first failure wins: empty selection, any obsolete option,
	/// any closed option, then more than one Percent reward. Options without Data are not counted
	/// in the last check, and null means the selection is accepted.
	/// </summary>
	public static string GetSelectionRefusal(IList<RewardPlanOption> options)
	{
		if (options == null || options.Count == 0)
		{
			return "PAS DE RECOMPENSE SELECTIONNÉE";
		}
		if (options.Any(it => it.Status == ECustomerOptionStatus.Obsolete))
		{
			return "NE PEUT PAS CONTENIR D'ÉLÉMENT EST OBSOLETE";
		}
		if (options.Any(it => it.Status == ECustomerOptionStatus.Closed))
		{
			return "NE PEUT PAS CONTENIR D'ÉLÉMENT DEJA UTILISÉ";
		}
		if (options.Count(it => it.Data != null && it.Data.RewardCalculationMethod == ERewardCalculationMethod.Percent) > 1)
		{
			return "NE PEUT PAS CONTENIR 2 RECOMPENSES DE TYPE %";
		}
		return null;
	}

	/// <summary>
	/// Checks run in this order and the first failure wins: missing code, unresolved program,
	/// ended, not yet begun, then status other than Started. The date checks are strict, so a now
	/// equal to EndDate or BeginDate still passes.
	/// </summary>
	public static string GetProgramRefusal(RewardPlanOption option, DateTime now)
	{
		if (string.IsNullOrEmpty(option.ProgramCode))
		{
			return "PROGRAMME DE FIDELITE INTROUVABLE";
		}
		var program = option.Program;
		if (program == null)
		{
			return string.Format(Culture, "PROGRAMME DE FIDELITE INTROUVABLE. ({0})", option.ProgramCode);
		}
		if (program.EndDate.HasValue && now > program.EndDate.Value)
		{
			return string.Format(Culture, "PROGRAMME DE FIDELITE TERMINE. ({0})", program.EndDate.Value);
		}
		if (program.BeginDate.HasValue && now < program.BeginDate.Value)
		{
			return string.Format(Culture, "PROGRAMME DE FIDELITE NON COMMENCE. ({0})", program.BeginDate.Value);
		}
		if (option.Status != ECustomerOptionStatus.Started)
		{
			return string.Format(Culture, "PROGRAMME DE FIDELITE NON VALIDE. ({0}. {1})", option.Comment, option.Data == null ? null : option.Data.RewardTitle);
		}
		return null;
	}

	/// <summary>
	/// Branches on the program type and the program's own calculation method, then Voucher, Product
	/// or SpecialOffer choose the effect from the option data's method. It returns a flow constant,
	/// or null with refusal set. A visit-count program with method Percent goes to Voucher; for
	/// percent data that gives EffectVoucherLine, because GetVoucherUnitPrice prices percent
	/// rewards on visit-count programs.
	/// </summary>
	public static string GetFlow(RewardPlanOption option, out string effect, out string refusal)
	{
		effect = null;
		refusal = null;
		var program = option.Program;
		var rewardMethod = program.RewardCalculationMethod;
		if (program.IsProductFidelityProgramType || program.IsProductCountFidelityProgramType || program.IsTotalDueFidelityProgramType)
		{
			return rewardMethod == ERewardCalculationMethod.Absolute ? Voucher(option, out effect, out refusal) : Product(option, out effect);
		}
		if (program.IsTotalDueVisitCountFidelityProgramType)
		{
			return rewardMethod == ERewardCalculationMethod.PercentTotalDue ? Voucher(option, out effect, out refusal) : Product(option, out effect);
		}
		if (program.IsVisitCountFidelityProgramType || program.IsActivationFidelityProgramType)
		{
			if (rewardMethod == ERewardCalculationMethod.SpecialOffer)
			{
				return SpecialOffer(option, out effect, out refusal);
			}
			return rewardMethod == ERewardCalculationMethod.Percent ? Voucher(option, out effect, out refusal) : Product(option, out effect);
		}
		if (program.IsTotalPointFidelityProgramType)
		{
			// A points program accepts only Absolute or Free, on both the program and the option
			// data.
			if (!IsPointsMethod(rewardMethod) || !IsPointsMethod(option.Data.RewardCalculationMethod))
			{
				refusal = NotAvailableOnPointsMessage;
				return null;
			}
			return rewardMethod == ERewardCalculationMethod.Absolute ? Voucher(option, out effect, out refusal) : Product(option, out effect);
		}
		// Reached when none of the known program type flags is set.
		refusal = UnknownProgramTypeMessage;
		return null;
	}

	private static bool IsPointsMethod(ERewardCalculationMethod method)
	{
		return method == ERewardCalculationMethod.Absolute || method == ERewardCalculationMethod.Free;
	}

	private static string SpecialOffer(RewardPlanOption option, out string effect, out string refusal)
	{
		effect = null;
		refusal = null;
		// The only requirement is a non-empty RewardDiscountVoucherName.
		if (string.IsNullOrEmpty(option.Data.RewardDiscountVoucherName))
		{
			refusal = UnknownCodeMessage;
			return null;
		}
		effect = EffectSpecialOffer;
		return FlowSpecialOffer;
	}

	private static string Voucher(RewardPlanOption option, out string effect, out string refusal)
	{
		effect = null;
		refusal = null;
		var data = option.Data;
		// Called with a zero total only to learn whether a price exists; the amount itself is
		// thrown away.
		var hasVoucherPrice = GetVoucherUnitPrice(option, 0m) != null;
		// Refuses when there is neither a voucher name nor a computable price, or when the data
		// method is not Absolute, Percent or PercentTotalDue.
		if ((string.IsNullOrEmpty(data.RewardDiscountVoucherName) && !hasVoucherPrice)
			|| (data.RewardCalculationMethod != ERewardCalculationMethod.Absolute && data.RewardCalculationMethod != ERewardCalculationMethod.Percent && data.RewardCalculationMethod != ERewardCalculationMethod.PercentTotalDue))
		{
			refusal = NotAvailableYetMessage;
			return null;
		}
		// Effects in order of preference: a priced voucher line, then a non-zero percent outside
		// visit-count programs, else ProductOnly.
		if (hasVoucherPrice)
		{
			effect = EffectVoucherLine;
		}
		else if (data.RewardCalculationMethod == ERewardCalculationMethod.Percent && data.RewardValue != 0 && !option.Program.IsVisitCountFidelityProgramType)
		{
			effect = EffectProductWithPercent;
		}
		else
		{
			effect = EffectProductOnly;
		}
		return FlowVoucher;
	}

	/// <summary>
	/// Free data gives FreeLine, a non-zero percent outside visit-count programs gives PercentLine,
	/// and anything else falls to CloseOnly; the flow is always FlowProduct.
	/// </summary>
	private static string Product(RewardPlanOption option, out string effect)
	{
		var data = option.Data;
		if (data.RewardCalculationMethod == ERewardCalculationMethod.Free)
		{
			effect = EffectFreeLine;
		}
		else if (data.RewardCalculationMethod == ERewardCalculationMethod.Percent && data.RewardValue != 0 && !option.Program.IsVisitCountFidelityProgramType)
		{
			effect = EffectPercentLine;
		}
		else
		{
			effect = EffectCloseOnly;
		}
		return FlowProduct;
	}

	/// <summary>
	/// Absolute uses RewardValue directly. Percent on a visit-count program treats RewardValue as a
	/// fraction of totalDue: 0.1 × 45.55 = 4.555, rounded away from zero to 4.56. PercentTotalDue
	/// on a total-due visit-count program rounds RewardValue itself to two decimals. Each amount
	/// goes through RewardReduction.Negative, and every other case returns null, which Voucher
	/// reads as no price.
	/// </summary>
	public static decimal? GetVoucherUnitPrice(RewardPlanOption option, decimal totalDue)
	{
		var data = option.Data;
		var program = option.Program;
		if (data.RewardCalculationMethod == ERewardCalculationMethod.Absolute)
		{
			return RewardReduction.Negative((decimal)data.RewardValue);
		}
		if (data.RewardCalculationMethod == ERewardCalculationMethod.Percent && program.IsVisitCountFidelityProgramType)
		{
			return RewardReduction.Negative(Math.Round((decimal)data.RewardValue * totalDue, 2, MidpointRounding.AwayFromZero));
		}
		if (data.RewardCalculationMethod == ERewardCalculationMethod.PercentTotalDue && program.IsTotalDueVisitCountFidelityProgramType)
		{
			return RewardReduction.Negative(Math.Round((decimal)data.RewardValue, 2, MidpointRounding.AwayFromZero));
		}
		return null;
	}

	public static double GetAddQty(RewardPlanOption option)
	{
		// The Fidelity11_Id option with a Free reward adds exactly one item, whatever the
		// program's RewardQty.
		if (option.OptionId == FidelityProgramConfigurationStateManager.Fidelity11_Id && option.Data.RewardCalculationMethod == ERewardCalculationMethod.Free)
		{
			return 1;
		}
		return option.Program.RewardQty;
	}

	public static double GetFreeQty(RewardPlanOption option)
	{
		// A points program with RewardQty 0 still frees one item; other programs keep their
		// RewardQty, even when it is 0.
		var qty = option.Program.RewardQty;
		return qty == 0 && option.Program.IsTotalPointFidelityProgramType ? 1 : qty;
	}

	/// <summary>
	/// Skips nulls and returns null when nothing is left. Labels are joined with " | ": one total
	/// for Absolute rewards summed by absolute value, one count per distinct Percent or
	/// PercentTotalDue value, and one count of Free and SpecialOffer rewards. Two Percent rewards
	/// at 0.1 plus an Absolute of 5 give a 5 euro discount label and a "2 x" label at 10 percent.
	/// When no label applies, the result is an empty string.
	/// </summary>
	public static string BuildSummary(IEnumerable<FidelityProgramData> rewards)
	{
		var items = rewards.Where(d => d != null).ToList();
		if (items.Count == 0)
		{
			return null;
		}
		var labels = new List<string>();
		var amount = items.Where(d => d.RewardCalculationMethod == ERewardCalculationMethod.Absolute).Sum(d => Math.Abs((decimal)d.RewardValue));
		if (amount != 0)
		{
			labels.Add(string.Format(Culture, "{0:c} DE REMISE", amount));
		}
		foreach (var group in items.Where(d => d.RewardCalculationMethod == ERewardCalculationMethod.Percent || d.RewardCalculationMethod == ERewardCalculationMethod.PercentTotalDue).GroupBy(d => d.RewardValue))
		{
			labels.Add(string.Format(Culture, "{0} x ({1:p0})", group.Count(), group.Key));
		}
		var free = items.Count(d => d.RewardCalculationMethod == ERewardCalculationMethod.Free || d.RewardCalculationMethod == ERewardCalculationMethod.SpecialOffer);
		if (free > 0)
		{
			labels.Add(string.Format(Culture, "{0} GRATUITE(S)", free));
		}
		return string.Join(" | ", labels);
	}

	/// <summary>
	/// Quantity, name and total due, with the amount in fr-FR currency.
	/// </summary>
	public static string GetLineLabel(double qty, string name, decimal totalDue)
	{
		return string.Format(Culture, "{0} {1} : {2:c}", qty, name, totalDue);
	}

	/// <summary>
	/// Sorts the positive-point products in ascending order and sorts them into 10-point bands.
	/// Each pass takes the items below the threshold, and the first item at or above it raises the
	/// threshold by 10 and restarts the scan. The scan stops once the threshold passes points + 10,
	/// and a final filter drops anything above the balance. With 25 points and products at 5, 12,
	/// 18 and 40: 5 goes to 0-10, 12 and 18 go to 10-20, then the threshold reaches 40, which is
	/// above 35, so 40 is never added.
	/// </summary>
	public static List<RewardPlanProduct> GetPointsProducts(IEnumerable<RewardPlanPointsCandidate> candidates, decimal points)
	{
		var remaining = candidates.Where(it => it.Points > 0).OrderBy(it => it.Points).ToList();
		var items = new List<RewardPlanProduct>();
		var threshold = 10m;
		while (remaining.Count > 0 && threshold <= points + 10m)
		{
			// Loops over a copy so that candidates can be removed from remaining during the scan.
			foreach (var candidate in remaining.ToArray())
			{
				if (candidate.Points < threshold)
				{
					remaining.Remove(candidate);
					items.Add(new RewardPlanProduct
					{
						ProductId = candidate.ProductId,
						Name = candidate.Name,
						Points = candidate.Points,
						Group = string.Format(Culture, "{0}-{1}", threshold - 10m, threshold)
					});
				}
				else
				{
					threshold += 10m;
					break;
				}
			}
		}
		return items.Where(it => it.Points <= points).ToList();
	}
}
