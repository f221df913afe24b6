/*
 * Shows one configuration referential as a list page. On initialisation it fetches the
 * configuration object through a bounded call, and the caller's Select turns that object into
 * items. It renders a header with a back button and an optional New button, an optional search
 * field, one caller-supplied Card per item and a footer total. Loading, error and list are
 * mutually exclusive states driven by _Loading and _LoadError, and the error state offers a retry
 * that reruns the same load. Filtering and sorting run client-side on the in-memory list at each
 * render, and ReloadAsync lets the hosting screen refetch.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.Blazor.Core.Layout;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Referentials
{
    /// <summary>
    /// Ecran de liste d'un référentiel de configuration : titre, recherche, bouton
    /// <c>Nouvelle</c> (option) et carte par élément. Alimenté par l'endpoint de configuration, filtré
    /// client (la config est bornée) ; les cartes sont fournies par l'appelant via <see cref="Card"/>.
    /// </summary>
    [Authorize]
    public class ConfigList<TItem> : ComponentBase
    {
        /// <summary>Intitulé affiché (titre de la page et de l'en-tête).</summary>
        [Parameter] [EditorRequired] public string Title { get; set; } = string.Empty;

        /// <summary>Clé du total affiché en pied de liste (reçoit le nombre d'éléments filtrés).</summary>
        [Parameter] [EditorRequired] public string TotalKey { get; set; } = string.Empty;

        /// <summary>Flags de lecture (<see cref="ETransferConfigDataFlag.General"/> ou <see cref="ETransferConfigDataFlag.PointOfSale"/>).</summary>
        [Parameter] [EditorRequired] public ETransferConfigDataFlag Flags { get; set; }

        /// <summary>Projection de la <see cref="ConfigObject"/> lue vers la collection du référentiel.</summary>
        [Parameter, EditorRequired] public Func<ConfigObject, IEnumerable<TItem>> Select { get; set; } = null!;

        /// <summary>Texte soumis au filtre (champs joints compris) ; sans lui, pas de zone de recherche.</summary>
        [Parameter] public Func<TItem, string?>? SearchText { get; set; }

        /// <summary>Tri appliqué aux éléments filtrés (les référentiels arrivent dans un ordre quelconque).</summary>
        [Parameter] public Func<IEnumerable<TItem>, IEnumerable<TItem>>? Sort { get; set; }

        /// <summary>Libellé « aucune donnée » ; de base le terme racine <c>NoRecords</c>.</summary>
        [Parameter] public string? EmptyText { get; set; }

        /// <summary>Icône de l'état vide (chemin SVG Material).</summary>
        [Parameter] public string EmptyIcon { get; set; } = Icons.Material.Outlined.Inbox;

        /// <summary>Appelé depuis le bouton <c>Nouvelle</c> ; sans lui (consultation), pas de bouton.</summary>
        [Parameter] public EventCallback OnNew { get; set; }

        /// <summary>Intitulé du bouton de création.</summary>
        [Parameter] public string NewLabel { get; set; } = string.Empty;

        /// <summary>Icône du bouton de création (chemin SVG Material).</summary>
        [Parameter] public string NewIcon { get; set; } = Icons.Material.Filled.Add;

        /// <summary>Route de retour de la flèche.</summary>
        [Parameter] public string? Back { get; set; }

        /// <summary>Relit la configuration (appelé par l'écran après une création).</summary>
        public Task ReloadAsync() => LoadAsync();

        /// <summary>Rendu d'une carte pour un élément (la carte est un composant à part, autonome).</summary>
        [Parameter, EditorRequired] public RenderFragment<TItem> Card { get; set; } = null!;

        [Inject] private ILogger<ConfigList<TItem>>             Logger     { get; set; } = null!;
        [Inject] private NavigationOrchestratorService           Navigation { get; set; } = null!;
        [Inject] private ConfigApiService                       ConfigApi  { get; set; } = null!;
        [Inject] private IStringLocalizer<ReferentialsText>     L   { get; set; } = null!;
        [Inject] private EstablishmentCurrency                  Currency   { get; set; } = null!;

        /// <summary>
        /// Replaced as a whole only on a successful load; a failed reload leaves the previous items
        /// in place, hidden behind the error state.
        /// </summary>
        private List<TItem>                                      _Items     = new();
        /// <summary>
        /// Written only by the search field's ValueChanged; it is kept untrimmed here and trimmed
        /// at comparison time.
        /// </summary>
        private string                                          _Search    = string.Empty;
        /// <summary>
        /// Starts true so the first render, which happens before OnInitializedAsync finishes, shows
        /// the progress bar rather than an empty list.
        /// </summary>
        private bool                                            _Loading   = true;
        /// <summary>
        /// Non-null switches the page to the error panel and disables the New button; LoadAsync
        /// resets it to null at the start of each attempt.
        /// </summary>
        private string?                                         _LoadError;

        /// <summary>
        /// Recomputed on every access from _Items; a missing SearchText or a blank search keeps
        /// every item.
        /// </summary>
        private List<TItem> Filtered
        {
            get
            {
                // Example: _Search " caf " is trimmed to "caf", so an item whose SearchText is
                // "Grand Café" is kept (case ignored), while an item whose SearchText returns null
                // is compared as "" and dropped.
                var items = _Items.Where(i =>
                    SearchText == null
                    || string.IsNullOrWhiteSpace(_Search)
                    || (SearchText(i) ?? string.Empty).Contains(_Search.Trim(), StringComparison.CurrentCultureIgnoreCase));

                // Sorting runs after filtering, and ToList materialises the result so the empty
                // check, the card loop and the footer count all see the same sequence.
                return (Sort != null ? Sort(items) : items).ToList();
            }
        }

        /// <summary>
        /// The first render happens while this task is pending; ComponentBase renders again once it
        /// completes.
        /// </summary>
        protected override Task OnInitializedAsync() => LoadAsync();

        /// <summary>
        /// Lecture bornée : pas de liseré indéfini si une lecture s'égare (doctrine 4.2) ; en cas d'échec,
        /// état dédié AVEC bouton réessai (jamais une liste silencieusement vide).
        /// </summary>
        private async Task LoadAsync()
        {
            // Resetting both fields makes a retry show the progress bar again and clears the
            // previous message before the new attempt.
            _Loading   = true;
            _LoadError = null;
            try
            {
                // Outcomes are checked in a fixed order: a timeout first, then a captured
                // exception, then a successful result, and anything else is treated as an API
                // failure.
                var loaded = await BoundedLoad.RunAsync(() => ConfigApi.GetConfigObjectAsync(new ConfigObjectFilter { Flags = Flags }));
                if (loaded.TimedOut)
                {
                    // The logged limit comes from BoundedLoad.Limit, the same bound applied to the
                    // call.
                    Logger.LogWarning("Référentiel {Title} : pas de réponse en {Seconds} s.", Title, BoundedLoad.Limit.TotalSeconds);
                    _LoadError = L["LoadTimeout"];
                }
                else if (loaded.Error is { } error)
                {
                    Logger.LogError(error, "Référentiel {Title} : lecture en exception.", Title);
                    _LoadError = L["LoadFailed"];
                }
                else if (loaded.Value is { IsSuccess: true } result)
                {
                    // A null Data becomes an empty ConfigObject so Select always receives an
                    // instance, and a null projection becomes an empty list, which renders the
                    // empty state rather than an error.
                    _Items = Select(result.Data ?? new ConfigObject())?.ToList() ?? new List<TItem>();
                }
                else
                {
                    // Uses the API's message when ApiMessages.ForDisplay yields one, otherwise the
                    // generic load-failure text; this also covers a null Value.
                    _LoadError = ApiMessages.ForDisplay(loaded.Value?.ErrorMessage) ?? L["LoadFailed"];
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown in this block outside the bounded call's own outcome,
                // for example from the Select projection or its enumeration.
                Logger.LogError(ex, "Référentiel {Title} : lecture illisible.", Title);
                _LoadError = L["LoadFailed"];
            }
            finally
            {
                // Runs on every path, so the progress bar always gives way to either the list or
                // the error panel.
                _Loading = false;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sets the browser document title to the same Title shown in the header.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Title)));
            builder.CloseComponent();

            builder.OpenComponent<AppContent>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<PageHeader>(6);
                content.AddComponentParameter(7, "Title", Title);
                content.AddAttribute(8, "SubTitle", (RenderFragment)(subTitle =>
                {
                    // Without an OnNew handler the screen is view-only, and the subtitle says so.
                    if (!OnNew.HasDelegate)
                    {
                        subTitle.OpenComponent<MudText>(9);
                        subTitle.AddComponentParameter(10, "Typo", Typo.caption);
                        subTitle.AddComponentParameter(11, "Class", "mud-text-secondary");
                        subTitle.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, L["ReadOnly"].Value)));
                        subTitle.CloseComponent();
                    }
                }));
                content.AddAttribute(14, "LeftSection", (RenderFragment)(left =>
                {
                    left.OpenComponent<HeaderButton>(15);
                    left.AddComponentParameter(16, "Icon", Icons.Material.Filled.ArrowBack);
                    left.AddComponentParameter(17, "Label", L["Back"].Value);
                    // The target route in Back, which may be null, is passed to
                    // BackOfficeNavigation.BackAsync.
                    left.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create(this, () => BackOfficeNavigation.BackAsync(Navigation, Back)));
                    left.CloseComponent();
                }));
                content.AddAttribute(19, "RightSection", (RenderFragment)(right =>
                {
                    // The New button exists only when a handler is bound, matching the read-only
                    // caption above.
                    if (OnNew.HasDelegate)
                    {
                        right.OpenComponent<HeaderButton>(20);
                        right.AddComponentParameter(21, "Icon", NewIcon);
                        right.AddComponentParameter(22, "Label", NewLabel);
                        // Creation is blocked while data is loading or after a failed load.
                        right.AddComponentParameter(23, "Disabled", _Loading || _LoadError != null);
                        right.AddComponentParameter(24, "OnClick", EventCallback.Factory.Create(this, OnNew));
                        right.CloseComponent();
                    }
                }));
                content.CloseComponent();

                // Returning here exits only this content fragment, so the header above and the
                // ListStyles after it are still rendered.
                if (_Loading)
                {
                    content.OpenComponent<MudProgressLinear>(25);
                    content.AddComponentParameter(26, "Color", Color.Primary);
                    content.AddComponentParameter(27, "Indeterminate", true);
                    content.CloseComponent();
                    return;
                }

                // Error panel: a fixed heading, the specific message from LoadAsync, and a retry
                // button.
                if (_LoadError != null)
                {
                    content.OpenComponent<MudStack>(28);
                    content.AddComponentParameter(29, "AlignItems", (AlignItems?)AlignItems.Center);
                    content.AddComponentParameter(30, "Spacing", 4);
                    content.AddComponentParameter(31, "Class", "pa-8");
                    content.AddAttribute(32, "ChildContent", (RenderFragment)(stack =>
                    {
                        stack.OpenComponent<MudText>(33);
                        stack.AddComponentParameter(34, "Typo", Typo.h6);
                        stack.AddComponentParameter(35, "Color", Color.Error);
                        stack.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, L["PosUnreachable"].Value)));
                        stack.CloseComponent();

                        stack.OpenComponent<MudText>(39);
                        stack.AddComponentParameter(40, "Typo", Typo.body1);
                        stack.AddAttribute(41, "ChildContent", (RenderFragment)(text => text.AddContent(42, _LoadError)));
                        stack.CloseComponent();

                        stack.OpenComponent<MudButton>(44);
                        stack.AddComponentParameter(45, "Variant", Variant.Filled);
                        stack.AddComponentParameter(46, "Color", Color.Primary);
                        stack.AddComponentParameter(47, "StartIcon", Icons.Material.Filled.Refresh);
                        // Because the callback's receiver is this component, it re-renders when
                        // the click starts and again after LoadAsync completes, so the retry shows
                        // the progress bar and then the outcome.
                        stack.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
                        stack.AddAttribute(49, "ChildContent", (RenderFragment)(text => text.AddContent(50, L["Retry"].Value)));
                        stack.CloseComponent();
                    }));
                    content.CloseComponent();
                    return;
                }

                // Read once per render so the filter and sort run once and every use below sees
                // the same list.
                var filtered = Filtered;

                // The threshold uses the unfiltered count, so the field stays visible while typing
                // narrows the results; with 11 items it shows, and with 10 it does not.
                if (SearchText != null && _Items.Count > 10)
                {
                    content.OpenComponent<MudTextField<string>>(51);
                    content.AddComponentParameter(52, "Label", L["Search"].Value);
                    content.AddComponentParameter(53, "Adornment", Adornment.Start);
                    content.AddComponentParameter(54, "AdornmentIcon", Icons.Material.Filled.Search);
                    content.AddComponentParameter(55, "Immediate", true);
                    content.AddComponentParameter(56, "Clearable", true);
                    content.AddComponentParameter(57, "Variant", Variant.Outlined);
                    content.AddComponentParameter(58, "Margin", Margin.Dense);
                    content.AddComponentParameter(59, "Class", "mx-2 mt-1");
                    content.AddComponentParameter(60, "Value", _Search);
                    // Immediate makes each keystroke update _Search, and the callback re-renders
                    // this component, so the cards and total refresh as the user types.
                    content.AddComponentParameter(61, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Search = value));
                    content.CloseComponent();
                }

                content.OpenElement(62, "div");
                content.AddAttribute(63, "class", "bo-list");
                // Covers both an empty referential and a search with no matches; the loop below
                // then adds nothing.
                if (filtered.Count == 0)
                {
                    content.OpenComponent<ListEmpty>(64);
                    content.AddComponentParameter(65, "Icon", EmptyIcon);
                    content.AddComponentParameter(66, "Text", EmptyText ?? L["NoRecords"].Value);
                    content.CloseComponent();
                }
                foreach (var item in filtered)
                {
                    // Each card comes entirely from the caller's Card template for that item.
                    content.AddContent(67, Card(item));
                }
                content.CloseElement();

                content.OpenElement(69, "div");
                content.AddAttribute(70, "class", "bo-footer");
                // The localizer formats the TotalKey text with the filtered count as its argument,
                // so 3 matches out of 40 items shows the total for 3.
                content.AddContent(71, L[TotalKey, filtered.Count].Value);
                content.CloseElement();
            }));
            builder.CloseComponent();

            // Rendered in every state, including loading and error, after the page content.
            builder.OpenComponent<ListStyles>(73);
            builder.CloseComponent();
        }
    }
}
