/*
 * Runs a payment through a cash machine (PayDesk or ESP AUTO) for the current sales order. It
 * rejects a zero amount, checks that the chosen device is available, and asks for a security check
 * when the amount is negative. It then starts the operation and shows a tracking overlay until an
 * outcome comes back. On success the cash and card parts are recorded as separate payments.
 * Otherwise the user is told the result and asked to enter any money already taken by hand; every
 * path except success ends with EndPayment.
 */
using System;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Api;
using Brimera.Objects.Api.Universal.Payloads;
using Brimera.TechnicalServices;
using SelvoLio.Services;
using SelvoLio.Views;
using Microsoft.Extensions.Logging;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Threading.Channels;

namespace SelvoLio.ViewModels
{
	public partial class PosPaymentOverlayViewModel : BaseBusinessPageViewModel
	{

		private async Task PayWithCashAutomateAsync(ECashAutomateKind kind, decimal paymentValue, decimal amountToPay)
		{
			string title = kind == ECashAutomateKind.PayDesk ? "PAYDESK" : "ESP AUTO";
			string operation = kind == ECashAutomateKind.PayDesk ? SalesOrderPayment.OperationTypePayDesk : SalesOrderPayment.OperationTypeCashAutomate;
			if (paymentValue == 0)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title, "MONTANT 0.00 NON ACCEPTÉ", null, "OK", null, ColorPalette);
				EndPayment();
				return;
			}

			var statusResult = await ViewModelService.SalesOrderService.GetCashAutomateStatusAsync();
			// Stays null when the status call returned no data, and the check below treats null
			// the same as false.
			bool? available = kind == ECashAutomateKind.PayDesk ? statusResult.Data?.IsPayDeskAvailable : statusResult.Data?.IsEspAutoAvailable;
			if (!statusResult.IsSuccess || statusResult.Data == null || available != true)
			{
				// If the status call succeeded, the device's own message is shown, or "not
				// configured" when there is none; if it failed, the call's error is shown.
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
					statusResult.IsSuccess ? statusResult.Data?.Message ?? $"{title} NON PARAMÉTRÉ" : $"AUTOMATE INDISPONIBLE : {statusResult.ErrorMessage}", null, "OK", null, ColorPalette);
				EndPayment();
				return;
			}

			// A negative amount is a refund and needs the same authorization as cancelling the
			// order.
			bool refund = paymentValue < 0;
			if (refund && !await SecurityCheckWorkflow.ForCancelSalesOrder(this, _SalesOrder, IsAdmin).RunAsync())
			{
				EndPayment();
				return;
			}

			var startResult = await ViewModelService.SalesOrderService.StartCashAutomateAsync(new CashAutomateStartRequest
			{
				Kind = kind,
				Amount = paymentValue,
				SalesOrderId = _SalesOrder?.SalesOrderId.ToString()
			});
			if (!startResult.IsSuccess || startResult.Data == null)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, title, startResult.ErrorMessage ?? "L'AUTOMATE N'A PAS RÉPONDU", null, "OK", null, ColorPalette);
				EndPayment();
				return;
			}

			// The overlay polls and cancels through these delegates, each using the operation id
			// from the start response.
			var session = new CashAutomateOverlayViewModel(title, startResult.Data,
				id => ViewModelService.SalesOrderService.PollCashAutomateAsync(id),
				id => ViewModelService.SalesOrderService.CancelCashAutomateAsync(id));
			if (!ViewModelService.TryShowCashAutomateOverlay(session, ColorPalette))
			{
				// The machine operation has already started, so it is cancelled before the failure
				// is reported.
				await ViewModelService.SalesOrderService.CancelCashAutomateAsync(startResult.Data.OperationId);
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, title,
					"LE SUIVI DE L'AUTOMATE N'EST PAS DISPONIBLE SUR CET ÉCRAN", null, "OK", null, ColorPalette);
				EndPayment();
				return;
			}

			CashAutomateOperation outcome;
			try
			{
				outcome = await session.RunAsync();
			}
			finally
			{
				// Runs in finally so the overlay closes even if RunAsync throws.
				ViewModelService.CloseCashAutomateOverlay();
			}

			if (outcome.State == ECashAutomateOperationState.Succeeded)
			{
				// Zero parts are skipped: for example, a net cash value of 20 with a card amount
				// of 0 records a single "ESP" payment.
				if (outcome.NetValue != 0)
				{
					await InternalAddPaymentAsync("ESP", outcome.NetValue, amountToPay, null, operation, true, outcome.OperationId, 1, outcome.OperationId, null, false);
				}
				if (outcome.CardReceived != 0)
				{
					await InternalAddPaymentAsync("CB", outcome.CardReceived, amountToPay, null, operation, true, outcome.CardReference, 1, outcome.OperationId, null, false);
				}
				return;
			}

			// Cash or card taken before a failure or cancellation still has to be entered
			// manually.
			bool partialMoney = outcome.NetValue != 0 || outcome.CardReceived != 0;
			await ViewModelService.ShowMessageBoxOverlayAsync(
				outcome.State == ECashAutomateOperationState.Cancelled ? MessageBoxType.Info : MessageBoxType.Error,
				title,
				outcome.State == ECashAutomateOperationState.Cancelled ? "TRANSACTION ANNULÉE" : outcome.Message ?? "TRANSACTION EN ÉCHEC",
				partialMoney ? $"VEUILLEZ SAISIR LE RÈGLEMENT {title} MANUELLEMENT : espèces {SystemConfig.FormatAmount(outcome.NetValue)}" +
					(outcome.CardReceived != 0 ? $", carte {SystemConfig.FormatAmount(outcome.CardReceived)}" : string.Empty) : null,
				"OK", null, ColorPalette);
			EndPayment();
		}
	}
}
