/*
 * Builds the read-only discounts settings page by giving a generic ConfigList of SpecialOffer
 * everything it needs. It passes a localized title and empty-state text, the STANDARD_ITEMS data
 * flag and the key "TotalOffers". It also passes a selector that picks offers out of a
 * ConfigObject, a search-text builder, a sort and a per-offer card template. Each card is a
 * ListCard showing the offer name, a subtitle made of the code and description, and the offer's
 * DisplayedValue.
 */
using System;
using System.Linq;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

// One card per active special offer targeting items (STANDARD_ITEMS offers). Read-only list.
[Authorize]
[Route("/settings/discounts")]
public partial class DiscountList : ComponentBase {
	[Inject] private IStringLocalizer<ReferentialsText> L { get; set; }
	[Inject] private EstablishmentCurrency Currency { get; set; }

	/// <inheritdoc />
	protected override void BuildRenderTree( RenderTreeBuilder __builder ) {
#nullable disable
__builder.OpenComponent<ConfigList<Brimera.Objects.SpecialOffer>>(0);
__builder.AddComponentParameter(1, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>((string)L["DiscountsTitle"]));
__builder.AddComponentParameter(2, "Flags", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Brimera.Objects.ETransferConfigDataFlag>(Brimera.Objects.ETransferConfigDataFlag.STANDARD_ITEMS));
__builder.AddComponentParameter(3, "TotalKey", "TotalOffers");
// Keeps only offers with Target ITEMS and IsActive true. The ?. makes the selector return null
// rather than throw when the configuration has no SpecialOffers collection.
__builder.AddComponentParameter(4, "Select", (Brimera.Objects.ConfigObject config) => config.SpecialOffers?.Where(o => o.Target == ESpecialOfferTarget.ITEMS && o.IsActive));
__builder.AddComponentParameter(5, "EmptyText", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>((string)L["NoActiveDiscount"]));
__builder.AddComponentParameter(6, "EmptyIcon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>("<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><g><path d=\"M7.5,4C5.57,4,4,5.57,4,7.5S5.57,11,7.5,11S11,9.43,11,7.5S9.43,4,7.5,4z M7.5,9C6.67,9,6,8.33,6,7.5S6.67,6,7.5,6 S9,6.67,9,7.5S8.33,9,7.5,9z M16.5,13c-1.93,0-3.5,1.57-3.5,3.5s1.57,3.5,3.5,3.5s3.5-1.57,3.5-3.5S18.43,13,16.5,13z M16.5,18 c-0.83,0-1.5-0.67-1.5-1.5s0.67-1.5,1.5-1.5s1.5,0.67,1.5,1.5S17.33,18,16.5,18z M5.41,20L4,18.59L18.59,4L20,5.41L5.41,20z\"/></g></g></g>"));
// Null parts interpolate as empty text, so an offer with Code "SUMMER", Name "Summer sale" and no
// description produces "SUMMER Summer sale ".
__builder.AddComponentParameter(7, "SearchText", (Brimera.Objects.SpecialOffer o) => $"{o.Code} {o.Name} {o.Description}");
// Orders by Code, ordinal and case-insensitive, so "a10" comes before "B2". "A10" also comes
// before "A2", because characters are compared one by one rather than as numbers.
__builder.AddComponentParameter(8, "Sort", (System.Func<System.Collections.Generic.IEnumerable<Brimera.Objects.SpecialOffer>, System.Collections.Generic.IEnumerable<Brimera.Objects.SpecialOffer>>)((System.Collections.Generic.IEnumerable<Brimera.Objects.SpecialOffer> items) => items.OrderBy(o => o.Code, StringComparer.OrdinalIgnoreCase)));
__builder.AddAttribute(9, "Card", (Microsoft.AspNetCore.Components.RenderFragment<Brimera.Objects.SpecialOffer>)((Brimera.Objects.SpecialOffer offer) => (__builder2) => {
__builder2.OpenComponent<Brimera.CarreWebComponents.BackOffice.Components.ListCard>(10);
__builder2.AddComponentParameter(11, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(offer.Name));
// A blank or whitespace-only description falls back to the bare code. Otherwise code and
// description are joined by a middle dot, for example "SUMMER · Summer sale".
__builder2.AddComponentParameter(12, "Subtitle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(string.IsNullOrWhiteSpace(offer.Description) ? offer.Code : $"{offer.Code} · {offer.Description}"));
__builder2.AddComponentParameter(13, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(offer.DisplayedValue));
__builder2.CloseComponent();
}));
__builder.CloseComponent();
#nullable restore
    }

}
