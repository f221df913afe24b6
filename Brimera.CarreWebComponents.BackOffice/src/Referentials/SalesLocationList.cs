/*
 * Renders the sales-location settings page by setting up a generic ConfigList with localized
 * texts, a row selector, search, sort and a per-row card template. Rows turns the configuration
 * into one row per location. Each row holds that location's items and decorations plus the full
 * sales-type list. Clicking a card opens an edit dialog for that row, and the new-button opens a
 * plan-saves dialog only when the feature is enabled. If either dialog closes with a true result,
 * the change is marked and the list is reloaded through the component reference captured during
 * rendering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials;

/// <summary>
/// Settings module — sales locations catalogue with decorations and capacity statistics card.
/// </summary>
[Authorize][Route("/settings/sales-locations")]
public class SalesLocationList : ComponentBase
{
	/// <summary>
	/// Raw SVG markup, passed to ConfigList as the empty-list icon.
	/// </summary>
	private const string SalesLocationIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M21.96,9.73l-1.43-5C20.41,4.3,20.02,4,19.57,4H4.43C3.98,4,3.59,4.3,3.47,4.73l-1.43,5C1.86,10.36,2.34,11,3,11h2.2L4,20 h2l0.67-5h10.67L18,20h2l-1.2-9H21C21.66,11,22.14,10.36,21.96,9.73z M6.93,13l0.27-2h9.6l0.27,2H6.93z M4.33,9l0.86-3h13.63 l0.86,3H4.33z\"/></g></g>";
	private const string PlanSavesIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19.35 10.04C18.67 6.59 15.64 4 12 4 9.11 4 6.6 5.64 5.35 8.04 2.34 8.36 0 10.91 0 14c0 3.31 2.69 6 6 6h13c2.76 0 5-2.24 5-5 0-2.64-2.05-4.78-4.65-4.96zM14 13v4h-4v-4H7l5-5 5 5h-3z\"/>";

	/// <summary>
	/// Read from the "back" query string and passed through unchanged as the list's Back parameter.
	/// </summary>
	[SupplyParameterFromQuery(Name = "back")] public string BackTo { get; set; }
	/// <summary>
	/// Bundles one location with the data its edit dialog and card need, so nothing is looked up
	/// again when a card is clicked.
	/// </summary>
	private sealed record SalesLocationRow(
		SalesLocation Location,
		SalesLocationItem[] Items,
		SalesType[] SalesTypes,
		SalesLocationDecoration[] Decorations);
	/// <summary>
	/// Items and decorations are matched on SalesLocationId. For example, a location with id 3 and
	/// items with ids 3, 3 and 5 gets two items. Missing collections become empty arrays, but a
	/// null SalesLocations yields a null sequence rather than an empty one.
	/// </summary>
	private static IEnumerable<SalesLocationRow> Rows(ConfigObject config) =>
		config.SalesLocations?.Select(s => new SalesLocationRow(s,
			config.SalesLocationItems?.Where(i => i.SalesLocationId == s.SalesLocationId).ToArray() ?? Array.Empty<SalesLocationItem>(),
			config.SalesTypes ?? Array.Empty<SalesType>(),
			config.SalesLocationDecorations?.Where(d => d.SalesLocationId == s.SalesLocationId).ToArray() ?? Array.Empty<SalesLocationDecoration>()));

	/// <summary>
	/// Assigned only by the reference capture in BuildRenderTree, so the dialog handlers that
	/// reload it rely on the page having rendered first.
	/// </summary>
	private ConfigList<SalesLocationRow> _List;

	/// <summary>
	/// Gives an empty default callback when the "sales-location-plan" feature is not supported.
	/// </summary>
	private EventCallback PlanSaves =>
		Features.Supports("sales-location-plan")
			? EventCallback.Factory.Create(this, PlanSavesAsync)
			: default;

	private async Task PlanSavesAsync()
	{
		var dialogResult = await (await DialogService.ShowAsync<SalesLocationPlanSavesDialog>(string.Empty, new DialogOptions
		{
			MaxWidth = MaxWidth.Large, FullWidth = true, CloseOnEscapeKey = true
		})).Result;
		// Only a non-cancelled result whose Data is the boolean true counts as a change. A false,
		// a non-bool value or a cancel leaves the list untouched.
		if (dialogResult is { Canceled: false } && dialogResult!.Data is bool changed && changed)
		{
			// Marks the configuration data as changed before reloading, so the list reflects what
			// the dialog saved.
			Changes.Mark(ETransferConfigDataFlag.ConfigData, null);
			await _List.ReloadAsync();
		}
	}

	private async Task OpenAsync(SalesLocationRow row)
	{
		// Passes the row's prepared arrays, so the dialog sees the same filtered items and
		// decorations as the card.
		var parameters = new DialogParameters<SalesLocationDialog>
		{
			{ x => x.Location, row.Location },
			{ x => x.Items, row.Items },
			{ x => x.Decorations, row.Decorations },
			{ x => x.SalesTypes, row.SalesTypes }
		};
		var dialogResult = await (await DialogService.ShowAsync<SalesLocationDialog>(string.Empty, parameters, new DialogOptions
		{
			MaxWidth = MaxWidth.Large, FullWidth = true, CloseOnEscapeKey = true
		})).Result;
		if (dialogResult is { Canceled: false } && dialogResult.Data is bool changed && changed)
		{
			Changes.Mark(ETransferConfigDataFlag.ConfigData, null);
			await _List.ReloadAsync();
		}
	}

	[Inject] private IPosFeatures Features { get; set; }
	[Inject] private IDialogService DialogService { get; set; }
	[Inject] private BackOfficeChanges Changes { get; set; }
	[Inject] private IStringLocalizer<ReferentialsText> L { get; set; }
	[Inject] private EstablishmentCurrency Currency { get; set; }

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<ConfigList<SalesLocationRow>>(0);
		builder.AddComponentParameter(1, "Title", L["SalesLocationsTitle"].Value);
		builder.AddComponentParameter(2, "Flags", ETransferConfigDataFlag.ConfigData | ETransferConfigDataFlag.SalesLocations);
		builder.AddComponentParameter(3, "TotalKey", "TotalLocations");
		builder.AddComponentParameter(4, "Select", (Func<ConfigObject, IEnumerable<SalesLocationRow>>)Rows);
		builder.AddComponentParameter(5, "EmptyText", L["NoSalesLocation"].Value);
		builder.AddComponentParameter(6, "EmptyIcon", SalesLocationIcon);
		builder.AddComponentParameter(7, "SearchText", (Func<SalesLocationRow, string>)(r => r.Location.Name));
		// Orders rows by OrderIndex ascending; this is applied to whatever the Select delegate
		// returns.
		builder.AddComponentParameter(8, "Sort", (Func<IEnumerable<SalesLocationRow>, IEnumerable<SalesLocationRow>>)(items => items.OrderBy(r => r.Location.OrderIndex)));
		builder.AddComponentParameter(9, "OnNew", EventCallback.Factory.Create(this, PlanSaves));
		builder.AddComponentParameter(10, "NewLabel", L["PlanSaves"].Value);
		builder.AddComponentParameter(11, "NewIcon", PlanSavesIcon);
		builder.AddComponentParameter(12, "Back", BackTo);
		// The card template builds nested fragments whose sequence numbers continue from the outer
		// builder, so each source position keeps a fixed number for diffing.
		builder.AddAttribute(13, "Card", (RenderFragment<SalesLocationRow>)(row => card =>
		{
			card.OpenComponent<ListCard>(14);
			card.AddComponentParameter(15, "Title", row.Location.Name);
			card.AddComponentParameter(16, "Subtitle", row.Location.Description);
			// Captures this row, so each card opens the dialog with its own location.
			card.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, () => OpenAsync(row)));
			card.AddAttribute(18, "Info", (RenderFragment)(info =>
			{
				info.OpenElement(19, "div");
				info.AddAttribute(20, "class", "bo-card-meta");
				info.AddContent(21, L["Tables"].Value);
				info.AddContent(22, " : ");
				info.AddContent(23, row.Items.Length);
				info.AddMarkupContent(24, " · ");
				info.AddContent(25, L["Seats"].Value);
				info.AddContent(26, " : ");
				// Seats is the sum of item capacities. Tables with capacities 4 and 2 render
				// "Tables : 2 · Seats : 6".
				info.AddContent(27, row.Items.Sum(i => i.Capacity));
				info.AddMarkupContent(28, " · ");
				info.AddContent(29, L["Decorations"].Value);
				info.AddContent(30, " : ");
				info.AddContent(31, row.Decorations.Length);
				info.CloseElement();
			}));
			card.CloseComponent();
		}));
		// Stores the rendered ConfigList instance so the dialog handlers can call ReloadAsync on
		// it.
		builder.AddComponentReferenceCapture(32, value => _List = (ConfigList<SalesLocationRow>)value);
		builder.CloseComponent();
	}
}
