/*
 * Shows one sales order's event timeline in a modal sheet: a collapsible ticket card, category
 * tabs with counts, user and machine menus, a text search, and the matching events.
 * OnParametersSetAsync fetches the timeline through the view model's sales order service once per
 * order id. From the full event list it derives the tab counts and the menu entries. Every tab,
 * menu or search change writes one criterion into the shared _Filter and calls Apply, which
 * rebuilds _Shown from _Items, so the criteria combine and never narrow a list that is already
 * filtered. RenderBody shows one of four states: loading, error, no events, or the full view.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using SelvoLio.ViewModels;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.PosHost;

public class PadTimelineModal : ComponentBase
{
   #region CONSTANT
   /// <summary>
   /// Cat&eacute;gories propos&eacute;es comme onglets, dans l'ordre d'affichage.
   /// </summary>
   private static readonly string[] S_Keys = ["", .. SalesOrderTimelineCategories.All];

   /// <summary>
   /// Feuille de style de la fen&ecirc;tre.
   /// </summary>
   private const string S_Style = """
      <style>
      .ptl-panel { background: var(--p-background, #f2f2f7); border-radius: var(--pad-radius, 12px); }

      .ptl-h {
          flex-shrink: 0;
          display: flex;
          align-items: center;
          height: 52px;
          padding: 0 0 0 16px;
          background: var(--p-primary, #1a1a2e);
          color: var(--p-on-primary, #ffffff);
          font-size: 16px;
          font-weight: 700;
      }

      .ptl-h span { flex: 1; }

      .ptl-h button { width: 52px; height: 52px; border: 0; background: none; color: inherit; font-size: 22px; }

      .ptl-b { flex: 1; min-height: 0; overflow-y: auto; padding: 8px 12px; }

      .ptl-note { margin: 12px 0; color: var(--p-muted, #8a8a8e); font-size: 14px; }

      .ptl-error { color: var(--p-danger, #c62828); }

      .ptl-card { margin-bottom: 8px; border-bottom: 1px solid var(--p-line, #e4e4e8); }

      .ptl-card summary { padding: 10px 0; font-size: 14px; font-weight: 700; }

      .ptl-title { margin: 8px 0 2px; padding-bottom: 2px; border-bottom: 1px solid var(--p-line, #e4e4e8); font-size: 12px; font-weight: 700; color: var(--p-muted, #8a8a8e); }

      .ptl-field { display: flex; justify-content: space-between; padding: 2px 0; font-size: 14px; }

      .ptl-field span { margin-right: 12px; color: var(--p-muted, #8a8a8e); }

      .ptl-field b { text-align: right; overflow-wrap: anywhere; }

      .ptl-field b.ptl-na { font-weight: 400; opacity: .5; }

      .ptl-tabs { display: flex; flex-wrap: wrap; margin-bottom: 4px; }

      .ptl-tab { border: 0; border-bottom: 2px solid transparent; background: none; color: inherit; font: inherit; font-size: 13px; font-weight: 600; padding: 10px 10px; }

      .ptl-tab span { font-weight: 400; opacity: .7; }

      .ptl-tab.on { border-bottom-color: var(--p-primary, #1a1a2e); }

      .ptl-filters { display: grid; grid-template-columns: repeat(auto-fit, minmax(150px, 1fr)); grid-gap: 8px; margin-bottom: 6px; }

      .ptl-filters select, .ptl-filters input { min-height: 40px; min-width: 0; padding: 0 8px; border: 1px solid var(--p-line, #e4e4e8); border-radius: 8px; background: transparent; color: inherit; font: inherit; font-size: 14px; }

      .ptl-row { display: grid; grid-template-columns: 1fr auto; grid-gap: 0 12px; padding: 6px 0; border-bottom: 1px solid var(--p-line, #e4e4e8); font-size: 14px; }

      .ptl-row time { color: var(--p-muted, #8a8a8e); font-size: 12px; white-space: nowrap; }

      .ptl-amount { text-align: right; font-weight: 600; white-space: nowrap; }

      .ptl-neg { color: var(--p-danger, #c62828); }

      .ptl-what { grid-column: 1 / span 2; overflow-wrap: anywhere; }

      .ptl-row small { grid-column: 1 / span 2; color: var(--p-muted, #8a8a8e); font-size: 12px; }

      .ptl-badge { display: inline-block; margin-right: 6px; padding: 0 5px; border: 1px solid currentColor; border-radius: 3px; font-size: 10px; font-style: normal; font-weight: 600; }

      .ptl-foot { margin: 8px 0; color: var(--p-muted, #8a8a8e); font-size: 12px; }
      </style>
      """;
   #endregion

   #region FIELD

   /// <summary>
   /// Filtre appliqu&eacute; aux &eacute;v&eacute;nements &agrave; l'affichage.
   /// </summary>
   private readonly SalesOrderTimelineFilter _Filter = new() { Category = "" };
   /// <summary>
   /// When set, this message replaces the whole body. It is cleared at the start of each load.
   /// </summary>
   private string? _Error;
   private SalesOrderTimelineCard? _Card;
   /// <summary>
   /// Id of the order whose timeline is held. It starts as Guid.Empty and decides in
   /// OnParametersSetAsync whether a new load is needed.
   /// </summary>
   private Guid _LoadedFor;
   /// <summary>
   /// Starts true, so the first render, before any load finishes, shows the loading note.
   /// </summary>
   private bool _Busy = true;
   /// <summary>
   /// _Items is the full list returned by the service; _Shown is the filtered subset drawn as rows
   /// and counted in the footer.
   /// </summary>
   private List<SalesOrderTimelineItem> _Items = [];
   private List<SalesOrderTimelineItem> _Shown = [];
   /// <summary>
   /// The category counts and the distinct users and machines are derived once per load from
   /// _Items. Tabs and menus therefore keep every choice whatever filter is active.
   /// </summary>
   private Dictionary<string, int> _Counts = [];
   private List<string> _Users = [];
   private List<string> _Machines = [];
   #endregion

   [Inject]
   private ILogger<PadTimelineModal> Logger
   {
      // Filled by dependency injection before the lifecycle methods run; it is used only to log
      // load failures.
      get => field;
      set;
   } = null!;

   #region PARAMETER

   /// <summary>
   /// Aper&ccedil;u du ticket courant (PosOrderViewModel).
   /// </summary>
   [Parameter, EditorRequired]
   public PosOrderViewModel Vm
   {
      // Used only as the route to the sales order service that returns the timeline.
      get;
      set;
   } = null!;

   /// <summary>
   /// Identifiant du ticket dont on affiche la chronologie.
   /// </summary>
   [Parameter, EditorRequired]
   public Guid SalesOrderId
   {
      get;
      set;
   }

   /// <summary>
   /// Ann&eacute;e de l&rsquo;archive du ticket, le cas &eacute;ch&eacute;ant.
   /// </summary>
   [Parameter]
   public int? ArchiveYear
   {
      // The archive year and month are sent to the service with the id. Changing only these does
      // not reload, because loading is keyed on SalesOrderId alone.
      get;
      set;
   }

   /// <summary>
   /// Mois de l&rsquo;archive du ticket, le cas &eacute;ch&eacute;ant.
   /// </summary>
   [Parameter]
   public int? ArchiveMonth
   {
      get;
      set;
   }

   /// <summary>
   /// Num&eacute;ro et libell&eacute; de statut du ticket, affich&eacute;s en
   /// titre de la fen&ecirc;tre.
   /// </summary>
   [Parameter]
   public string? Title
   {
      get;
      set;
   }

   /// <summary>
   /// Ferme la fen&ecirc;tre.
   /// </summary>
   [Parameter]
   public EventCallback OnClose
   {
      get;
      set;
   }
   #endregion

   #region OVERRIDE

   /// <summary>
   /// Charge les &eacute;v&eacute;nements du ticket demand&eacute;, les bucketise
   /// en onglets et en menus, puis applique le filtre courant.
   /// </summary>
   protected override async Task OnParametersSetAsync()
   {
      // Parameters are set again on every parent render. Returning here keeps the loaded list, the
      // active tab and the filters unchanged unless the order id has changed.
      if (_LoadedFor == SalesOrderId)
      {
         return;
      }

      // The id is recorded before the await, so a parameter pass arriving during the load returns
      // early instead of starting a second fetch for the same order.
      _LoadedFor = SalesOrderId;
      // State and every filter criterion are reset before the await. The render Blazor does when
      // the method first yields then shows the loading note, and a new order opens on the all tab
      // with no user, machine or text filter.
      _Busy = true;
      _Error = null;
      _Items = [];
      _Shown = [];
      _Card = null;
      _Filter.Category = string.Empty;
      _Filter.UserLogin = null;
      _Filter.PosMachineName = null;
      _Filter.Text = null;
      try
      {
         var lResult = await Vm.ViewModelService.SalesOrderService.GetSalesOrderTimelineAsync(SalesOrderId, ArchiveYear, ArchiveMonth);
         // Success needs both a successful result and a payload whose ErrorMessage is null. A
         // payload that carries its own message is handled as a failure.
         if (lResult.IsSuccess && lResult.Data is { ErrorMessage: null } lTimeline)
         {
            _Items = lTimeline.Items;
            _Card = lTimeline.Card;
            _Counts = SalesOrderTimelineFilter.CountByCategory(_Items);
            _Users = SalesOrderTimelineFilter.Users(_Items);
            _Machines = SalesOrderTimelineFilter.Machines(_Items);
            Apply();
            // This return still runs the finally block, so _Busy is cleared on success as well.
            return;
         }

         // The message is chosen in order: the payload's own message, then the result's message,
         // then a fixed French fallback.
         _Error = lResult.Data?.ErrorMessage ?? lResult.ErrorMessage ?? "Chronologie indisponible.";
      }
      catch (Exception ex)
      {
         // The exception text is shown in the body and is also logged.
         _Error = ex.Message;
         Logger.LogError(ex, "[PadTimelineModal] chronologie du ticket");
      }
      finally
      {
         _Busy = false;
      }
   }

   /// <summary>
   /// Dessine la fen&ecirc;tre de chronologie et sa feuille de style.
   /// </summary>
   protected override void BuildRenderTree(RenderTreeBuilder builder)
   {
      // The body is hosted in the shared PadModal as a sheet at z-index 9200; ptl-panel gives it
      // the background and corner radius defined in S_Style.
      builder.OpenComponent<PadModal>(0);
      builder.AddComponentParameter(1, "Form", PadModal.EForm.Sheet);
      builder.AddComponentParameter(2, "ZIndex", 9200);
      builder.AddComponentParameter(3, "PanelClass", "ptl-panel");
      // A click on the veil and a click on the header close button both invoke the same OnClose
      // callback. The modal does not hide itself; the parent must act on the callback.
      builder.AddComponentParameter(4, "OnVeilClick", EventCallback.Factory.Create(this, OnClose));
      // RenderBody is passed as the modal's child content, so it runs again whenever this
      // component renders and always draws the current fields.
      builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderBody);
      builder.CloseComponent();
      builder.AddMarkupContent(104, "\r\n\r\n");
      // The stylesheet is written as raw markup next to the modal on every render.
      builder.AddMarkupContent(105, S_Style);
   }
   #endregion

   #region METHOD

   /// <summary>
   /// Contenu de la fen&ecirc;tre : en-t&ecirc;te, fiche du ticket, onglets,
   /// filtres et liste des &eacute;v&eacute;nements.
   /// </summary>
   private void RenderBody(RenderTreeBuilder builder)
   {
      builder.OpenElement(6, "header");
      builder.AddAttribute(7, "class", "ptl-h");
      builder.OpenElement(8, "span");
      builder.AddContent(9, "CHRONOLOGIE ");
      builder.AddContent(10, Title);
      builder.CloseElement();
      builder.AddMarkupContent(11, "\r\n        ");
      builder.OpenElement(12, "button");
      builder.AddAttribute(13, "type", "button");
      builder.AddAttribute(14, "aria-label", "Fermer");
      builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
      builder.AddMarkupContent(16, "✕");
      builder.CloseElement();
      builder.CloseElement();
      builder.AddMarkupContent(17, "\r\n\r\n    ");

      builder.OpenElement(18, "div");
      builder.AddAttribute(19, "class", "ptl-b");
      // The checks run in order: loading comes before an error, and an error before an empty list.
      // Tabs, filters and rows appear only after a successful load with at least one event.
      if (_Busy)
      {
         builder.AddMarkupContent(20, "<p class=\"ptl-note\">Chargement…</p>");
      }
      else if (_Error is { } lError)
      {
         builder.OpenElement(21, "p");
         builder.AddAttribute(22, "class", "ptl-note ptl-error");
         builder.AddContent(23, lError);
         builder.CloseElement();
      }
      else if (_Items.Count == 0)
      {
         builder.AddMarkupContent(24, "<p class=\"ptl-note\">Aucun événement.</p>");
      }
      else
      {
         // The ticket card is a collapsed details element. Each section title is followed by its
         // label and value rows.
         if (_Card != null)
         {
            builder.OpenElement(25, "details");
            builder.AddAttribute(26, "class", "ptl-card");
            builder.AddMarkupContent(27, "<summary>FICHE DU TICKET</summary>");
            foreach (var lSection in _Card.Sections)
            {
               builder.OpenElement(28, "div");
               builder.AddAttribute(29, "class", "ptl-title");
               builder.AddContent(30, lSection.Title);
               builder.CloseElement();
               foreach (var lRow in lSection.Rows)
               {
                  builder.OpenElement(31, "div");
                  builder.AddAttribute(32, "class", "ptl-field");
                  builder.OpenElement(33, "span");
                  builder.AddContent(34, lRow.Label);
                  builder.CloseElement();
                  builder.AddMarkupContent(35, "\r\n                                ");
                  builder.OpenElement(36, "b");
                  // A missing value shows as N/A and is dimmed by ptl-na. For a present value the
                  // class is null, and Blazor leaves the attribute out.
                  builder.AddAttribute(37, "class", lRow.Value == null ? "ptl-na" : null);
                  builder.AddContent(38, lRow.Value ?? "N/A");
                  builder.CloseElement();
                  builder.CloseElement();
               }
            }
            builder.CloseElement();
         }

         builder.OpenElement(39, "div");
         builder.AddAttribute(40, "class", "ptl-tabs");
         foreach (var lKey in S_Keys)
         {
            var lTab = lKey;
            builder.OpenElement(41, "button");
            builder.AddAttribute(42, "type", "button");
            // The selected tab gets the on class, which underlines it in the primary colour. With
            // the default empty Category, the TOUT tab is the one marked.
            builder.AddAttribute(43, "class", "ptl-tab " + (_Filter.Category == lTab ? "on" : null));
            // Each button's lambda captures its own key, so a click passes that tab's category to
            // SetCategory.
            builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetCategory(lTab)));
            builder.AddContent(45, lTab.Length == 0 ? "TOUT" : SalesOrderTimelineCategories.Label(lTab));
            builder.AddContent(46, " ");
            builder.OpenElement(47, "span");
            // Counts come from the full list, so a tab shows its total even while user, machine or
            // text filters hide some of its events.
            builder.AddContent(48, _Counts[lTab]);
            builder.CloseElement();
            builder.CloseElement();
         }
         builder.CloseElement();

         builder.OpenElement(49, "div");
         builder.AddAttribute(50, "class", "ptl-filters");
         builder.OpenElement(51, "select");
         // The select's value follows the filter, and an unset user is given as an empty string.
         builder.AddAttribute(52, "value", _Filter.UserLogin ?? string.Empty);
         builder.AddAttribute(53, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetUser(e.Value?.ToString())));
         builder.OpenElement(54, "option");
         builder.AddAttribute(55, "value");
         builder.AddContent(56, "UTILISATEUR : TOUS");
         builder.CloseElement();
         foreach (var lUser in _Users)
         {
            builder.OpenElement(57, "option");
            builder.AddAttribute(58, "value", lUser);
            builder.AddContent(59, lUser);
            builder.CloseElement();
         }
         builder.CloseElement();
         builder.AddMarkupContent(60, "\r\n                ");
         builder.OpenElement(61, "select");
         builder.AddAttribute(62, "value", _Filter.PosMachineName ?? string.Empty);
         builder.AddAttribute(63, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetMachine(e.Value?.ToString())));
         builder.OpenElement(64, "option");
         builder.AddAttribute(65, "value");
         builder.AddContent(66, "MACHINE : TOUTES");
         builder.CloseElement();
         foreach (var lMachine in _Machines)
         {
            builder.OpenElement(67, "option");
            builder.AddAttribute(68, "value", lMachine);
            builder.AddContent(69, lMachine);
            builder.CloseElement();
         }
         builder.CloseElement();
         builder.AddMarkupContent(70, "\r\n                ");
         builder.OpenElement(71, "input");
         builder.AddAttribute(72, "type", "search");
         builder.AddAttribute(73, "placeholder", "RECHERCHER…");
         builder.AddAttribute(74, "value", _Filter.Text);
         // Uses oninput rather than onchange, so the list is filtered again on every keystroke,
         // each time over the full _Items.
         builder.AddAttribute(75, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetText(e.Value?.ToString())));
         builder.CloseElement();
         builder.CloseElement();

         // When the filters exclude every event, this note appears but the tabs and filters stay,
         // so the user can loosen them. The footer then reports 0 out of the total.
         if (_Shown.Count == 0)
         {
            builder.AddMarkupContent(76, "<p class=\"ptl-note\">Aucun événement ne correspond aux filtres.</p>");
         }

         foreach (var lItem in _Shown)
         {
            builder.OpenElement(77, "div");
            builder.AddAttribute(78, "class", "ptl-row");
            builder.OpenElement(79, "time");
            // Shows day, month and time without the year, for example 03/07 14:05:09.
            builder.AddContent(80, lItem.Date.ToString("dd/MM HH:mm:ss"));
            builder.CloseElement();
            builder.AddMarkupContent(81, "\r\n                    ");
            builder.OpenElement(82, "span");
            // A negative amount adds ptl-neg (red): -4.50 gives class ptl-amount ptl-neg. A null
            // amount compares false, so it gets neither the class nor any text.
            builder.AddAttribute(83, "class", "ptl-amount " + (lItem.Amount < 0m ? "ptl-neg" : null));
            builder.AddContent(84, lItem.Amount.HasValue ? SystemConfig.FormatAmount(lItem.Amount.Value) : null);
            builder.CloseElement();
            builder.AddMarkupContent(85, "\r\n                    ");
            builder.OpenElement(86, "div");
            builder.AddAttribute(87, "class", "ptl-what");
            // The badge appears only for a non-empty category, and its text comes from the
            // category's badge label.
            if (!string.IsNullOrEmpty(lItem.Category))
            {
               builder.OpenElement(88, "i");
               builder.AddAttribute(89, "class", "ptl-badge");
               builder.AddContent(90, SalesOrderTimelineCategories.Badge(lItem.Category));
               builder.CloseElement();
            }
            builder.OpenElement(91, "b");
            builder.AddContent(92, lItem.Type);
            builder.CloseElement();
            builder.AddContent(93, " ");
            builder.AddContent(94, lItem.Detail);
            builder.CloseElement();
            // The user line appears only for a non-blank login. The machine name follows a middle
            // dot only when it is also non-blank, so a machine with no user is not shown.
            if (!string.IsNullOrWhiteSpace(lItem.UserLogin))
            {
               builder.OpenElement(95, "small");
               builder.AddContent(96, lItem.UserLogin);
               builder.AddContent(97, string.IsNullOrWhiteSpace(lItem.PosMachineName) ? null : " · " + lItem.PosMachineName);
               builder.CloseElement();
            }
            builder.CloseElement();
         }

         builder.OpenElement(98, "p");
         builder.AddAttribute(99, "class", "ptl-foot");
         // The footer reads shown out of total: 3 and 12 when the filters hide nine of twelve
         // events.
         builder.AddContent(100, _Shown.Count);
         builder.AddMarkupContent(101, " événement(s) affiché(s) sur ");
         builder.AddContent(102, _Items.Count);
         builder.AddMarkupContent(103, " · du plus ancien au plus récent");
         builder.CloseElement();
      }
      builder.CloseElement();
   }

   /// <summary>
   /// Applique le filtre courant &agrave; la chronologie.
   /// </summary>
   private void Apply()
      => _Shown = _Filter.Apply(_Items);

   /// <summary>
   /// S&eacute;lectionne la p&agrave;le affich&eacute;e.
   /// </summary>
   private void SetCategory(string category)
   {
      // Each setter changes one criterion and then recomputes _Shown. The handlers are bound with
      // this component as receiver, so Blazor renders it again after each call.
      _Filter.Category = category;
      Apply();
   }

   /// <summary>
   /// S&eacute;lectionne l&rsquo;utilisateur filtr&eacute;. Null reprend tous les utilisateurs.
   /// </summary>
   private void SetUser(string? user)
   {
      _Filter.UserLogin = user;
      Apply();
   }

   /// <summary>
   /// S&eacute;lectionne la machine filtr&eacute;e. Null reprend toutes les machines.
   /// </summary>
   private void SetMachine(string? machine)
   {
      _Filter.PosMachineName = machine;
      Apply();
   }

   /// <summary>
   /// Filtre sur le texte saisi dans le champ de recherche.
   /// </summary>
   private void SetText(string? text)
   {
      _Filter.Text = text;
      Apply();
   }
   #endregion
}
