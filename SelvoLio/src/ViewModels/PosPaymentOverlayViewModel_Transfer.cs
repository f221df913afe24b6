using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;
using Brimera.ApplicationObjects;
using Brimera.TechnicalServices;

namespace SelvoLio.ViewModels;

public partial class PosPaymentOverlayViewModel: BaseBusinessPageViewModel
{
	/// <summary>
	/// Transfère la commande vers l'hôtel. Le statut hôtel est vérifié, et aucun règlement partiel ne doit exister.
	/// La commande est ensuite enregistrée sur le serveur. Si la commande ne porte pas déjà un client, celui-ci est
	/// choisi : réservation Apaleo en séjour ou client GeHo en chambre. Le transfert est envoyé, et peut être
	/// recommencé en cas d'échec. Une fois le transfert réussi, le paiement de transfert est ajouté.
	/// </summary>
	async Task DoTransferToHotel(decimal amountToPay)
	{
		ApiResult<PmsStatus> pmsStatus = await ViewModelService.SalesOrderService.GetPmsStatusAsync();
		bool isApaleoStatus; // mémorisé pour choisir le circuit (Apaleo ou GeHo) après la validation async de l'éligibilité
		string unavailable = null;
		// The checks run in order, so only the first reason found is shown. Partial payments block
		// the transfer because the whole order total is sent to the hotel.
		if (pmsStatus.IsSuccess == false || pmsStatus.Data == null) unavailable = "STATUT HÔTEL INDISPONIBLE";
		else if (pmsStatus.Data.ApaleoActive == false && pmsStatus.Data.GeHoActive == false) unavailable = "TRANSFERT HÔTEL NON PARAMÉTRÉ";
		else if (OpSalesOrder == null || _SalesOrder == null || _SalesOrder.TotalPaymentReceived != 0 || _PartialAmountToPay is not null) unavailable = "AUCUN RÈGLEMENT PARTIEL N'EST ACCEPTÉ";
		if (unavailable is not null)
		{ await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "TRANSFERT HÔTEL", unavailable, null, "OK", null, ColorPalette); EndPayment(); return; }
		// When both hotel systems are active, Apaleo takes precedence. The checks above guarantee
		// that pmsStatus.Data is non-null here.
		isApaleoStatus = pmsStatus.Data.ApaleoActive;

