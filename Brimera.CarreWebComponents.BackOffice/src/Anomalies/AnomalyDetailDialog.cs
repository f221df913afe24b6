/*
 * Shows the detail of one sales-order anomaly in a MudBlazor dialog. The static ShowAsync opens
 * the dialog for a filter and completes when the dialog closes. On initialization the component
 * fetches the report once and keeps either the data, with its rows flattened by
 * AnomalyDetailRows.Create, or a localized error. BuildRenderTree draws a loader, a warning or a
 * table from that shared state, and BuildTableBody writes the rows with column headers where
 * operation or product runs begin. The mail button hands a deferred PDF request and a sanitized
 * file name to MailAttachmentDialog.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Anomalies.Resources;
using Brimera.CarreWebComponents.BackOffice.Mail;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Globalization;

namespace Brimera.CarreWebComponents.BackOffice.Anomalies
{
  [Authorize]
  public class AnomalyDetailDialog : ComponentBase
  {
    /// <summary>
    /// Raw SVG path markup, passed as the mail button's StartIcon instead of a named icon constant.
    /// </summary>
    private const string MailIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 4l-8 5-8-5V6l8 5 8-5v2z\"/>";

    /// <summary>
    /// Stays null until the detail loads successfully. While it is null the mail button is
    /// disabled, MailAsync returns at once, and the table branch of the dialog content is skipped.
    /// </summary>
    private ReportPrintResult? _Result;
    // Loading is true initially so the dialog shows a loader until the detail is loaded.
    private bool _Loading = true;
    /// <summary>
    /// Set only when the load fails. The render checks it after the loading flag and before the
    /// result.
    /// </summary>
    private string? _Error;
    /// <summary>
    /// Starts empty so BuildTableBody loops zero times until rows arrive.
    /// </summary>
    private IReadOnlyList<AnomalyDetailRows.Row> _Rows = Array.Empty<AnomalyDetailRows.Row>();

    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private SalesOrderIssuesApiService SalesOrderIssuesApi { get; set; } = null!;
    [Inject] private IStringLocalizer<AnomaliesText> L { get; set; } = null!;
    [Inject] private EstablishmentCurrency Currency { get; set; } = null!;

    /// <summary>
    /// Drives both the detail request and the PDF request, and supplies the begin and end dates
    /// used in the mail file name.
    /// </summary>
    [Parameter, EditorRequired] public SalesOrderIssueDetailFilter Filter { get; set; } = null!;

    /// <summary>
    /// The title is an empty string because the dialog renders its own TitleContent from the loaded
    /// report.
    /// </summary>
    public static async Task ShowAsync(IDialogService dialogService, SalesOrderIssueDetailFilter filter)
    {
      DialogParameters<AnomalyDetailDialog> parameters = new()
      {
        { x => x.Filter, filter },
      };
      DialogOptions options = new()
      {
        MaxWidth = MaxWidth.ExtraLarge,
        FullWidth = true,
        CloseButton = true
      };
      // The first await returns the dialog reference once it is shown. The second await waits on
      // its Result, so the returned task finishes only when the user closes the dialog.
      DialogResult? result = await (await dialogService.ShowAsync<AnomalyDetailDialog>(string.Empty, parameters, options)).Result;
    }

    /// <summary>
    /// A call counts as success only when it reports success and carries non-null data. Any other
    /// outcome turns the service's error message into localized text through L.ApiErrorText.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
      ApiResult<ReportPrintResult?> result = await SalesOrderIssuesApi.GetDetailAsync(Filter);
      if (result is not null && result.IsSuccess && result.Data is not null)
      {
        _Result = result.Data;
        _Rows = AnomalyDetailRows.Create(result.Data.ReportItems);
      }
      else
        _Error = L.ApiErrorText(result.ErrorMessage);
      // Cleared on both paths, so the render switches from the loader to either the alert or the
      // table.
      _Loading = false;
    }

    private Task MailAsync()
    {
      if (_Result is null)
        return Task.CompletedTask;
      string title = _Result.Title ?? string.Empty;
      // Each character other than a letter, digit, space, hyphen or underscore becomes an
      // underscore. The name is then cut to 80 characters and trimmed. For example, "Cancel: 5/3"
      // becomes "Cancel_ 5_3".
      string safeTitle = new string(title.Select(c => char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == '_' ? c : '_').Take(80).ToArray()).Trim();
      // Both dates use the yyyy-MM-dd format, giving a name of the form title-begin-end.pdf.
      string fileName = $"{safeTitle}-{Filter.BeginDate:yyyy-MM-dd}-{Filter.EndDate:yyyy-MM-dd}.pdf";
      // The PDF request is wrapped in a delegate, so no request is made here; MailAttachmentDialog
      // decides when to invoke it. The unsanitized title is passed along with the file name.
      return MailAttachmentDialog.ShowAsync(DialogService,
        () => SalesOrderIssuesApi.GetDetailPdfAsync(Filter),
        L["Mail"], title, string.Empty, fileName);
    }

    /// <summary>
    /// Sequence numbers are fixed per source position. Numbers 20 to 63 are taken by
    /// BuildTableBody, so the actions continue at 64 and every number in the component stays
    /// distinct.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      builder.OpenComponent<MudDialog>(0);
      builder.AddComponentParameter(1, "ContentClass", "pa-2");
      builder.AddAttribute(2, "TitleContent", (RenderFragment)(titleBuilder =>
      {
        titleBuilder.OpenComponent<MudText>(3);
        titleBuilder.AddComponentParameter(4, "Typo", Typo.h6);
        titleBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(textBuilder =>
        {
          // Renders nothing while loading or after a failure, because _Result is still null then.
          textBuilder.AddContent(6, _Result?.Title);
        }));
        titleBuilder.CloseComponent();
      }));
      builder.AddAttribute(7, "DialogContent", (RenderFragment)(contentBuilder =>
      {
        // Exactly one branch shows at a time: the loader until loading ends, then the warning if
        // an error was set, otherwise the table for the loaded result.
        if (_Loading)
        {
          contentBuilder.OpenComponent<MudProgressLinear>(8);
          contentBuilder.AddComponentParameter(9, "Color", Color.Primary);
          contentBuilder.AddComponentParameter(10, "Indeterminate", true);
          contentBuilder.CloseComponent();
        }
        else if (_Error is not null)
        {
          contentBuilder.OpenComponent<MudAlert>(11);
          contentBuilder.AddComponentParameter(12, "Severity", Severity.Warning);
          contentBuilder.AddComponentParameter(13, "Dense", true);
          contentBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(alertBuilder =>
          {
            alertBuilder.AddContent(15, _Error);
          }));
          contentBuilder.CloseComponent();
        }
        else if (_Result is not null)
        {
          contentBuilder.OpenComponent<MudSimpleTable>(16);
          contentBuilder.AddComponentParameter(17, "Dense", true);
          contentBuilder.AddComponentParameter(18, "Elevation", 0);
          // The method group becomes the table's child content, so its rows are built with the
          // table's own builder.
          contentBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(BuildTableBody));
          contentBuilder.CloseComponent();
        }
      }));
      builder.AddAttribute(64, "DialogActions", (RenderFragment)(actionsBuilder =>
      {
        actionsBuilder.OpenComponent<MudButton>(65);
        actionsBuilder.AddComponentParameter(66, "StartIcon", MailIcon);
        actionsBuilder.AddComponentParameter(67, "Disabled", _Result is null);
        // Creating the callback with this as receiver makes the component re-render after
        // MailAsync completes.
        actionsBuilder.AddComponentParameter(68, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, MailAsync));
        actionsBuilder.AddAttribute(69, "ChildContent", (RenderFragment)(buttonBuilder =>
        {
          buttonBuilder.AddContent(70, L["Mail"].Value);
        }));
        actionsBuilder.CloseComponent();
      }));
      builder.CloseComponent();
    }

    /// <summary>
    /// Text and Separator rows span all three columns. Operation rows show date, label and amount,
    /// and Product rows show name, quantity and amount.
    /// </summary>
    private void BuildTableBody(RenderTreeBuilder builder)
    {
      builder.OpenElement(20, "tbody");
      for (int index = 0; index < _Rows.Count; index++)
      {
        AnomalyDetailRows.Row row = _Rows[index];
        // A header is emitted at the start of each run of the same kind. For types Text,
        // Operation, Operation, Product, headers appear before index 1 and index 3. An Operation
        // run that returns after a Text row gets a header again.
        bool firstOfKind = index == 0 || _Rows[index - 1].Type != row.Type;
        if (firstOfKind && row.Type == AnomalyDetailRows.Kind.Operation)
        {
          builder.OpenElement(21, "tr");
          builder.OpenElement(22, "th");
          builder.AddContent(23, L["Date"].Value);
          builder.CloseElement();
          builder.OpenElement(24, "th");
          builder.AddContent(25, L["Label"].Value);
          builder.CloseElement();
          builder.OpenElement(26, "th");
          builder.AddAttribute(27, "class", "text-right");
          builder.AddContent(28, L["Amount"].Value);
          builder.CloseElement();
          builder.CloseElement();
        }
        else if (firstOfKind && row.Type == AnomalyDetailRows.Kind.Product)
        {
          builder.OpenElement(29, "tr");
          builder.OpenElement(30, "th");
          builder.AddContent(31, L["Name"].Value);
          builder.CloseElement();
          builder.OpenElement(32, "th");
          builder.AddAttribute(33, "class", "text-right");
          builder.AddContent(34, L["Quantity"].Value);
          builder.CloseElement();
          builder.OpenElement(35, "th");
          builder.AddAttribute(36, "class", "text-right");
          builder.AddContent(37, L["Amount"].Value);
          builder.CloseElement();
          builder.CloseElement();
        }

        switch (row.Type)
        {
          case AnomalyDetailRows.Kind.Text:
            builder.OpenElement(38, "tr");
            builder.OpenElement(39, "td");
            builder.AddAttribute(40, "colspan", "3");
            // Blazor leaves out an attribute whose value is null, so non-bold rows get no class
            // attribute at all.
            builder.AddAttribute(41, "class", row.Bold ? "font-weight-bold" : null);
            builder.AddContent(42, row.Text);
            builder.CloseElement();
            builder.CloseElement();
            break;
          case AnomalyDetailRows.Kind.Separator:
            builder.OpenElement(43, "tr");
            builder.OpenElement(44, "td");
            builder.AddAttribute(45, "colspan", "3");
            builder.OpenComponent<MudDivider>(46);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            break;
          case AnomalyDetailRows.Kind.Operation:
            builder.OpenElement(47, "tr");
            builder.OpenElement(48, "td");
            // "g" gives the culture's short date with short time; a missing date renders an empty
            // cell.
            builder.AddContent(49, row.Date?.ToString("g", CultureInfo.CurrentCulture));
            builder.CloseElement();
            builder.OpenElement(50, "td");
            builder.AddContent(51, row.Text);
            builder.CloseElement();
            builder.OpenElement(52, "td");
            builder.AddAttribute(53, "class", "text-right");
            // A missing amount is formatted as zero rather than left blank.
            builder.AddContent(54, Currency.Format(row.Amount.GetValueOrDefault()));
            builder.CloseElement();
            builder.CloseElement();
            break;
          case AnomalyDetailRows.Kind.Product:
            builder.OpenElement(55, "tr");
            builder.OpenElement(56, "td");
            builder.AddContent(57, row.Text);
            builder.CloseElement();
            builder.OpenElement(58, "td");
            builder.AddAttribute(59, "class", "text-right");
            // "0.###" keeps at most three decimals and drops trailing zeros, so 2.5000 shows as
            // "2.5" and 3 as "3". A missing quantity leaves the cell empty.
            builder.AddContent(60, row.Quantity?.ToString("0.###", CultureInfo.CurrentCulture));
            builder.CloseElement();
            builder.OpenElement(61, "td");
            builder.AddAttribute(62, "class", "text-right");
            builder.AddContent(63, Currency.Format(row.Amount.GetValueOrDefault()));
            builder.CloseElement();
            builder.CloseElement();
            break;
        }
      }
      builder.CloseElement();
    }
  }
}
