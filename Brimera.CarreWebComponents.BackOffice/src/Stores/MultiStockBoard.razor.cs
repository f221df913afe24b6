/*
 * Shows a read-only table of product stock, with one column per chosen establishment. On init it
 * gets the store host and store API from the service provider, checks the "Manager" role, restores
 * the saved site selection, then calls LoadAsync. LoadAsync fetches the user's stores once and
 * narrows the effective selection to the chosen group. It then passes those targets to
 * MultiSiteStockReader, whose per-site callback fills a slot array and asks for a redraw. Search
 * text and category only filter the built rows at render time, while changing the group or the
 * site selection reloads. Each reload cancels the one before it through the shared _Cancel source.
 */
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Reports;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.api.DTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Stores {
	/// <summary>
	/// Niveau de stock par produit, un établissement par colonne. Lecture seule : on lit le stock de
	/// plusieurs présences d'un même utilisateur. Chaque site répond à son rythme.
	/// </summary>
	[Authorize]
	[Route("/stores/stock")]
	public class MultiStockBoard : ComponentBase, IDisposable {
		// Nom donné côté backend au regroupement d'un établissement qui n'en a pas : il s'affiche
		// comme l'absence de groupe.
		private const string UndefinedGroup = "Non défini";

		/// <summary>
		/// SVG markup passed as the Icon or StartIcon of the header buttons, the retry button, the
		/// search field and the empty-list placeholder.
		/// </summary>
		private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";
		private const string StoreIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 4H4v2h16V4zm1 10v-2l-1-5H4l-1 5v2h1v6h10v-6h4v6h2v-6h1zm-9 4H6v-4h6v4z\"/>";
		private const string RefreshIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M17.65 6.35C16.2 4.9 14.21 4 12 4c-4.42 0-7.99 3.58-7.99 8s3.57 8 7.99 8c3.73 0 6.84-2.55 7.73-6h-2.08c-.82 2.33-3.04 4-5.65 4-3.31 0-6-2.690-6-6s2.69-6 6-6c1.66 0 3.14.69 4.22 1.78L13 11h7V4l-2.35 2.35z\"/>";
		private const string SearchIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";
		private const string EmptyIcon = "<g><rect fill=\"none\" height=\"24\" width=\"24\"/></g><g><g><path d=\"M20,2H4C3,2,2,2.9,2,4v3.01C2,7.73,2.43,8.35,3,8.7V20c0,1.1,1.1,2,2,2h14c0.9,0,2-0.9,2-2V8.7c0.57-0.35,1-0.97,1-1.69V4 C22,2.9,21,2,20,2z M19,20H5V9h14V20z M20,7H4V4h16V7z\"/><rect height=\"2\" width=\"6\" x=\"9\" y=\"12\"/></g></g>";

		/// <summary>
		/// Emitted as raw markup at the end of BuildRenderTree. The first column stays sticky while
		/// the table scrolls sideways. Below 600px it stops being sticky and the N/A cells are
		/// hidden.
		/// </summary>
		private const string StyleSheet = @"<style>
    .ms-filters { display: grid; grid-template-columns: repeat(2, minmax(0, 1fr)); grid-column-gap: 8px; flex: none; padding: 0 8px; }
    .ms-body { padding: 0; }
    .ms-scroll { overflow-x: auto; }
    .ms-table td, .ms-table th { font-variant-numeric: tabular-nums; white-space: nowrap; }
    .ms-table td:first-child, .ms-table th:first-child { position: sticky; left: 0; background: var(--mud-palette-surface, #ffffff); }
    /* Le nom d'un établissement passe à la ligne dans une largeur bornée : la colonne suit ses chiffres, plus d'établissements tiennent à l'écran */
    .ms-table thead th { vertical-align: bottom; }
    .ms-site { display: inline-block; max-width: 110px; white-space: normal; overflow-wrap: break-word; }
    .ms-name { font-weight: 700; white-space: normal; }
    .ms-pill { margin-left: 6px; padding: 1px 6px; border-radius: 999px; font-size: 11px; font-weight: 700; white-space: nowrap; background: var(--mud-palette-error); color: var(--mud-palette-error-text); }
    .ms-low { color: var(--mud-palette-error); font-weight: 700; }
    @media (max-width: 599px) {
        .ms-table td:first-child, .ms-table th:first-child { position: static; }
        .ms-na { display: none !important; }
    }
</style>";

		/// <summary>
		/// Both services are optional: if either is missing, initialisation stops early and the
		/// page shows only the NoHost alert.
		/// </summary>
		private IBackOfficeStores _Host;
		private IBackOfficeStoreApi _StoreApi;
		/// <summary>
		/// Null until the role check ends, false shows the manager-only warning, and only true
		/// enables Refresh.
		/// </summary>
		private bool? _Allowed;
		private bool _Loading;
		/// <summary>
		/// Localized message set by LoadAsync; while it is set the stock read is skipped and a
		/// warning with a Retry button is shown.
		/// </summary>
		private string _Error;
		private string _Search = string.Empty;
		/// <summary>
		/// Null means every group; an empty string matches stores whose GroupName is null, as
		/// Groups lists them.
		/// </summary>
		private string _Group;
		/// <summary>
		/// Null means no category filter; this filter only narrows Rows and never triggers a
		/// reload.
		/// </summary>
		private string? _Category;
		/// <summary>
		/// Filled once by the first successful fetch, sorted by display name; while it is empty the
		/// site chooser button stays disabled.
		/// </summary>
		private System.Collections.Generic.List<UserStore> _Stores = new();
		/// <summary>
		/// Column order of the table; RenderTable reads each row's Cells by the same index.
		/// </summary>
		private IReadOnlyList<StockSiteRead> _Sites = Array.Empty<StockSiteRead>();
		private IReadOnlyList<MultiStockRow> _AllRows = Array.Empty<MultiStockRow>();
		/// <summary>
		/// Source of the load in flight; each LoadAsync replaces it, and the finally block compares
		/// against it to know whether its run is still the current one.
		/// </summary>
		private CancellationTokenSource? _Cancel;
		/// <summary>
		/// Raw saved selection; Chosen turns it into stores through ReportSelection.Effective on
		/// every access.
		/// </summary>
		private IReadOnlyList<string> _Selected = Array.Empty<string>();
		private IBackOfficeReportPreferences? _Preferences;

		[Inject] private IDialogService DialogService { get; set; } = null!;

		[Inject] private NavigationOrchestratorService Navigation { get; set; } = null!;

		[Inject] private IServiceProvider Services { get; set; } = null!;

		[Inject] private IStringLocalizer<Resources.StoresText> L { get; set; } = null!;

		[Inject] private ApplicationObjects.EstablishmentCurrency Currency { get; set; } = null!;

		/// <summary>
		/// Counts sites in a final state, whether they replied or not, to drive the progress value.
		/// </summary>
		private int Answered => _Sites.Count(site => site.State is StockSiteState.Done or StockSiteState.Offline or StockSiteState.Failed);

		private IReadOnlyList<UserStore> Chosen => ReportSelection.Effective(_Stores, _Selected);

		// Le libellé compte la sélection effective.
		private string SitesLabel {
			get {
				int count = Chosen.Count;
				// Only a count above one takes the plural text, so 0 and 1 both use SiteCount.
				return count > 1 ? L["SitesCount", count] : L["SiteCount", count];
			}
		}

		// Logique locale aux établissements choisis : on ne propose pas un regroupement qu'aucun n'a.
		private IEnumerable<string> Groups => Chosen
			.Select(store => store.Info?.GroupName ?? string.Empty)
			.Distinct()
			.Order(StringComparer.CurrentCultureIgnoreCase);

		// La catégorie peut être vide : elle s'affiche alors sous un libellé à part.
		private IEnumerable<string?> Categories => _AllRows.Select(row => row.Category).Distinct().Order(StringComparer.CurrentCultureIgnoreCase);

		/// <summary>
		/// Rebuilt on each access from _AllRows. The category must match exactly, ignoring case.
		/// The search is trimmed and may match the name or the category. For example, " lait "
		/// becomes "lait" and keeps a row named "Lait entier". A row with a null category passes
		/// the search only through its name.
		/// </summary>
		private IReadOnlyList<MultiStockRow> Rows {
			get {
				var rows = new List<MultiStockRow>();
				rows.AddRange(_AllRows
					.Where(row => _Category == null
						|| string.Equals(row.Category, _Category, StringComparison.CurrentCultureIgnoreCase))
					.Where(row => string.IsNullOrWhiteSpace(_Search)
						|| row.Name.Contains(_Search.Trim(), StringComparison.CurrentCultureIgnoreCase)
						|| (row.Category?.Contains(_Search.Trim(), StringComparison.CurrentCultureIgnoreCase) ?? false)));
				return new List<MultiStockRow>(rows);
			}
		}

		private string FooterText {
			get {
				// Only Failed sites are named; Offline sites already show as greyed columns and
				// are not listed.
				var silent = _Sites.Where(site => site.State == StockSiteState.Failed)
					.Select(site => site.Name)
					.ToList();
				string products = L["StockProducts", Rows.Count].Value;
				// With no failed site the footer is just the product count; otherwise the
				// StockNoReply text with the names joined by commas is appended after a dot.
				return silent.Count == 0 ? products : $"{products} · {L["StockNoReply", string.Join(", ", silent)]}";
			}
		}

		/// <summary>
		/// Blank groups and the backend's UndefinedGroup name both display as the NoGroup label.
		/// </summary>
		private string GroupLabel(string? group)
			=> string.IsNullOrWhiteSpace(group) || string.Equals(group, UndefinedGroup, StringComparison.CurrentCultureIgnoreCase) ? L["NoGroup"] : group!;

		// Pourquoi une colonne est vide : c'est ce qui distingue un vrai zéro d'un état.
		private string SiteHint(StockSiteRead site) => site.State switch {
			StockSiteState.Offline => L["Offline"],
			StockSiteState.Failed => L["StockSiteSilent"],
			_ => site.Name
		};

		/// <summary>
		/// Up to three decimals with trailing zeros dropped, in the current culture: 12.500 gives
		/// "12.5", 3 gives "3", 1.23456 gives "1.235".
		/// </summary>
		private static string Quantity(decimal value) => value.ToString("0.###");

		protected override async Task OnInitializedAsync() {
			_Host = Services.GetService(typeof(IBackOfficeStores)) as IBackOfficeStores;
			_StoreApi = Services.GetService(typeof(IBackOfficeStoreApi)) as IBackOfficeStoreApi;
			// Returning here leaves _Allowed null; RenderContent checks the services first, so the
			// NoHost alert wins.
			if (_Host == null || _StoreApi == null) {
				return;
			}

			var role = Services.GetService(typeof(IBackOfficeRole)) as IBackOfficeRole;
			// A missing role service counts as not allowed, so no load runs.
			bool allowed = role != null && await role.ReachesAsync("Manager");
			_Allowed = allowed;
			// La sélection se lit avant le premier chargement.
			_Preferences = Services.GetService(typeof(IBackOfficeReportPreferences)) as IBackOfficeReportPreferences;
			// Read before the first LoadAsync so the first stock read targets the saved sites
			// rather than the default selection.
			if (allowed && _Preferences != null) {
				_Selected = await _Preferences.GetSelectionAsync();
			}
			if (allowed) {
				await LoadAsync();
			}
		}

		private async Task ChooseSitesAsync() {
			// The dialog opens with the saved selection after ReportSelection.Prune; a null result
			// means it was dismissed and nothing changes.
			var chosen = await FactorySitesDialog.AskAsync(DialogService, L["FactoryChooseSites"], _Stores, ReportSelection.Prune(_Stores, _Selected));
			if (chosen == null) {
				return;
			}

			_Selected = chosen;
			if (_Preferences != null) {
				// Stored before the reload, so the choice survives even if the read is cancelled.
				await _Preferences.SetSelectionAsync(chosen);
			}
			await LoadAsync();
		}

		// Changer de regroupement relit le stock des établissements concernés.
		private async Task SelectGroupAsync(string group) {
			// A cleared select passes null, which LoadAsync reads as every group.
			_Group = group;
			await LoadAsync();
		}

		private async Task LoadAsync() {
			// The earlier run sees its token cancelled and returns from its catch. Its finally
			// then skips _Loading because _Cancel already points to the new source.
			_Cancel?.Cancel();
			_Cancel?.Dispose();
			CancellationTokenSource cancel = _Cancel = new();

			_Loading = true;
			_Error = null;
			// Redraws before the first await so the progress bar shows at once.
			StateHasChanged();

			try {
				// The store list is fetched only while it is empty, so a failed fetch is retried
				// by Retry or Refresh, and later loads reuse it.
				if (_Stores.Count == 0) {
					var stores = await BoundedLoad.RunAsync(() => _Host.GetStoresAsync());
					// A timeout gives LoadTimeout, while an exception or a non-success reply gives
					// StockLoadFailed; in both cases _Stores stays empty.
					if (stores.TimedOut) {
						_Error = L["LoadTimeout"];
					} else if (stores.Error != null || stores.Value?.IsSuccess != true) {
						_Error = L["StockLoadFailed"];
					} else {
						// A null Data is taken as an empty list.
						_Stores = (stores.Value.Data ?? Array.Empty<UserStore>()).OrderBy(store => store.Info?.DisplayName, StringComparer.CurrentCultureIgnoreCase).ToList();
					}
				}

				// Les noms chargés ici reflètent la sélection effective : elle peut venir de
				// l'enregistrement alors que nos établissements ne sont pas encore connus.
				if (_Error == null) {
					// A missing GroupName compares as an empty string, the same value Groups
					// offers, so picking the blank group finds those stores.
					var targets = Chosen
						.Where(store => _Group == null || string.Equals(store.Info?.GroupName ?? string.Empty, _Group, StringComparison.CurrentCultureIgnoreCase))
						.ToList();
					// One slot per target, in target order. _Sites stays empty until every slot is
					// filled, so the bar is indeterminate and the reading text shows meanwhile.
					var current = new StockSiteRead[targets.Count];
					_Sites = Array.Empty<StockSiteRead>();
					_AllRows = Array.Empty<MultiStockRow>();

					// Des noms distincts pour les colonnes, même si deux établissements portent le même.
					var names = StoreNames.Distinctive(_Stores);
					var reader = new MultiSiteStockReader(_StoreApi, 3, null, store => names[store.PosId]);
					await reader.RunAsync(targets, read => {
						// Locking on the slot array keeps the write and the all-filled check
						// together if callbacks arrive concurrently.
						lock (current) {
							// The read is placed at its store's position in targets, so the column
							// order follows the selection, not the order of replies.
							int index = targets.FindIndex(store => store.PosId == read.PosId);
							current[index] = read;

							// The table is published only when every target has a read, so a
							// half-filled table never shows.
							if (current.All(item => item != null)) {
								_Sites = current.ToArray();
								_AllRows = MultiStockTable.Build(_Sites);
							}
						}

						// The redraw goes through InvokeAsync because the callback may run outside
						// the renderer's context.
						InvokeAsync(StateHasChanged);
					}, cancel.Token);
					// Once the reader returns, whatever the slots hold becomes the table.
					_Sites = current.ToArray();
					_AllRows = MultiStockTable.Build(_Sites);
				}
			} catch (OperationCanceledException) {
				// A cancelled run leaves state alone; the newer load owns it.
				return;
			} finally {
				// Un rechargement annulé ne ferme pas le chargement du suivant.
				if (ReferenceEquals(_Cancel, cancel)) {
					// Only the current run clears the flag; a run replaced by a newer one leaves
					// it set for that one.
					_Loading = false;
				}
			}
		}

		/// <summary>
		/// Cancels any read in flight when the page is left.
		/// </summary>
		public void Dispose() {
			_Cancel?.Cancel();
			_Cancel?.Dispose();
		}

		/// <summary>
		/// Page title, content, then the shared list styles and the local stylesheet; sequence
		/// numbers are fixed per call site.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder) {
			builder.OpenComponent<PageTitle>(0);
			builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, L["StockTitle"].Value)));
			builder.CloseComponent();

			builder.OpenComponent<AppContent>(4);
			builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderContent);
			builder.CloseComponent();

			builder.OpenComponent<ListStyles>(166);
			builder.CloseComponent();
			builder.OpenComponent<StackedTableStyles>(168);
			builder.CloseComponent();
			builder.AddMarkupContent(170, StyleSheet);
		}

		/// <summary>
		/// Order: header, the host and permission alerts (either one ends rendering), the progress
		/// bar, the filters, any error, the body, then the footer.
		/// </summary>
		private void RenderContent(RenderTreeBuilder builder) {
			builder.OpenComponent<PageHeader>(6);
			builder.AddComponentParameter(7, "Title", L["StockTitle"].Value);
			builder.AddComponentParameter(8, "LeftSection", (RenderFragment)RenderLeftSection);
			builder.AddComponentParameter(19, "RightSection", (RenderFragment)RenderRightSection);
			builder.CloseComponent();

			if (_Host == null || _StoreApi == null) {
				builder.OpenComponent<MudAlert>(25);
				builder.AddComponentParameter(26, "Severity", Severity.Info);
				builder.AddComponentParameter(27, "Class", "ma-4");
				builder.AddAttribute(28, "ChildContent", (RenderFragment)(alert => alert.AddContent(29, L["NoHost"].Value)));
				builder.CloseComponent();
				return;
			}

			// A null _Allowed, while the role check runs, falls through to the normal layout.
			if (_Allowed == false) {
				builder.OpenComponent<MudAlert>(30);
				builder.AddComponentParameter(31, "Severity", Severity.Warning);
				builder.AddComponentParameter(32, "Class", "ma-4");
				builder.AddAttribute(33, "ChildContent", (RenderFragment)(alert => alert.AddContent(34, L["StockManagerOnly"].Value)));
				builder.CloseComponent();
				return;
			}

			if (_Loading) {
				builder.OpenComponent<MudProgressLinear>(35);
				builder.AddComponentParameter(36, "Color", Color.Primary);
				// Indeterminate while no site is known; otherwise a percentage, e.g. 3 answered of
				// 4 gives 75.
				builder.AddComponentParameter(37, "Indeterminate", _Sites.Count == 0);
				builder.AddComponentParameter(38, "Value", _Sites.Count == 0 ? 0d : 100d * Answered / _Sites.Count);
				builder.CloseComponent();
			}

			builder.OpenComponent<MudTextField<string>>(39);
			builder.AddComponentParameter(40, "Placeholder", L["StockSearch"].Value);
			builder.AddComponentParameter(41, "Adornment", Adornment.Start);
			builder.AddComponentParameter(42, "AdornmentIcon", SearchIcon);
			builder.AddComponentParameter(43, "Immediate", true);
			builder.AddComponentParameter(44, "Clearable", true);
			builder.AddComponentParameter(45, "Variant", Variant.Outlined);
			builder.AddComponentParameter(46, "Margin", Margin.Dense);
			builder.AddComponentParameter(47, "Class", "mx-2 mt-1");
			builder.AddComponentParameter(48, "Value", _Search);
			// Immediate makes each keystroke update _Search; the redraw that follows filters Rows
			// again without any reload.
			builder.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _Search = value; }));
			builder.CloseComponent();

			builder.OpenElement(51, "div");
			builder.AddAttribute(52, "class", "ms-filters");

			builder.OpenComponent<MudSelect<string>>(53);
			builder.AddComponentParameter(54, "Value", _Group);
			// Unlike search and category, a group change reloads the stock of the matching stores.
			builder.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<string>(this, SelectGroupAsync));
			builder.AddComponentParameter(56, "Label", L["Group"].Value);
			builder.AddComponentParameter(57, "Clearable", true);
			builder.AddComponentParameter(58, "Variant", Variant.Outlined);
			builder.AddComponentParameter(59, "Margin", Margin.Dense);
			builder.AddAttribute(60, "ChildContent", (RenderFragment)(items => {
				foreach (string group in Groups) {
					items.OpenComponent<MudSelectItem<string>>(61);
					items.AddComponentParameter(62, "Value", group);
					items.AddAttribute(63, "ChildContent", (RenderFragment)(item => item.AddContent(64, GroupLabel(group))));
					items.CloseComponent();
				}
			}));
			builder.CloseComponent();

			builder.OpenComponent<MudSelect<string>>(66);
			builder.AddComponentParameter(67, "Label", L["StockCategory"].Value);
			builder.AddComponentParameter(68, "Clearable", true);
			builder.AddComponentParameter(69, "Variant", Variant.Outlined);
			builder.AddComponentParameter(70, "Margin", Margin.Dense);
			builder.AddComponentParameter(71, "Value", _Category);
			builder.AddComponentParameter(72, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { _Category = value; }));
			builder.AddAttribute(73, "ChildContent", (RenderFragment)(items => {
				// A null category appears as its own item under the StockNoCategory label.
				foreach (string? category in Categories) {
					items.OpenComponent<MudSelectItem<string>>(74);
					items.AddComponentParameter(75, "Value", category);
					items.AddAttribute(76, "ChildContent", (RenderFragment)(item => item.AddContent(77, string.IsNullOrEmpty(category) ? L["StockNoCategory"].Value : category)));
					items.CloseComponent();
				}
			}));
			builder.CloseComponent();

			builder.CloseElement();

			if (_Error != null) {
				builder.OpenComponent<MudStack>(78);
				builder.AddComponentParameter(79, "AlignItems", (AlignItems?)AlignItems.Center);
				builder.AddComponentParameter(80, "Spacing", 1);
				builder.AddComponentParameter(81, "Class", "py-2");
				builder.AddAttribute(82, "ChildContent", (RenderFragment)(stack => {
					stack.OpenComponent<MudAlert>(83);
					stack.AddComponentParameter(84, "Severity", Severity.Warning);
					stack.AddComponentParameter(85, "Dense", true);
					stack.AddAttribute(86, "ChildContent", (RenderFragment)(alert => alert.AddContent(87, _Error)));
					stack.CloseComponent();

					stack.OpenComponent<MudButton>(89);
					stack.AddComponentParameter(90, "Variant", Variant.Filled);
					stack.AddComponentParameter(91, "Color", Color.Primary);
					stack.AddComponentParameter(92, "StartIcon", RefreshIcon);
					// Retry runs the whole load again, including the store fetch while the list is
					// still empty.
					stack.AddComponentParameter(93, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LoadAsync()));
					stack.AddAttribute(94, "ChildContent", (RenderFragment)(button => button.AddContent(95, L["Retry"].Value)));
					stack.CloseComponent();
				}));
				builder.CloseComponent();
			}

			builder.OpenElement(96, "div");
			builder.AddAttribute(97, "class", "bo-list ms-body");
			// Three cases: stores still being read, no row left after loading or filtering, or the
			// table.
			if (_Loading && _Sites.Count == 0) {
				builder.OpenComponent<MudText>(98);
				builder.AddComponentParameter(99, "Typo", Typo.body2);
				builder.AddComponentParameter(100, "Class", "mud-text-secondary pa-2");
				builder.AddAttribute(101, "ChildContent", (RenderFragment)(text => text.AddContent(102, L["StockReadingStores"].Value)));
				builder.CloseComponent();
			} else if (Rows.Count == 0) {
				if (_Loading) {
					builder.OpenComponent<MudText>(103);
					builder.AddComponentParameter(104, "Typo", Typo.body2);
					builder.AddComponentParameter(105, "Class", "mud-text-secondary pa-2");
					// While sites still reply, an empty row list shows the answered count instead
					// of the empty placeholder.
					builder.AddAttribute(106, "ChildContent", (RenderFragment)(text => text.AddContent(107, L["StockReading", Answered, _Sites.Count].Value)));
					builder.CloseComponent();
				} else {
					builder.OpenComponent<ListEmpty>(108);
					builder.AddComponentParameter(109, "Icon", EmptyIcon);
					builder.AddComponentParameter(110, "Text", L["StockEmpty"].Value);
					builder.CloseComponent();
				}
			} else {
				builder.OpenElement(111, "div");
				builder.AddAttribute(112, "class", "ms-scroll");
				builder.OpenComponent<MudSimpleTable>(113);
				builder.AddComponentParameter(114, "Dense", true);
				builder.AddComponentParameter(115, "Elevation", 0);
				builder.AddComponentParameter(116, "Class", "ms-table bo-stack");
				builder.AddAttribute(117, "ChildContent", (RenderFragment)RenderTable);
				builder.CloseComponent();
				builder.CloseElement();
			}
			builder.CloseElement();

			builder.OpenElement(162, "div");
			builder.AddAttribute(163, "class", "bo-footer");
			builder.AddContent(164, FooterText);
			builder.CloseElement();
		}

		private void RenderLeftSection(RenderTreeBuilder builder) {
			builder.OpenComponent<HeaderButton>(9);
			builder.AddComponentParameter(10, "Icon", BackIcon);
			builder.AddComponentParameter(11, "Label", L["Back"].Value);
			builder.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation)));
			builder.CloseComponent();

			builder.OpenComponent<HeaderButton>(14);
			builder.AddComponentParameter(15, "Icon", StoreIcon);
			builder.AddComponentParameter(16, "Label", SitesLabel);
			builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, ChooseSitesAsync));
			// Choosing sites needs the store list, so the button waits for the first successful
			// fetch.
			builder.AddComponentParameter(18, "Disabled", _Stores.Count == 0);
			builder.CloseComponent();
		}

		private void RenderRightSection(RenderTreeBuilder builder) {
			builder.OpenComponent<HeaderButton>(20);
			builder.AddComponentParameter(21, "Icon", RefreshIcon);
			builder.AddComponentParameter(22, "Label", L["Refresh"].Value);
			builder.AddComponentParameter(23, "OnClick", EventCallback.Factory.Create(this, LoadAsync));
			// Disabled during a load and until the role check has allowed access.
			builder.AddComponentParameter(24, "Disabled", _Loading || _Allowed != true);
			builder.CloseComponent();
		}

		/// <summary>
		/// Header is product, total, then one column per site; greyed sites carry a title that says
		/// why their column is empty.
		/// </summary>
		private void RenderTable(RenderTreeBuilder builder) {
			builder.OpenElement(118, "thead");
			builder.OpenElement(119, "tr");
			builder.OpenElement(120, "th");
			builder.AddContent(121, L["StockProduct"].Value);
			builder.CloseElement();
			builder.OpenElement(123, "th");
			builder.AddContent(124, L["StockTotal"].Value);
			builder.CloseElement();
			foreach (StockSiteRead site in _Sites) {
				builder.OpenElement(125, "th");
				// A null class leaves the attribute out.
				builder.AddAttribute(126, "class", site.State is StockSiteState.Offline or StockSiteState.Failed ? "mud-text-disabled" : null);
				builder.AddAttribute(127, "title", SiteHint(site));
				builder.OpenElement(128, "span");
				builder.AddAttribute(129, "class", "ms-site");
				builder.AddContent(130, site.Name);
				builder.CloseElement();
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();

			builder.OpenElement(132, "tbody");
			// Rows is evaluated again here, with the same filters as the body check.
			foreach (MultiStockRow row in Rows) {
				builder.OpenElement(133, "tr");

				builder.OpenElement(134, "td");
				builder.OpenElement(135, "span");
				builder.AddAttribute(136, "class", "ms-name");
				builder.AddContent(137, row.Name);
				builder.CloseElement();
				if (row.IsBelow) {
					builder.OpenElement(138, "span");
					builder.AddAttribute(139, "class", "ms-pill");
					builder.AddContent(140, L["StockBelow"].Value);
					builder.CloseElement();
				}
				builder.OpenElement(141, "div");
				builder.AddAttribute(142, "class", "bo-card-meta");
				builder.AddContent(143, string.IsNullOrEmpty(row.Category) ? L["StockNoCategory"].Value : row.Category);
				builder.CloseElement();
				builder.CloseElement();

				builder.OpenElement(145, "td");
				builder.AddAttribute(146, "data-label", L["StockTotal"].Value);
				builder.AddAttribute(147, "class", "font-weight-bold");
				builder.AddContent(148, Quantity(row.Total));
				builder.CloseElement();

				// Loops over _Sites rather than the row's cells, so every row has one cell per
				// column; a shorter Cells list ends in N/A cells.
				for (int index = 0; index < _Sites.Count; index++) {
					StockCell? cell = index < row.Cells.Count ? row.Cells[index] : null;
					// A missing cell shows N/A, hidden on narrow screens. A cell without a
					// quantity shows a dash. A quantity is formatted and highlighted when below
					// threshold.
					if (cell == null) {
						builder.OpenElement(149, "td");
						builder.AddAttribute(150, "data-label", _Sites[index].Name);
						builder.AddAttribute(151, "class", "mud-text-disabled ms-na");
						builder.AddContent(152, "N/A");
						builder.CloseElement();
					} else if (cell.Value.Quantity is not decimal quantity) {
						builder.OpenElement(153, "td");
						builder.AddAttribute(154, "data-label", _Sites[index].Name);
						builder.AddAttribute(155, "class", "mud-text-disabled");
						builder.AddMarkupContent(156, "–");
						builder.CloseElement();
					} else {
						builder.OpenElement(157, "td");
						builder.AddAttribute(158, "data-label", _Sites[index].Name);
						builder.AddAttribute(159, "class", cell.Value.IsBelow ? "ms-low" : null);
						builder.AddContent(160, Quantity(quantity));
						builder.CloseElement();
					}
				}

				builder.CloseElement();
			}
			builder.CloseElement();
		}
	}
}
