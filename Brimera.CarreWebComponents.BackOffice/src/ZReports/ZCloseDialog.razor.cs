using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using MudBlazor;
using Brimera.Blazor.Core.Controls;
using System.Globalization;

namespace Brimera.CarreWebComponents.BackOffice.ZReports;

#region Dialogue de clôture de Z

/// <summary>Demande le code de sécurité, le statut de la Z et un commentaire ; vérifie les contrôles de la Z puis clôture ; affiche le résultat de la clôture.</summary>
[Authorize]
public partial class ZCloseDialog : ComponentBase
{
	[Inject] private IDialogService DialogService { get; set; } = null!;
	[Inject] private ZReportApiService ZReportApi { get; set; } = null!;
	[Inject] private IStringLocalizer<ZReportsText> L { get; set; } = null!;
	[Inject] private EstablishmentCurrency Currency { get; set; } = null!;
	[CascadingParameter] private IMudDialogInstance MudDialog { get; set; } = null!;

	/// <summary>Code du tiroir-caisse concerné.</summary>
	[Parameter, EditorRequired] public string CashDrawerCode { get; set; } = string.Empty;
	/// <summary>Numéro du rapport Z à clôturer.</summary>
	[Parameter, EditorRequired] public string ReportNumber { get; set; } = string.Empty;
	/// <summary>Commentaire à pré-remplir (optionnel).</summary>
	[Parameter] public string? Comment { get; set; }

	/// <summary>Affiche la dialogue de clôture ; retourne true si la Z a été clôturée.</summary>
	public static async Task<bool> ShowAsync(IDialogService dialogService,
		string title,
		string cashDrawerCode,
		string reportNumber,
		string? comment = null)
	{
		DialogParameters<ZCloseDialog> parameters = new DialogParameters<ZCloseDialog>();
		parameters.Add(x => x.CashDrawerCode, cashDrawerCode);
		parameters.Add(x => x.ReportNumber, reportNumber);
		parameters.Add(x => x.Comment, comment);
		DialogResult? result = await (await dialogService.ShowAsync<ZCloseDialog>(title, parameters, new DialogOptions
		{
			MaxWidth = MaxWidth.Small,
			FullWidth = true,
			BackdropClick = false,
			CloseOnEscapeKey = false
		})).Result;
		// Only an explicit Ok(true) counts as closed; cancel, a null result or any other data
		// returns false.
		return result is not null && !result.Canceled && result.Data is bool closed && closed;
	}

	private bool _Loading = true;
	private ZValidationState? _State;
	private readonly HashSet<int> _Ticked = new();
	private CashDrawerReport? _Closed;
	private int _Status;
	private string _Code = string.Empty;
	private string? _Comment;
	private bool _Busy;
	private string? _Error;
	/// <summary>Refus renvoyé par la clôture de la Z.</summary>
	private string? _Refusal;
	/// <summary>Message du tiroir en écart visible au moment du clic (HTTP 428) ; le bouton de confirmation le remplace.</summary>
	private string? _GapText;
	/// <summary>
	/// Positions index state.Confirmations; CanClose compares the count of ticked positions with
	/// the count of confirmations, so every box must be ticked.
	/// </summary>
	private void Tick(int position, bool on)
	{
		if (on)
			_Ticked.Add(position);
		else
			_Ticked.Remove(position);
	}
	/// <summary>Montant du retrait demandé à la clôture (négatif dans le journal) ; saisi au clavier virtuel.</summary>
	private decimal _Withdrawal;
	private bool _AskWithdrawal;
	private bool _AskCode;

	/// <summary>Clôture possible : pas de refus, toutes les confirmations cochées et retrait accepté.</summary>
	private bool CanClose => !_Busy
		&& _State is { } state
		&& state.Refusal is null
		&& _Ticked.Count == state.Confirmations.Count
		&& (state.Fund is null || state.Fund.IsWithdrawalAutomatic || state.Fund.GetWithdrawalRefusal(_Withdrawal) is null);

