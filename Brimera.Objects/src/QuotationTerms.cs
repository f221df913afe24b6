/*
 * Holds the payment, delivery and deposit terms of a quotation and turns them into printable
 * French lines. PrintLines writes the payment terms through EffectivePayment, which falls back to
 * DefaultPayment when Payment is blank, then the delivery terms, then a deposit line built by
 * DepositCaption from RequestedDeposit. A fixed deposit amount always wins over a percentage.
 * CleanText normalises free text, and Serialize and Deserialize convert through ObjectHelper.
 */
namespace Brimera.Objects
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;

	[DataContract]
	public class QuotationTerms : BaseObject
	{
		public const int MaxTextLength = 200;

		[DataMember(EmitDefaultValue=false)]
		public string Payment { get; set; }

		[DataMember(EmitDefaultValue=false)]
		public string Delivery { get; set; }

		[DataMember(EmitDefaultValue=false)]
		public decimal? DepositPercent { get; set; }

		[DataMember(EmitDefaultValue=false)]
		public decimal? DepositAmount { get; set; }

		[DataMember(EmitDefaultValue=false)]
		public string DefaultPayment { get; set; }

		public string EffectivePayment
		{
			get { return string.IsNullOrWhiteSpace(Payment) ? DefaultPayment : Payment; }
		}

		public bool HasDeposit
		{
			// Only strictly positive values count, so a zero or negative percent or amount means
			// no deposit.
			get { return (DepositPercent != null && DepositPercent > 0) || (DepositAmount != null && DepositAmount > 0); }
		}

		/// <summary>
		/// DepositPercent is a fraction of the total: with total 1000, a percent of 0.3 gives
		/// 300.00. An amount of 1500 on a total of 1000 is capped to 1000. A null operand makes the
		/// lifted comparison false, so with neither value set the result is null.
		/// </summary>
		public decimal? RequestedDeposit(decimal total)
		{
			if (DepositAmount > 0)
				return System.Math.Min(DepositAmount.Value, total);
			if (DepositPercent > 0)
				return System.Math.Min(System.Math.Round(total * DepositPercent.Value, 2), total);
			return null;
		}

		public string DepositCaption(decimal total)
		{
			if (!HasDeposit)
				return null;
			var amount = RequestedDeposit(total).Value.ToString("C", System.Globalization.CultureInfo.GetCultureInfo("fr-FR"));
			// The percent is scaled by 100 for display: 0.3 on a total of 1000 reads "30 %, soit"
			// followed by 300 in fr-FR currency format. A fixed amount prints only the amount.
			return DepositAmount > 0 ? amount : string.Format(System.Globalization.CultureInfo.GetCultureInfo("fr-FR"), "{0:0.##} %, soit {1}", DepositPercent.Value * 100, amount);
		}

		public IEnumerable<string> PrintLines(decimal total)
		{
			if (!string.IsNullOrWhiteSpace(EffectivePayment))
				yield return "Conditions de règlement : " + EffectivePayment;
			if (!string.IsNullOrWhiteSpace(Delivery))
				yield return "Livraison : " + Delivery;
			if (HasDeposit)
				yield return "Acompte demandé à la commande : " + DepositCaption(total);
		}

		public static string CleanText(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return null;
			// Control characters such as tabs and line breaks become spaces, then runs of spaces
			// collapse to one and the ends are trimmed, so "a\r\n  b " becomes "a b". Longer
			// results are cut to MaxTextLength and trailing spaces are removed again.
			var value = string.Join(" ", new string(text.Select(c => char.IsControl(c) ? ' ' : c).ToArray()).Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));
			return value.Length <= MaxTextLength ? value : value.Substring(0, MaxTextLength).TrimEnd();
		}

		public static QuotationTerms Deserialize(string json)
		{
			// Null or empty JSON yields null rather than an empty terms object.
			return string.IsNullOrEmpty(json) ? null : ObjectHelper.DeserializeObject<QuotationTerms>(json, false);
		}

		public static string Serialize(QuotationTerms terms)
		{
			return ObjectHelper.SerializeObject(terms, false);
		}
	}
}
