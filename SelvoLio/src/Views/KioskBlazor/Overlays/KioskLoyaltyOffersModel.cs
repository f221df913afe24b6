/*
 * Builds one item per loyalty offer at construction. Each item is marked affordable when its point
 * cost is at most the balance, and flagged when the offer is already applied to the session's
 * current sales order. Progress properties find the cheapest offer not yet reached and the share
 * of points toward it. Redeem completes with the offer only for a selectable item, while Cancel or
 * a backdrop tap completes with null.
 */
using Brimera.Objects.Custom.LittleBill;
using Brimera.Objects.Kiosk;
using SelvoLio.Services.Kiosk;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de la popup "Offres fidélité".
///
/// <para>Complète avec l'<see cref="Offer"/> choisie ou <c>null</c> si l'utilisateur
/// ferme (bouton ✕, tap backdrop).</para>
/// </summary>
public sealed class KioskLoyaltyOffersModel : KioskOverlayModel<Offer>, ICancellableOverlay
{
	public KioskLoyaltyOffersModel(
		KioskBlazorSession session,
		Loyalty loyalty)
	{
		Config = session.KioskAppearanceConfig?.LoyaltyOffers;
		// Must be set before Items is built, because the selector reads Points, which reads
		// Loyalty.
		Loyalty = loyalty;
		var palette = session.KioskAppearanceConfig?.General?.Palette;
		var pointsLabel = Config?.PointsLabel?.Text;
		// Items are computed once, so a later change to the balance does not update affordability.
		// A null loyalty gives an empty list.
		Items = (loyalty?.Offers ?? [])
			.Select(offer => new KioskLoyaltyOfferItemModel(
				offer,
				palette,
				pointsLabel,
				null,
				offer.RedeemPointAmount <= Points,
				KioskLittleBillRules.IsOfferAlreadyApplied(
					session.KioskContext?.OpSalesOrder, offer.Id),
				Points))
			.ToList();
	}

	/// <summary>Tap hors carte = annulation.</summary>
	public override bool ClosesOnBackdrop => true;

	public KioskLoyaltyOffersConfig? Config { get; }

	/// <summary>
	/// Solde de points + liste d'offres. Sans offre, <c>HasOffers</c> est faux
	/// et le pop-up affiche "Aucune offre disponible".
	/// </summary>
	public Loyalty Loyalty { get; }

	public IReadOnlyList<KioskLoyaltyOfferItemModel> Items { get; }

	public int Points => Loyalty?.Points ?? 0;

	public bool HasOffers => Items.Count > 0;

	public string PointsAvailableText => KioskTranslation.Get("PointsAvailableLabel");

	public string NoOffersMessage => KioskTranslation.Get("NoOffersAvailable");

	/// <summary>
	/// The cheapest cost above the balance. Example: 120 points with offers at 100, 200 and 500
	/// gives 200. The result is null when no offer costs more than the balance.
	/// </summary>
	public int? NextOfferThreshold =>
		(Loyalty?.Offers ?? [])
		.Where(offer => offer.RedeemPointAmount > Points)
		.OrderBy(offer => offer.RedeemPointAmount)
		.Select(offer => (int?)offer.RedeemPointAmount)
		.FirstOrDefault();

	public int MaxOfferThreshold => (Loyalty?.Offers ?? [])
		.Select(offer => offer.RedeemPointAmount)
		.DefaultIfEmpty(0)
		.Max();

	public double ProgressToNextOffer
	{
		get
		{
			var threshold = NextOfferThreshold;
			// With no offers the maximum is 0, so the result is 1. With offers, every cost is at
			// or below Points, so the ratio clamps to 1.
			if (threshold is null)
				return MaxOfferThreshold > 0 ? Math.Clamp((double)Points / MaxOfferThreshold, 0, 1) : 1;
			// Example: 120 points toward 200 gives 0.6.
			return threshold.Value <= 0 ? 1 : Math.Clamp((double)Points / threshold.Value, 0, 1);
		}
	}

	public string PointsToNextOfferText
	{
		get
		{
			var threshold = NextOfferThreshold;
			// Example: 120 points toward 200 fills the format with 80 and 200. When every offer is
			// reached the unlocked message shows, and with no offers the text is empty.
			return threshold is null
				? HasOffers ? KioskTranslation.Get("AllOffersUnlocked") : string.Empty
				: string.Format(KioskTranslation.Get("PointsToNextOffer"), threshold.Value - Points, threshold.Value);
		}
	}

	public void Redeem(KioskLoyaltyOfferItemModel item)
	{
		// A tap on a non-selectable item is ignored and the overlay stays open.
		if (item.IsSelectable)
			Complete(item.Offer);
	}

	public override void OnBackdropTapped() => Cancel();

	public void Cancel() => Complete(null);
}
