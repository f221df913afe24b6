/*
 * Renders a searchable, grouped checklist of stores for report filters, with a tri-state box per
 * group, status chips per store and buttons that select all or none. The component never changes
 * Selected itself: each click computes a new PosId list through ReportSelection and sends it
 * through SelectedChanged, so the boxes only change once the parent passes that list back. The
 * search text only narrows the rows shown, while group states, the summary and the all button work
 * on the full Stores list. Display names are recomputed from Stores whenever parameters are set.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Reports.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.Objects.api.DTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>
/// Sélecteur de magasins dans les rapports.
///
/// Le composant montre le nom du magasin et son adresse, propose tous et aucun, et regroupe les
/// magasins par groupe.
/// </summary>
/// <remarks>
/// <para>
/// La sélection est <em>une</em> liste de <c>PosId</c>. Le composant reçoit ses magasins par un
/// paramètre : il ne fait pas d'appel à l'API de son côté.
/// </para>
/// </remarks>
[Authorize]
public class SiteChecklist : ComponentBase
{
    /// <summary>
    /// The padding max(minimum, 50% - 450px) keeps the content in a centred 900px column. In a
    /// 1200px-wide container the bar gets 150px on each side; at 800px the calculation gives -50px,
    /// so the 8px floor applies.
    /// </summary>
    private const string Styles = """
        <style>
            .rs-bar { display: flex; align-items: center; flex-shrink: 0; padding: 4px max(8px, calc(50% - 450px)); }
            .rs-search { flex: 1 1 auto; min-width: 0; margin-right: 8px; }
            .rs-summary { display: block; flex-shrink: 0; padding: 0 max(16px, calc(50% - 450px)); }
            .rs-body { flex: 1 1 0; min-height: 0; overflow-y: auto; padding: 0 max(8px, calc(50% - 450px)) 16px; }
            .rs-group { margin-top: 8px; border-bottom: 1px solid var(--mud-palette-lines-default); }
            .rs-row { display: flex; align-items: center; justify-content: space-between; min-height: 44px; }
            /* La case rétrécit : le nom et l'adresse passent à la ligne au lieu de pousser la pastille hors de la fenêtre (remarque du 18/11/2026) */
            .rs-row > .mud-input-control { flex: 1 1 auto; min-width: 0; }
            .rs-row .mud-input-control-input-container, .rs-row .mud-checkbox, .rs-row .mud-checkbox > .mud-typography { min-width: 0; }
            .rs-row .mud-checkbox > .mud-typography { overflow-wrap: anywhere; }
            .rs-name { font-weight: 600; margin-right: 8px; }
            /* L'adresse sous le nom, sur toutes les largeurs (remarque de Lise du 24/11/2026) */
            .rs-city { display: block; font-size: 12px; }
            .rs-state { flex: 0 0 auto; white-space: nowrap; }
        </style>
        """;

    [Inject] private IStringLocalizer<ReportsText> L { get; set; } = null!;

    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    // Les magasins ne tiennent pas tous dans la fenêtre : liste défilante.
    [Parameter, EditorRequired] public IReadOnlyList<UserStore> Stores { get; set; } = Array.Empty<UserStore>();

    /// <summary>
    /// PosIds of the checked stores, owned by the parent; rows test membership ignoring case.
    /// </summary>
    [Parameter, EditorRequired] public IReadOnlyList<string> Selected { get; set; } = Array.Empty<string>();

    [Parameter] public EventCallback<IReadOnlyList<string>> SelectedChanged { get; set; }

    /// <summary>
    /// While true, an empty Stores list shows no message.
    /// </summary>
    [Parameter] public bool Loading { get; set; }

    /// <summary>
    /// Search text, updated on each keystroke; the callback's re-render recomputes Filtered.
    /// </summary>
    private string _Search = string.Empty;
    /// <summary>
    /// Display name per PosId. Rendering indexes it directly with each store's PosId, so it must
    /// hold an entry for every store in Stores.
    /// </summary>
    private IReadOnlyDictionary<string, string> _Names = new Dictionary<string, string>();

    protected override void OnParametersSet()
    {
        _Names = StoreNames.Distinctive(Stores);
    }

    /// <summary>
    /// Recomputed on each read. A blank search returns Stores itself; otherwise it returns the
    /// stores that ReportSelection.Matches accepts for the trimmed text, in their original order.
    /// </summary>
    private IReadOnlyList<UserStore> Filtered
    {
        get
        {
            if (string.IsNullOrWhiteSpace(_Search)) return Stores;
            var list = new List<UserStore>();
            list.AddRange(Stores.Where(store => ReportSelection.Matches(store, _Search.Trim())));
            return list;
        }
    }

    private string Summary
    {
        get
        {
            // When all stores are selected, this gives the AllStores text with the total.
            // Otherwise SelectedStores gets the effective count and then the total, for example 3
            // and 12.
            return ReportSelection.IsAll(Stores, Selected)
                ? L["AllStores", Stores.Count].Value
                : L["SelectedStores", ReportSelection.Effective(Stores, Selected).Count, Stores.Count].Value;
        }
    }

    /// <summary>
    /// Sequence numbers are fixed per source position, as Blazor's diffing requires, so loop
    /// iterations reuse the same numbers; they must stay constant across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Barre de recherche, tous et aucun.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "rs-bar");

        builder.OpenComponent<MudTextField<string>>(2);
        builder.AddComponentParameter(3, "Placeholder", L["Search"].Value);
        builder.AddComponentParameter(4, "Adornment", Adornment.Start);
        builder.AddComponentParameter(5, "AdornmentIcon", Icons.Material.Filled.Search);
        builder.AddComponentParameter(6, "Immediate", true);
        builder.AddComponentParameter(7, "Clearable", true);
        builder.AddComponentParameter(8, "Margin", Margin.Dense);
        builder.AddComponentParameter(9, "Class", "mt-0 rs-search");
        builder.AddComponentParameter(10, "Value", _Search);
        // Immediate makes this fire on every keystroke rather than on blur, so the list filters
        // while the user types.
        builder.AddComponentParameter(11, "ValueChanged",
            EventCallback.Factory.Create<string>(this, value => _Search = value));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(13);
        builder.AddComponentParameter(14, "Variant", Variant.Text);
        // Selects every store in Stores, including those hidden by the current search.
        builder.AddComponentParameter(15, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedChanged.InvokeAsync(ReportSelection.SelectAll(Stores))));
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(content => content.AddContent(17, L["All"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(19);
        builder.AddComponentParameter(20, "Variant", Variant.Text);
        builder.AddComponentParameter(21, "OnClick",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedChanged.InvokeAsync(Array.Empty<string>())));
        builder.AddAttribute(22, "ChildContent", (RenderFragment)(content => content.AddContent(23, L["None"].Value)));
        builder.CloseComponent();

        builder.CloseElement();

        // Résumé de la sélection.
        builder.OpenComponent<MudText>(25);
        builder.AddComponentParameter(26, "Typo", Typo.caption);
        builder.AddComponentParameter(27, "Class", "rs-summary");
        // Passed through as an attribute so that assistive tools announce changes to the summary.
        builder.AddComponentParameter(28, "role", "status");
        builder.AddAttribute(29, "ChildContent", (RenderFragment)(content => content.AddContent(30, Summary)));
        builder.CloseComponent();

        // Liste des magasins, par groupe.
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "rs-body");
        // Groups come from the filtered stores, so a group with no matching store is not drawn.
        // Its state below is taken from all Stores, so the box reflects the whole group.
        foreach (string group in ReportSelection.Groups(Filtered))
        {
            GroupCheckState state = ReportSelection.StateOf(Stores, Selected, group);

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "rs-group");
            builder.OpenComponent<MudCheckBox<bool?>>(36);
            // All maps to checked, None to unchecked and anything else to null, which the
            // tri-state box shows as indeterminate.
            builder.AddComponentParameter(37, "Value", state switch
            {
                GroupCheckState.All => true,
                GroupCheckState.None => false,
                _ => (bool?)null
            });
            builder.AddComponentParameter(38, "TriState", true);
            builder.AddComponentParameter(39, "ValueChanged",
                EventCallback.Factory.Create<bool?>(this,
                    _ => SelectedChanged.InvokeAsync(ReportSelection.SelectGroup(Selected, Stores, group, state != GroupCheckState.All))));
            builder.AddComponentParameter(40, "Color", Color.Primary);
            builder.AddAttribute(41, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(42, "b");
                content.AddAttribute(43, "class", "text-uppercase");
                // An empty group key is shown with the localized NoGroup label.
                content.AddContent(44, group.Length == 0 ? L["NoGroup"].Value : group);
                content.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            // Rows are picked for each heading by comparing group keys without regard to case in
            // the current culture.
            foreach (UserStore store in Filtered.Where(candidate =>
                         ReportSelection.GroupOf(candidate).Equals(group, StringComparison.CurrentCultureIgnoreCase)))
            {
                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "class", "rs-row");

                builder.OpenComponent<MudCheckBox<bool>>(47);
                // Checked when Selected holds the PosId, compared ordinally ignoring case. The
                // click ignores the new value and lets Toggle flip membership.
                builder.AddComponentParameter(48, "Value", Selected.Contains(store.PosId, StringComparer.OrdinalIgnoreCase));
                builder.AddComponentParameter(49, "ValueChanged",
                    EventCallback.Factory.Create<bool>(this, _ => SelectedChanged.InvokeAsync(ReportSelection.Toggle(Selected, store.PosId))));
                builder.AddComponentParameter(50, "Color", Color.Primary);
                builder.AddAttribute(51, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenElement(52, "span");
                    content.AddAttribute(53, "class", "rs-name");
                    content.AddContent(54, _Names[store.PosId]);
                    content.CloseElement();
                    content.OpenElement(56, "span");
                    content.AddAttribute(57, "class", "mud-text-secondary rs-city");
                    // Address parts are joined by single spaces; a missing Info or part renders
                    // nothing between the spaces.
                    content.AddContent(58, store.Info?.AddressLine1);
                    content.AddContent(59, " ");
                    content.AddContent(60, store.Info?.PostalCode);
                    content.AddContent(61, " ");
                    content.AddContent(62, store.Info?.City);
                    content.CloseElement();
                }));
                builder.CloseComponent();

                builder.OpenElement(64, "span");
                builder.AddAttribute(65, "class", "rs-state");
                // The reference chip appears only when Info exists and flags the store; the online
                // chip always follows it.
                if (store.Info?.IsRef == true)
                {
                    builder.OpenComponent<MudChip<string>>(66);
                    builder.AddComponentParameter(67, "Size", Size.Small);
                    builder.AddComponentParameter(68, "Color", Color.Info);
                    builder.AddComponentParameter(69, "Class", "text-uppercase");
                    builder.AddAttribute(70, "ChildContent", (RenderFragment)(content => content.AddContent(71, L["Ref"].Value)));
                    builder.CloseComponent();
                }
                builder.OpenComponent<MudChip<string>>(72);
                builder.AddComponentParameter(73, "Size", Size.Small);
                builder.AddComponentParameter(74, "Color", store.Online ? Color.Success : Color.Warning);
                builder.AddComponentParameter(75, "Class", "text-uppercase");
                builder.AddAttribute(76, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(77, store.Online ? L["Online"].Value : L["Offline"].Value)));
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
            }
        }

        // The no-store message appears only when the Stores list itself is empty; a search with no
        // match just leaves the body empty.
        if (!Loading && Stores.Count == 0)
        {
            builder.OpenComponent<MudText>(78);
            builder.AddComponentParameter(79, "Typo", Typo.body2);
            builder.AddComponentParameter(80, "Class", "pa-4");
            builder.AddAttribute(81, "ChildContent", (RenderFragment)(content => content.AddContent(82, L["NoStore"].Value)));
            builder.CloseComponent();
        }
        builder.CloseElement();

        // The style block is emitted again at the end of each render, after the list body.
        builder.AddMarkupContent(84, Styles);
    }
}