	/// <summary>Valeur du retrait soumise par le clavier virtuel.</summary>
	private void SubmitWithdrawal(string text)
	{
		_AskWithdrawal = false;
		if (string.IsNullOrWhiteSpace(text))
		{
			_Withdrawal = decimal.Zero;
			return;
		}
		// The keypad may return a comma as decimal separator; it is mapped to a dot and parsed
		// with the invariant culture so "12,50" and "12.50" both give 12.50. Text that still fails
		// to parse leaves the previous withdrawal unchanged.
		if (decimal.TryParse(text.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value))
		{
			// Toujours négatif dans le journal.
			_Withdrawal = value > decimal.Zero ? -value : value;
		}
	}

	/// <summary>Saisie du code au clavier virtuel numérique ; valorise _Code.</summary>
	private void SubmitCode(string text)
	{
		_AskCode = false;
		_Code = text ?? string.Empty;
	}

	private Task ViewZAsync()
		=> ZReportDialog.ShowAsync(DialogService, new ZReportRequest { ZReportType = EZReportType.Z, CashDrawerCode = _Closed!.CashDrawerCode, ReportNumber = _Closed.ReportNumber }, L[nameof(ZReportsText.ZReport), _Closed.ReportNumber, _Closed.ClosedDate!.GetValueOrDefault(DateTime.Now).ToString("ddd dd/MM/yyyy")].Value, _Closed);

	protected override async Task OnInitializedAsync()
	{
		// The optional comment is copied once so later edits in the text field do not touch the
		// parameter.
		_Comment = Comment;
		ApiResult<ZValidationState> result = await ZReportApi.GetValidationStateAsync(CashDrawerCode);
		// On failure result.Data is not used; _Loading is cleared in both branches so the spinner
		// always gives way to the state or the error.
		if (result is not null && result.IsSuccess && result.Data is not null)
			_State = result.Data;
		else
			_Error = ApiMessages.ForDisplay(result.ErrorMessage) ?? L[nameof(ZReportsText.LoadFailed)];
		_Loading = false;
	}

	private async Task CloseAsync(bool gapConfirmed)
	{
		if (_Busy || _State is null)
			return;
		// _Busy is raised before the request so a second click, or the gap button, cannot send a
		// duplicate closing while one is in flight; it is cleared before the result is inspected
		// in every branch.
		_Busy = true;
		// The previous refusal is cleared so a stale message never sits beside a new result;
		// _GapText is kept, so a refused gap confirmation shows both.
		_Refusal = null;
		ApiResult<CashDrawerReport> result = await ZReportApi.CloseCashDrawerReportAsync(new CloseCashDrawerReportRequest
		{
			ReportNumber = ReportNumber,
			CashDrawerCode = CashDrawerCode,
			FullValidation = true,
			CashCounted = true,
			ClosingGapConfirmed = gapConfirmed,
			ClosingWithdrawal = _State.Fund is null ? decimal.Zero : _Withdrawal,
			SecurityCode = _Code,
			Status = _Status,
			Comment = _Comment
		});
		_Busy = false;
		if (result.IsSuccess)
		{
			// A success with no data still yields a report from the known codes, so the success
			// view and ViewZAsync always have a non-null _Closed.
			_Closed = result.Data ?? new CashDrawerReport { ReportNumber = ReportNumber, CashDrawerCode = CashDrawerCode };
		}
		else if (ApiResponseStatusCodes.GetReason(result.ErrorMessage, "428") is { } gap)
		{
			// Écart visible : confirmation obligatoire via le bouton, pas un refus en rouge.
			_GapText = gap;
		}
		else
		{
			// A 409 reason is shown as the refusal; any other failure falls back to the display
			// form of the raw error message.
			_Refusal = ApiResponseStatusCodes.GetReason(result.ErrorMessage, "409") ?? ApiMessages.ForDisplay(result.ErrorMessage);
		}
	}
}

#endregion
