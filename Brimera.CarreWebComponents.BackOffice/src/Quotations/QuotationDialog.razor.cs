/*
 * Shows one quotation in a MudBlazor dialog. On init it fetches the bill lines, the customer terms
 * and the delivery history in parallel, then offers actions in inline panels chosen through
 * _Panel. Every state-changing action goes through RunAsync, which blocks reentry with _Busy,
 * clears the previous messages and shows either _ActionError or the notice the action returns.
 * Accepting and duplicating fire OnChanged and then close the dialog with a result label, which
 * ShowAsync hands back to its caller. Delivery actions keep the dialog open and reload the history
 * table.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core.Controls;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Quotations.Resources;
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Net.Mail;

namespace Brimera.CarreWebComponents.BackOffice.Quotations;

/// <summary>Quotation detail - quotation content, customer terms, delivery actions & history.</summary>
[Authorize]
public partial class QuotationDialog : ComponentBase
{
	/// <summary>Quotation overview.</summary>
	[Parameter, EditorRequired]
	public QuotationListItem Item { get; set; } = new QuotationListItem();

	/// <summary>Editing terms and duplicating are only offered while the invoice system is unlocked.</summary>
	[Parameter, EditorRequired]
	public QuotationSettings Settings { get; set; } = new QuotationSettings();

	[CascadingParameter] private IMudDialogInstance? MudDialog { get; set; }
	[Inject] private NavigationManager NavigationManager { get; set; } = null!;
	[Inject] private IDialogService DialogService { get; set; } = null!;
	[Inject] private IFileDelivery FileDelivery { get; set; } = null!;

	/// <summary>Host hook that opens the order of an accepted quotation.</summary>
	[Inject] private IQuotationHost Host { get; set; } = null!;

	[Inject] private CustomerApiService CustomerApi { get; set; } = null!;
	[Inject] private CustomerAccountApiService CustomerAccountApi { get; set; } = null!;
	[Inject] private QuotationApiService QuotationApi { get; set; } = null!;
	[Inject] private IStringLocalizer<QuotationsText> L { get; set; } = null!;
	[Inject] private EstablishmentCurrency Currency { get; set; } = null!;

	/// <summary>Optional change hook fired after a state operation, before the dialog closes with the result label.</summary>
	[Parameter] public Func<Task>? OnChanged { get; set; }

	/// <summary>
	/// Stays null when the bill lines fail to load, and _Error then holds the message instead.
	/// </summary>
	private BillContent? _Content;
	private QuotationDelivery[] _Deliveries = [];
	private string? _TermsError;
	private bool _Loading = true;
	private QuotationTerms? _Terms;

	/// <summary>
	/// True while the initial fetch or any RunAsync action is in flight, so the markup can use it
	/// to block concurrent actions.
	/// </summary>
	private bool Locked => _Loading || _Busy;

	private bool ValidEmail =>
		MailAddress.TryCreate(_Email.Trim(), out MailAddress? address)
		&& string.Equals(address.Address, _Email.Trim(), StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Only one inline action panel is open at a time, and None shows none.
	/// </summary>
	private QuotationPanel _Panel = QuotationPanel.None;
	private bool _Busy;
	private string? _Error;
	private string? _ActionError;
	private string? _Notice;
	/// <summary>
	/// Label passed back through the dialog result; it is set only by a successful accept or
	/// duplicate.
	/// </summary>
	private string? _Result;

	private DateTime? _PlanificationDate = DateTime.Today;
	private string? _Information;
	private string? _CustomerComment;
	private bool _AcceptExpired;
	private string _Email = string.Empty;
	private string? _Payment;
	private string? _Delivery;
	private DepositMode _DepositMode = DepositMode.None;
	/// <summary>
	/// Holds the deposit as the user types it: a percentage from 0 to 100 in Percent mode, or a
	/// currency amount in Amount mode.
	/// </summary>
	private decimal? _DepositValue;

	private enum QuotationPanel
	{
		None,
		Accept,
		Mail,
		Terms,
		Duplicate
	}

	private enum DepositMode
	{
		None,
		Percent,
		Amount
	}

	/// <summary>Opens the dialog and returns the result label, if any.</summary>
	public static async Task<string?> ShowAsync(IDialogService dialogService, QuotationListItem item,
		QuotationSettings settings, Func<Task>? onChanged = null)
	{
		DialogParameters<QuotationDialog> parameters = new()
		{
			{ x => x.Item, item },
			{ x => x.Settings, settings },
			{ x => x.OnChanged, onChanged }
		};

		DialogResult? result = await (await dialogService.ShowAsync<QuotationDialog>(string.Empty, parameters, new DialogOptions
		{
			MaxWidth = MaxWidth.ExtraExtraLarge,
			FullWidth = true,
			CloseButton = true,
			CloseOnEscapeKey = true
		})).Result;
		// A cancelled dialog yields null, and so does a close whose data is not a string, such as
		// the plain Close after opening an order.
		return result is not null && !result.Canceled ? result.Data as string : null;
	}

	protected override async Task OnInitializedAsync()
	{
		// The finally block clears _Loading even when WhenAll rethrows a faulted call, so the
		// dialog leaves its loading state before the exception propagates.
		try
		{
			// Lines, terms and history independently; each optional except the lines themselves.
			Task<ApiResult<BillContent>> content = CustomerAccountApi.GetBillContentApiAsync(new BillContentRequest { SalesOrderId = Item.SalesOrderId });
			Task<ApiResult<QuotationTerms>> terms = QuotationApi.GetTermsApiAsync(Item.SalesOrderId);
			Task<ApiResult<QuotationDelivery[]>> deliveries = QuotationApi.GetDeliveriesApiAsync(Item.SalesOrderId);
			await Task.WhenAll(content, terms, deliveries);

			if (content.Result?.IsSuccess == true && content.Result.Data is not null)
			{
				_Content = content.Result.Data;
			}
			else
			{
				// A failed or null lines result sets only _Error; terms and history are still
				// applied below.
				_Error = L.ApiErrorText(content.Result?.ErrorMessage);
			}

			if (terms.Result?.IsSuccess == true && terms.Result.Data is not null)
			{
				_Terms = terms.Result.Data;
			}
			else
			{
				_TermsError = L.ApiErrorText(terms.Result?.ErrorMessage);
			}

			// A failed history call leaves the history table empty, with no error shown.
			_Deliveries = deliveries.Result?.IsSuccess == true && deliveries.Result.Data is not null
				? deliveries.Result.Data
				: [];
		}
		finally
		{
			_Loading = false;
		}
	}

	internal static string StateLabel(IStringLocalizer<QuotationsText> localizer, QuotationListItem item)
	{
		// Any state string not listed, including an empty one, falls back to the open label.
		string key = item.DisplayState switch { "ACCEPTÉ" => "StateAccepted", "ABOUTI" => "StateCompleted", "ANNULÉ" => "StateCancelled", "EXPIRÉ" => "StateExpired", _ => "StateOpen" };
		return localizer[key];
	}

	internal static Color StateColor(string displayState) => displayState switch
	{
		"EXPIRÉ" => Color.Error,
		"ANNULÉ" => Color.Error,
		"ACCEPTÉ" => Color.Success,
		"ABOUTI" => Color.Success,
		_ => Color.Default
	};

	/// <summary>Localised delivery channel (PDF / MAIL / TICKET) for the history table.</summary>
	private string ChannelLabel(string channel)
	{
		LocalizedString label = L["Channel" + channel];
		// Builds keys such as "ChannelMAIL". When no resource exists for the key, the raw channel
		// code is shown instead.
		return label is { ResourceNotFound: false } ? label.Value : channel;
	}

	private void OpenPanel(QuotationPanel panel)
	{
		// Switching panels discards the previous action's error and notice.
		_ActionError = null;
		_Notice = null;
		_Panel = panel;
		// The lookup runs only while the field is empty and is not awaited, so the panel opens at
		// once and the address appears when the lookup finishes.
		if (panel == QuotationPanel.Mail && _Email.Length == 0)
		{
			// Default the address to the customer's mailbox; no email on file just leaves the field to type.
			_ = LoadCustomerEmailAsync();
		}
		if (panel == QuotationPanel.Terms)
		{
			// Edits work on copies of the loaded terms, so closing the panel without saving leaves
			// _Terms unchanged.
			_Payment = _Terms?.Payment;
			_Delivery = _Terms?.Delivery;
			(_DepositMode, _DepositValue) = _Terms switch
			{
				{ DepositAmount: > 0 } => (DepositMode.Amount, _Terms.DepositAmount),
				{ DepositPercent: > 0 } => (DepositMode.Percent, _Terms.DepositPercent * 100),
				_ => (DepositMode.None, null)
			};
		}
	}

	private async Task LoadCustomerEmailAsync()
	{
		if (string.IsNullOrWhiteSpace(Item.CustomerLogin))
		{
			return;
		}

		try
		{
			ApiResult<Customer?>? result = await CustomerApi.GetCustomerByLoginApiAsync(Item.CustomerLogin);
			// Re-checks that the field is still empty after the await, so an address the user
			// typed in the meantime is not overwritten.
			if (result?.IsSuccess == true && result.Data is not null && _Email.Length == 0)
			{
				_Email = result.Data.Email ?? string.Empty;
			}
		}
		catch (Exception)
		{
			// no email on file is non-fatal - leave the field empty
		}

		// The call was not awaited by an event handler, so nothing triggers a render on its own;
		// this marshals one onto the renderer's context.
		await InvokeAsync(StateHasChanged);
	}

	/// <summary>Shared plumbing for the state operations: guarded, error-reporting, reports the one-line result.</summary>
	private async Task<bool> RunAsync(Func<Task<string?>> action)
	{
		// A second click while an action runs is dropped and reports false.
		if (_Busy)
		{
			return false;
		}

		_Busy = true;
		_ActionError = null;
		_Notice = null;
		try
		{
			// An action signals failure by setting _ActionError and returning null. An exception
			// still resets _Busy in the finally block and then propagates to the caller.
			_Notice = await action();
			return _ActionError is null;
		}
		finally
		{
			_Busy = false;
		}
	}

	private Task AcceptAsync() => RunAsync(async () =>
	{
		ApiResult<QuotationListItem?>? result = await QuotationApi.AcceptApiAsync(new QuotationAcceptRequest
		{
			SalesOrderId = Item.SalesOrderId,
			PlanificationDate = _PlanificationDate,
			OrderInformation = _Information,
			CustomerComment = _CustomerComment,
			AcceptExpired = _AcceptExpired
		});
		if (result?.IsSuccess != true || result.Data is null)
		{
			_ActionError = L.ApiErrorText(result?.ErrorMessage);
			return null;
		}

		// The returned item replaces the parameter, so the dialog reflects the accepted state
		// until it closes.
		Item = result.Data;
		_Panel = QuotationPanel.None;
		_Result = L["Accepted", result.Data.QuotationNumber, result.Data.OrderName ?? string.Empty].Value;
		// OnChanged is awaited before Close, so the host can refresh before the result label is
		// handed back.
		await Changed();
		MudDialog?.Close(DialogResult.Ok(_Result));
		return _Result;
	});

	private Task DeliverPdfAsync() => RunAsync(async () =>
	{
		ApiResult<QuotationDeliverResult?>? result = await QuotationApi.DeliverApiAsync(
			new QuotationDeliverRequest { SalesOrderId = Item.SalesOrderId, Channel = "PDF" });
		// A successful call with no document bytes is treated as a failure.
		if (result?.IsSuccess != true || result.Data?.Content is not { Length: > 0 })
		{
			_ActionError = L.ApiErrorText(result?.ErrorMessage);
			return null;
		}

		// Falls back to the quotation number when the service names no document. Spaces become
		// underscores, so "Q 12" becomes "Q_12.pdf".
		await FileDelivery.DeliverAsync((result.Data.DocumentName ?? Item.QuotationNumber).Replace(' ', '_') + ".pdf",
			result.Data.Content, "application/pdf");
		await ReloadHistoryAsync();
		return L["Delivered", L["ChannelPDF"].Value].Value;
	});

	private Task SendMailAsync() => RunAsync(async () =>
	{
		string address = _Email.Trim();
		ApiResult<QuotationDeliverResult?>? result = await QuotationApi.DeliverApiAsync(
			new QuotationDeliverRequest { SalesOrderId = Item.SalesOrderId, Channel = "MAIL", Email = address });
		if (result?.IsSuccess != true)
		{
			_ActionError = L.ApiErrorText(result?.ErrorMessage);
			return null;
		}

		// The mail panel closes only on success, so a failed send keeps the typed address for a
		// retry.
		_Panel = QuotationPanel.None;
		await ReloadHistoryAsync();
		return L["MailSent", address].Value;
	});

	private Task DeliverTicketAsync() => RunAsync(async () =>
	{
		ApiResult<QuotationDeliverResult?>? result = await QuotationApi.DeliverApiAsync(
			new QuotationDeliverRequest { SalesOrderId = Item.SalesOrderId, Channel = "TICKET" });
		if (result?.IsSuccess != true)
		{
			_ActionError = L.ApiErrorText(result?.ErrorMessage);
			return null;
		}

		await ReloadHistoryAsync();
		return L["TicketPrinted"].Value;
	});

	private Task SaveTermsAsync() => RunAsync(async () =>
	{
		QuotationTerms terms = new() { Payment = _Payment, Delivery = _Delivery };
		if (_DepositMode != DepositMode.None)
		{
			decimal value = _DepositValue ?? 0;
			// Checks the deposit against its mode's range: a percentage must be above 0 and at
			// most 100, and an amount must be above 0 and at most Item.TotalDue. With
			// DepositMode.None, no deposit field is set on the saved terms.
			if (value <= 0 || (_DepositMode == DepositMode.Percent && value > 100) || (_DepositMode == DepositMode.Amount && value > Item.TotalDue))
			{
				_ActionError = L["TermsInvalidDeposit"].Value;
				return null;
			}

			if (_DepositMode == DepositMode.Percent)
			{
				// The service stores percentages as fractions, so 25 is sent as 0.25.
				terms.DepositPercent = value / 100;
			}
			else
			{
				terms.DepositAmount = value;
			}
		}

		ApiResult<QuotationTerms?>? result = await QuotationApi.SetTermsApiAsync(new QuotationTermsRequest { SalesOrderId = Item.SalesOrderId, Terms = terms });
		if (result?.IsSuccess != true || result.Data is null)
		{
			_ActionError = L.ApiErrorText(result?.ErrorMessage);
			return null;
		}

		// Keeps the terms as the service returned them, so the next time the panel opens it starts
		// from what was actually saved.
		_Terms = result.Data;
		_Panel = QuotationPanel.None;
		return L["TermsSaved"].Value;
	});

	private Task DuplicateAsync() => RunAsync(async () =>
	{
		ApiResult<QuotationListItem?>? result = await QuotationApi.DuplicateApiAsync(new QuotationDuplicateRequest { SalesOrderId = Item.SalesOrderId });
		if (result?.IsSuccess != true || result.Data is null)
		{
			_ActionError = L.ApiErrorText(result?.ErrorMessage);
			return null;
		}

		_Result = L["Duplicated", result.Data.QuotationNumber].Value;
		await Changed();
		MudDialog?.Close(DialogResult.Ok(_Result));
		return _Result;
	});

	/// <summary>Opens the accepted quotation's order through the host hook.</summary>
	private Task OpenOrderAsync() => RunAsync(async () =>
	{
		await Host.OpenOrderAsync(Item.SalesOrderId);
		// Close without data makes ShowAsync return null.
		MudDialog?.Close();
		return null;
	});

	/// <summary>Closes the dialog and opens a new quotation based on this one.</summary>
	private void TakeOver()
	{
		// Passes any label from an earlier action, which may be null, before navigating to the
		// new-quotation route seeded with this order id.
		MudDialog?.Close(DialogResult.Ok(_Result));
		NavigationManager.NavigateTo($"quotations/new/{Item.SalesOrderId}");
	}

	private async Task ReloadHistoryAsync()
	{
		ApiResult<QuotationDelivery[]?>? result = await QuotationApi.GetDeliveriesApiAsync(Item.SalesOrderId);
		// On failure the current history is kept unchanged rather than cleared.
		if (result?.IsSuccess == true && result.Data is { } deliveries)
		{
			_Deliveries = deliveries;
		}
	}

	/// <summary>
	/// With no hook set, this completes immediately.
	/// </summary>
	private Task Changed() => OnChanged is not null ? OnChanged() : Task.CompletedTask;
}
