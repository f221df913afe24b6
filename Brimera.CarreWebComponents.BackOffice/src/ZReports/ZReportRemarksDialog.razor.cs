/*
 * Edits the closed status and comment of a cash drawer report in a MudBlazor dialog. ShowAsync
 * opens the dialog with the report. OnInitialized copies the report's status and comment into
 * private fields, and the select and text field write user edits back into those fields. SaveAsync
 * sends the fields, together with the report keys, the user login and the server machine name, to
 * the API. On success it shows a snackbar and closes the dialog with true; on failure the dialog
 * stays open and shows the error above the inputs.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using MudBlazor;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

/// <summary>
/// Dialogue de saisie des remarques sur une clôture + statut de clôture.
/// </summary>
[Authorize]
public class ZReportRemarksDialog : ComponentBase
{
  /// <summary>
  /// Cascaded by MudBlazor when the dialog is opened through IDialogService; SaveAsync and the
  /// cancel button dereference it with !, so the component is meant to be shown that way, not
  /// rendered inline.
  /// </summary>
  [CascadingParameter]
  private IMudDialogInstance? MudDialog { set; get; }

  /// <summary>La clôture concernée.</summary>
  [Parameter, EditorRequired]
  public CashDrawerReport Report { set; get; } = null!;

  /// <summary>
  /// Returns true only after a successful save; Escape or Cancel yields false. The title argument
  /// is empty because the TitleContent fragment renders the title.
  /// </summary>
  public static async Task<bool> ShowAsync(IDialogService dialogService, CashDrawerReport report)
  {
    DialogParameters<ZReportRemarksDialog> parameters = new();
    parameters.Add(d => d.Report, report);
    IDialogReference dialogRef = await dialogService.ShowAsync<ZReportRemarksDialog>(
      string.Empty, parameters,
      new DialogOptions { MaxWidth = MaxWidth.Small, FullWidth = true, CloseOnEscapeKey = true });
    DialogResult result = await dialogRef.Result;
    // Data is true only when SaveAsync closed the dialog with DialogResult.Ok(true), so other
    // close paths count as not saved.
    return result is not null && !result.Canceled && result.Data is true;
  }

  /// <summary>
  /// Editing local copies leaves Report untouched until the API confirms; a report with no
  /// ClosedStatus starts on status 0.
  /// </summary>
  protected override void OnInitialized()
  {
    int status = Report.ClosedStatus?.Value ?? 0;
    string? comment = Report.Comment;
    _Status = status;
    _Comment = comment;
  }

  private async Task SaveAsync()
  {
    // _Saving is passed to the action buttons as Busy, and clearing _Error hides the alert left by
    // a previous failed attempt.
    _Saving = true;
    _Error = null;
    ApiResult<CashDrawerReport> result = await ZReportApi.UpdateCashDrawerReportAsync(new UpdateCashDrawerReportRequest
    {
      ReportNumber = Report.ReportNumber,
      CashDrawerCode = Report.CashDrawerCode,
      ClosedStatus = _Status,
      Comment = _Comment,
      UserLogin = await Role.GetUserLoginAsync(),
      PosMachineName = PosContext.ServerMachineName,
    });
    // Reset before branching so the buttons leave the busy state on both success and failure.
    _Saving = false;
    if (result.IsSuccess)
    {
      Snackbar.Add(L["RemarksSaved"], MudBlazor.Severity.Success);
      MudDialog!.Close(DialogResult.Ok(true));
    }
    else
    {
      // Uses the reason GetReason returns for the error message and "409"; when it returns null,
      // the raw error message is shown instead.
      _Error = ApiResponseStatusCodes.GetReason(result.ErrorMessage, "409") ?? result.ErrorMessage;
    }
  }

  /// <summary>
  /// The sequence numbers are hand-written and must stay fixed for each position in the tree,
  /// because the renderer diffs by them.
  /// </summary>
  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    builder.OpenComponent<MudBlazor.MudDialog>(0);
    builder.AddComponentParameter(1, "ContentClass", "pa-2");
    builder.AddAttribute(2, "TitleContent", (RenderFragment)(title =>
    {
      title.OpenComponent<MudText>(3);
      title.AddComponentParameter(4, "Typo", Typo.h6);
      title.AddAttribute(5, "ChildContent", (RenderFragment)(text =>
        text.AddContent(6, L["RemarksTitle", Report.ReportNumber].Value)));
      title.CloseComponent();
    }));
    builder.AddAttribute(7, "DialogContent", (RenderFragment)(content =>
    {
      // The alert is rendered only after a failed save.
      if (_Error != null)
      {
        content.OpenComponent<MudAlert>(8);
        content.AddComponentParameter(9, "Severity", MudBlazor.Severity.Error);
        content.AddComponentParameter(10, "Dense", true);
        content.AddComponentParameter(11, "Class", "mb-2");
        content.AddAttribute(12, "ChildContent", (RenderFragment)(alert => alert.AddContent(13, _Error)));
        content.CloseComponent();
      }
      content.OpenComponent<MudSelect<int>>(14);
      content.AddComponentParameter(15, "Label", L["Status"].Value);
      content.AddComponentParameter(16, "Variant", Variant.Outlined);
      content.AddComponentParameter(17, "Margin", Margin.Dense);
      content.AddComponentParameter(18, "Class", "mb-2");
      // Value and ValueChanged together form a manual two-way binding to _Status.
      content.AddComponentParameter(19, "Value", _Status);
      content.AddComponentParameter(20, "ValueChanged", EventCallback.Factory.Create<int>(this, value => _Status = value));
      content.AddAttribute(21, "ChildContent", (RenderFragment)(items =>
      {
        // Each ReportStatus becomes an item; a status with an empty name is labelled with the
        // StatusNone text.
        foreach (ReportStatus status in ReportStatus.ReportStatuses)
        {
          items.OpenComponent<MudSelectItem<int>>(22);
          items.AddComponentParameter(23, "Value", status.Value);
          items.AddAttribute(24, "ChildContent", (RenderFragment)(item =>
            item.AddContent(25, string.IsNullOrEmpty(status.Name) ? L["StatusNone"].Value : status.Name)));
          items.CloseComponent();
        }
      }));
      content.CloseComponent();
      content.OpenComponent<MudTextField<string>>(27);
      content.AddComponentParameter(28, "Label", L["Comment"].Value);
      content.AddComponentParameter(29, "Lines", 3);
      // Immediate makes _Comment update on every keystroke rather than only when the field loses
      // focus.
      content.AddComponentParameter(30, "Immediate", true);
      content.AddComponentParameter(31, "Variant", Variant.Outlined);
      content.AddComponentParameter(32, "Margin", Margin.Dense);
      content.AddComponentParameter(33, "Value", _Comment);
      content.AddComponentParameter(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _Comment = value));
      content.CloseComponent();
    }));
    builder.AddAttribute(35, "DialogActions", (RenderFragment)(actions =>
    {
      actions.OpenComponent<EditDialogActions>(36);
      // Saving is always enabled, even when nothing has changed.
      actions.AddComponentParameter(37, "CanSave", true);
      actions.AddComponentParameter(38, "Busy", _Saving);
      actions.AddComponentParameter(39, "OnSave", EventCallback.Factory.Create(this, new Func<Task>(SaveAsync)));
      // Cancel closes the dialog with a canceled result, so ShowAsync returns false.
      actions.AddComponentParameter(40, "OnCancel", EventCallback.Factory.Create(this, () => MudDialog!.Cancel()));
      actions.AddComponentParameter(41, "SaveLabel", L["Save"].Value);
      actions.AddComponentParameter(42, "CancelLabel", L["Cancel"].Value);
      actions.CloseComponent();
    }));
    builder.CloseComponent();
  }

  [Inject] private ISnackbar Snackbar { set; get; } = null!;
  [Inject] private IPosContext PosContext { set; get; } = null!;
  [Inject] private IBackOfficeRole Role { set; get; } = null!;
  [Inject] private ZReportApiService ZReportApi { set; get; } = null!;
  [Inject] private IStringLocalizer<ZReportsText> L { set; get; } = null!;
  [Inject] private EstablishmentCurrency Currency { set; get; } = null!;

  private int _Status;
  private string? _Comment;
  private string? _Error;
  private bool _Saving;
}