		// 1. Enregistre la commande sur le serveur avant tout envoi à l'hôtel
		bool synced = false;
		{
			// Continuations run asynchronously so that SetResult, called from the workflow
			// callback, does not run the rest of this method inline on the caller's stack.
			var synced_ = new TaskCompletionSource<bool?>(TaskCreationOptions.RunContinuationsAsynchronously);
			new SyncSalesOrderToServerWorkflow(OpSalesOrder, false, this, true).Run(b => synced_.SetResult(b));
			// A null result from the workflow counts as a failure, the same as false.
			synced = (await synced_.Task) == true;
		}
		if (synced == false)
		{ await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "TRANSFERT HÔTEL", "LA COMMANDE N'A PAS PU ÊTRE ENREGISTRÉE SUR LA CAISSE : RIEN N'A ÉTÉ ENVOYÉ À L'HÔTEL.", null, "OK", null, ColorPalette); EndPayment(); return; }

		_SalesOrder = OpSalesOrder.SalesOrder;
		// The amount passed in is replaced by the total of the order as saved, because the hotel
		// receives the saved order.
		amountToPay = _SalesOrder.TotalDueWithTax;

		// 2. Le client est-il déjà choisi (commande issue d'un précédent virement) ?
		// Apaleo : HasPmsConnection + référence de la réservation | GeHo : ligne d'information GEHO en trois parties
		bool hasPmsChoice = isApaleoStatus
			? (_SalesOrder.HasPmsConnection == true && !string.IsNullOrWhiteSpace(_SalesOrder.RefData))
			: (_SalesOrder.Information?.StartsWith("GEHO") == true && _SalesOrder.Information.Split(':', StringSplitOptions.RemoveEmptyEntries).Length == 3);

		// 3. Choix du client parmi les comptes ouverts de l'hôtel, sauf s'il est déjà choisi
		string reservationId = null;
		string reservationTag = null;
		GeHoInvoiceLine geHoChoice = null; // facture GeHo choisie (numéro de chambre + clé de facture)
		if (hasPmsChoice == false)
		{
			if (isApaleoStatus)
				_SalesOrder.RefData = null;
			_SalesOrder.Information = null;
			var items = new List<ChoiceItem>();
			string reason;
			if (isApaleoStatus)
			{
				ApiResult<ApaleoReservationsResult> aRes = await ViewModelService.SalesOrderService.GetApaleoReservationsAsync();
				// A server error message takes priority. Otherwise the reason depends on whether
				// the call itself succeeded.
				reason = aRes.Data?.ErrorMessage ?? (aRes.IsSuccess ? "AUCUNE RÉSERVATION EN COURS DE SÉJOUR" : "RÉSERVATIONS INDISPONIBLES");
				if (aRes.IsSuccess == true && aRes.Data != null && aRes.Data.ErrorMessage == null)
					items = aRes.Data.Reservations.Select(it => new ChoiceItem { Name = $"{(string.IsNullOrWhiteSpace(it.Room) ? "SANS CHAMBRE" : it.Room)} · {it.GuestName}\n{it.Arrival:dd/MM} → {it.Departure:dd/MM}", Value = it.ReservationId, Tag = it.GuestName }).ToList();
			}
			else
			{
				ApiResult<GeHoInvoicesResult> geRes = await ViewModelService.SalesOrderService.GetGeHoInvoicesAsync();
				reason = geRes.Data?.ErrorMessage ?? (geRes.IsSuccess ? "AUCUN CLIENT EN CHAMBRE" : "FACTURES HÔTEL INDISPONIBLES");
				if (geRes.IsSuccess == true && geRes.Data != null && geRes.Data.ErrorMessage == null)
					items = geRes.Data.Invoices.Select(it => new ChoiceItem { Name = $"{it.RoomNo} · {it.CustomerName}", Value = it.FactKey, Tag = it }).ToList();
			}
			// An empty list covers both a failed call and a hotel with no open accounts. Either
			// way, the operator sees the reason.
			if (items.Count == 0)
			{ await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "TRANSFERT HÔTEL", reason, null, "OK", null, ColorPalette); EndPayment(); return; }
			var choice = await ViewModelService.AskChoiceAsync("TRANSFERT HÔTEL", isApaleoStatus ? "CHOISIR LA RÉSERVATION DU CLIENT" : "CHOISIR LE CLIENT EN CHAMBRE", null, items, 1);
			if (choice is not ChoiceItem chosen) { EndPayment(); return; }
			reservationId = chosen.Value;
			// For Apaleo the Tag holds the guest name, and for GeHo it holds the invoice line. The
			// cast that does not match yields null.
			reservationTag = chosen.Tag as string;
			geHoChoice = chosen.Tag as GeHoInvoiceLine;
		}
		else if (isApaleoStatus)
			reservationId = _SalesOrder.RefData;
		else
		{
			string[] parts = _SalesOrder.Information.Split(':', StringSplitOptions.RemoveEmptyEntries);
			geHoChoice = new GeHoInvoiceLine { RoomNo = parts[1], FactKey = parts[2] };
		}

		// 4. Transfert vers l'hôtel — tentatives successives (Apaleo : même réservation | GeHo : client inchangé)
		string user = ViewModelService.UserService.GetCurrentUserLogin() ?? string.Empty;
		string pos = ViewModelService.PosMachineService.GetCurrentPosMachineName() ?? string.Empty;
		ApiResult<ApaleoTransferResult> result = null;
		// The loop is left only by a successful transfer or by a return.
		while (true)
		{
			if (isApaleoStatus)
			{
				result = await ViewModelService.SalesOrderService.TransferSalesOrderToApaleoAsync(new ApaleoTransferRequest { SalesOrderId = _SalesOrder.SalesOrderId, ReservationId = reservationId, GuestName = reservationTag, UserLogin = user, PosMachineName = pos });
			}
			else
			{
				result = await ViewModelService.SalesOrderService.TransferSalesOrderToGeHoAsync(new GeHoTransferRequest { SalesOrderId = _SalesOrder.SalesOrderId, RoomNo = geHoChoice?.RoomNo, FactKey = geHoChoice?.FactKey });
			}
			// The GeHo call returns the same result type. A failed call or missing data leaves r
			// null, which leads to the retry prompt.
			ApaleoTransferResult r = (result?.IsSuccess == true) ? result.Data : null;
			// AlreadyDone counts as success, so a retry after lines were already sent still
			// settles the order.
			if (r?.Status is EApaleoTransferStatus.Success or EApaleoTransferStatus.AlreadyDone)
				break; // virement réussi
			// A rejection is final: no retry is offered.
			if (r?.Status == EApaleoTransferStatus.Rejected)
			{
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Error, "TRANSFERT HÔTEL", r.ErrorMessage ?? "TRANSFERT REFUSÉ PAR LA CAISSE", null, "OK", null, ColorPalette);
				EndPayment();
				return;
			}
			// échec : retenter ?
			var retry = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
			await ViewModelService.ShowConfirmDialog("TRANSFERT HÔTEL", "ÉCHEC DU TRANSFERT VERS L'HÔTEL, RECOMMENCER ?", r?.ErrorMessage ?? "LA CAISSE N'A PAS RÉPONDU", "ABANDONNER", "RECOMMENCER", (b) => retry.SetResult(b == true));
			// A dismissed dialog returns null, which counts as abandoning.
			if (await retry.Task == false)
			{
				// The transfer may have been partly applied, so the operator is told to resume
				// through the same action rather than pick a guest again.
				await ViewModelService.ShowMessageBoxOverlayAsync(MessageBoxType.Info, "TRANSFERT HÔTEL", "DES LIGNES ONT PU ÊTRE ENVOYÉES À L'HÔTEL : REPRENDRE PAR TRANSFERT HÔTEL, SANS CHOISIR À NOUVEAU.", null, "OK", null, ColorPalette);
				EndPayment();
				return;
			}
		}

		// 5. Virement réussi : ajoute le paiement de transfert
		await AddPaymentAsync("TF HOTEL", amountToPay, amountToPay, isApaleoStatus ? SalesOrderPayment.OperationTypePmsTransfer : null, true);
	}
}
