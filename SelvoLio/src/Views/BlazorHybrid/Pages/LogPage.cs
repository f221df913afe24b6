/*
 * Shows the server's event log in a paged MudTable for the last 1, 7 or 30 days, built in code
 * rather than markup. The table calls LoadAsync whenever it needs a page, and LoadAsync asks
 * ApiSystemSource for that slice using the current _Days window. Changing the period in the
 * toolbar select stores the new day count and reloads the table through the reference captured
 * during rendering. Load failures are kept in _Error and shown in place of the empty-table text,
 * and any timing text from the source appears in an alert under the table.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.Agent;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.Objects;
using SelvoLio.Views.BlazorHybrid.Layout;
using SelvoLio.Views.BlazorShared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace SelvoLio.Views.BlazorHybrid.Pages;

/// <summary>
/// Journal des événements tiré de l'<c>EventLog</c> du serveur, paginé côté
/// serveur, sur une période de 1, 7 ou 30 jours.
/// </summary>
[Route("/journal")]
[Layout(typeof(AdminOnlyLayout))]
public class LogPage : ComponentBase
{
    /// <summary>
    /// Starting rows per page; it matches the first choice the pager offers in S_PageSizes.
    /// </summary>
    private const int PageSize = 50;
    private static readonly int[] S_PageSizes = { 50, 100 };
    /// <summary>
    /// Day counts offered by the period select; each becomes one option labelled "N jours".
    /// </summary>
    private static readonly int[] S_Windows = { 1, 7, 30 };

    [Inject]
    private ApiSystemSource Source { get; set; }

    /// <summary>
    /// May be absent, so OnInitialized reaches it only through a null-conditional call.
    /// </summary>
    [CascadingParameter]
    private AdminLayout Layout { get; set; }

    /// <summary>
    /// Current period in days, passed to DefaultFilters on every load; it starts at 7, one of the
    /// S_Windows choices.
    /// </summary>
    private int _Days = 7;
    /// <summary>
    /// Set by the reference capture in BuildRenderTree, so it stays null until the table has first
    /// rendered.
    /// </summary>
    private MudTable<EventLog> _Table;
    /// <summary>
    /// Text shown by NoRecordsContent instead of the default message; null means no error.
    /// </summary>
    private string _Error;

    protected override void OnInitialized()
    {
        Layout?.SetTitle("Journal", "/");
    }

    /// <summary>
    /// Server-data callback for the table: turns the zero-based page index into an offset, for
    /// example page 2 at 50 rows skips 100 entries.
    /// </summary>
    private async Task<TableData<EventLog>> LoadAsync(TableState state, CancellationToken token)
    {
        try
        {
            LogResult result = await Source.GetLogsAsync(
                state.PageSize,
                state.Page * state.PageSize,
                ApiSystemSource.DefaultFilters(_Days));

            // An error is only kept when nothing came back; any result with rows clears the
            // previous one.
            _Error = result.TotalCount == 0 ? Source.LastError : null;

            // A null Logs list becomes an empty array so the table always gets a collection.
            return new TableData<EventLog> { Items = result.Logs ?? Array.Empty<EventLog>(), TotalItems = result.TotalCount };
        }
        catch (Exception e)
        {
            // Any failure becomes an empty page, and the exception type and message show up as the
            // no-records text.
            _Error = e.GetType().Name + " : " + e.Message;
            return new TableData<EventLog> { Items = Array.Empty<EventLog>(), TotalItems = 0 };
        }
    }

    /// <summary>
    /// Wired to the select's ValueChanged; it only sets the field before the table exists, and
    /// later loads read it.
    /// </summary>
    private async Task ChangeWindowAsync(int days)
    {
        _Days = days;

        // Before the first render there is no table to reload, and its first load will already use
        // the new value.
        if (_Table != null)
            await _Table.ReloadServerData();
    }

    /// <summary>
    /// Le sous-texte : catégorie, type, utilisateur, nom de caisse (ceux qui sont connus).
    /// </summary>
    private static string Detail(EventLog entry)
    {
        // Fields that are null or empty are dropped, so Category "Caisse" with only UserLogin
        // "admin" also set gives "Caisse · admin".
        string[] parts = { entry.Category, entry.TypeName, entry.UserLogin, entry.PosMachineName };
        return string.Join(" · ", parts.Where(part => !string.IsNullOrEmpty(part)));
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<EventLog>>(0);
        // The table pulls its rows through LoadAsync, so paging and the row count come from the
        // server, not from a local list.
        builder.AddComponentParameter(1, "ServerData", new Func<TableState, CancellationToken, Task<TableData<EventLog>>>(LoadAsync));
        builder.AddComponentParameter(2, "Dense", true);
        builder.AddComponentParameter(3, "Hover", true);
        builder.AddComponentParameter(4, "Striped", true);
        builder.AddComponentParameter(5, "RowsPerPage", PageSize);
        builder.AddComponentParameter(6, "Elevation", 0);
        builder.AddComponentParameter(7, "Class", "pa-0");

        builder.AddAttribute(8, "ToolBarContent", (RenderFragment)(toolbar =>
        {
            toolbar.OpenComponent<MudSelect<int>>(9);
            // The select shows _Days, and the change goes back through ChangeWindowAsync rather
            // than two-way binding.
            toolbar.AddComponentParameter(10, "Value", _Days);
            toolbar.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<int>(this, ChangeWindowAsync));
            toolbar.AddComponentParameter(12, "Label", "Période");
            toolbar.AddComponentParameter(13, "Variant", Variant.Outlined);
            toolbar.AddComponentParameter(14, "Margin", Margin.Dense);
            toolbar.AddComponentParameter(15, "Class", "mt-0");
            toolbar.AddComponentParameter(16, "Style", "max-width:200px");
            toolbar.AddAttribute(17, "ChildContent", (RenderFragment)(options =>
            {
                foreach (int days in S_Windows)
                {
                    options.OpenComponent<MudSelectItem<int>>(18);
                    options.AddComponentParameter(19, "Value", days);
                    options.AddAttribute(20, "ChildContent", (RenderFragment)(label =>
                    {
                        label.AddContent(21, days);
                        label.AddContent(22, " jours");
                    }));
                    options.CloseComponent();
                }
            }));
            toolbar.CloseComponent();
        }));

        builder.AddAttribute(23, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(24);
            header.AddAttribute(25, "ChildContent", (RenderFragment)(cell => cell.AddMarkupContent(26, "Événement")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(28);
            header.AddComponentParameter(29, "Style", "text-align:right");
            header.AddAttribute(30, "ChildContent", (RenderFragment)(cell => cell.AddContent(31, "Date")));
            header.CloseComponent();
        }));

        // Each row's template captures its own EventLog entry for the message, detail, date and
        // amount cells.
        builder.AddAttribute(32, "RowTemplate", (RenderFragment<EventLog>)(entry => row =>
        {
            row.OpenComponent<MudTd>(33);
            row.AddAttribute(34, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(35);
                cell.AddComponentParameter(36, "Typo", Typo.body2);
                cell.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, entry.Message)));
                cell.CloseComponent();

                cell.OpenComponent<MudText>(40);
                cell.AddComponentParameter(41, "Typo", Typo.caption);
                cell.AddComponentParameter(42, "Class", "mud-text-secondary");
                cell.AddAttribute(43, "ChildContent", (RenderFragment)(text => text.AddContent(44, Detail(entry))));
                cell.CloseComponent();
            }));
            row.CloseComponent();

            row.OpenComponent<MudTd>(46);
            row.AddComponentParameter(47, "Style", "text-align:right;white-space:nowrap");
            row.AddAttribute(48, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudText>(49);
                cell.AddComponentParameter(50, "Typo", Typo.body2);
                // Day, month and time only, with no year.
                cell.AddAttribute(51, "ChildContent", (RenderFragment)(text => text.AddContent(52, entry.Date.ToString("dd/MM HH:mm"))));
                cell.CloseComponent();

                // The amount caption is left out for zero values, so rows without an amount show
                // just the date.
                if (entry.Value != 0m)
                {
                    cell.OpenComponent<MudText>(53);
                    cell.AddComponentParameter(54, "Typo", Typo.caption);
                    cell.AddComponentParameter(55, "Class", "mud-text-secondary");
                    cell.AddAttribute(56, "ChildContent", (RenderFragment)(text => text.AddContent(57, SystemConfig.FormatAmount(entry.Value))));
                    cell.CloseComponent();
                }
            }));
            row.CloseComponent();
        }));

        builder.AddAttribute(58, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<MudTablePager>(59);
            pager.AddComponentParameter(60, "PageSizeOptions", S_PageSizes);
            pager.AddComponentParameter(61, "InfoFormat", "{first_item}-{last_item} / {all_items}");
            pager.AddComponentParameter(62, "RowsPerPageString", "Par page");
            pager.CloseComponent();
        }));

        builder.AddAttribute(63, "NoRecordsContent", (RenderFragment)(empty =>
        {
            empty.OpenComponent<MudText>(64);
            empty.AddComponentParameter(65, "Class", "pa-4");
            // Shows the last load error when there is one, otherwise the plain "no events"
            // message.
            empty.AddAttribute(66, "ChildContent", (RenderFragment)(text => text.AddContent(67, _Error ?? "Aucun événement sur cette période.")));
            empty.CloseComponent();
        }));

        // Keeps the table instance so ChangeWindowAsync can ask it to fetch its data again.
        builder.AddComponentReferenceCapture(68, value => _Table = (MudTable<EventLog>)value);
        builder.CloseComponent();

        // Read at each render; the alert is added after the table only while the source exposes a
        // non-null value.
        string timings = Source.Timings;
        if (timings != null)
        {
            builder.OpenComponent<MudAlert>(69);
            builder.AddComponentParameter(70, "Severity", Severity.Info);
            builder.AddComponentParameter(71, "Dense", true);
            builder.AddComponentParameter(72, "Class", "ma-2");
            builder.AddAttribute(73, "ChildContent", (RenderFragment)(alert => alert.AddContent(74, timings)));
            builder.CloseComponent();
        }
    }
}
