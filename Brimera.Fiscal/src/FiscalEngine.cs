/*
 * Produces the signed fiscal records of each device: receipts, notes, bills, duplicates, proofs,
 * financial operations, GCR lines, archives, closures and JET events. Each record belongs to a
 * chain keyed by device and ChainKind. The engine reads the head, builds the signed string around
 * that previous signature, signs it, appends the record and then moves the head. If the store
 * refuses the move, it throws FiscalConcurrencyException. Grand-total chains keep their own heads
 * with running sums. A receipt also advances the ReceiptGT chain, and a closure signs a period
 * grand total plus, for a day, the GCR lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Brimera.Fiscal
{
	public class FiscalException : Exception
	{
		public FiscalException(string message) : base(message) { }
	}
    // Refus opposable à l'appareil avec les dates considérées
    public sealed class ClockBeforeClosureException : FiscalException
	{
		/// <summary>
		/// Keeps both dates so callers can compare them, and the message prints them to the second
		/// in the invariant culture.
		/// </summary>
		public ClockBeforeClosureException(DateTime ticketDate, DateTime lastClosureEnd)
			: base("L'heure de l'appareil (" + Format(ticketDate) + ") est antérieure à la dernière clôture ("
				+ Format(lastClosureEnd) + ") : la vente est refusée. Recalez l'appareil sur le serveur.")
		{
			TicketDate = ticketDate;
			LastClosureEnd = lastClosureEnd;
		}
		public DateTime TicketDate { get; }
		public DateTime LastClosureEnd { get; }
		static string Format(DateTime date) => date.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
	}

	public sealed class FiscalConcurrencyException : FiscalException
	{
		/// <summary>
		/// Raised when the store refuses to move a chain head away from the signature read before
		/// signing.
		/// </summary>
		public FiscalConcurrencyException(string deviceId, ChainKind kind)
			: base("La chaîne " + kind + " de " + deviceId + " a changé pendant l'écriture.")
		{ DeviceId = deviceId; Kind = kind; }
		public string DeviceId { get; }
		public ChainKind Kind { get; }
	}

	public sealed class FiscalEngine
	{
		readonly IFiscalSigner _Signer;
		readonly string _KeyId;
		readonly IFiscalClock _Clock;
		// Les lignes de paiement des grands cumuls ne sont pas générées.
		const bool GeneratePayments = false;

		const string GcrSequenceScope = "GCR";
		const string ArchiveNumberingCode = "ARCH";

		public FiscalEngine(IFiscalSigner signer, string keyId, IFiscalClock clock)
		{
			_Signer = signer ?? throw new ArgumentNullException(nameof(signer));
			_KeyId = keyId ?? throw new ArgumentNullException(nameof(keyId));
			_Clock = clock ?? throw new ArgumentNullException(nameof(clock));
		}

		// Préfixe, période financière, identifiant de la caisse et index.
		public static string FormatNumber(DocumentNumbering numbering, long index)
		{
			// Nothing separates prefix and period: prefix 'T', period 'P1', machine '03' and index
			// 17 give 'TP1-03-17'.
			return numbering.Prefix + numbering.FinancialPeriod + "-" + numbering.MachineId + "-" +
				index.ToString(CultureInfo.InvariantCulture);
		}
		static string NextNumber(IFiscalStore store, string deviceId, DocumentNumbering numbering)
		{
			// The index comes from the store, keyed by prefix, device and financial period.
			return FormatNumber(numbering, store.Numbering.Next(numbering.Prefix, deviceId, numbering.FinancialPeriod));
		}

		// -- Documents -----------------------------------------------------

		public SignedReceipt SignReceipt(IFiscalStore store, ReceiptInput input)
		{
			// Un ticket daté avant la dernière clôture est refusé.
			var lastClosure = LastClosureEnd(store, input.DeviceId);
			// Compares the ticket date with the latest closure end of any closing chain. With no
			// closure yet, every date passes.
			if (lastClosure.HasValue && input.ClosedDate < lastClosure.Value)
				throw new ClockBeforeClosureException(input.ClosedDate, lastClosure.Value);
			// The number is drawn only after the date check, so a refused ticket never reaches the
			// numbering.
			var number = NextNumber(store, input.DeviceId, input.Numbering);
			var info = FiscalFormat.TaxInfo(input.TaxTotals);

			// The receipt chain is signed first. Tax totals and the GCR basis are stored only
			// after its head has moved.
			var receipt = SignChained(store, ChainKind.Receipt, input.DeviceId, number, input.ClosedDate,
				previous => FiscalFormat.Receipt(info, input.TotalDue, input.ClosedDate, number,
					input.SalesOrderType, previous), input.Payload);

			store.TaxTotals.Add(input.DeviceId, input.ClosedDate, input.TaxTotals);
			RetainGrandCumulBasis(store, input, number);

			var head = store.GrandTotals.GetHead(ChainKind.ReceiptGT, input.DeviceId);
			// Running sums start at zero when there is no head. InfiniteSumAbs adds magnitudes, so
			// a sale of 30 then a refund of -10 give 20 and 40.
			var infinite = (head?.InfiniteSum ?? 0m) + input.Revenue;
			var infiniteAbs = (head?.InfiniteSumAbs ?? 0m) + Math.Abs(input.Revenue);
			var gtPayload = Json("Info", info, "ReceiptNumber", number, "UserLogin", input.UserLogin,
				"GrandTotalValue", Num(input.Revenue), "GrandTotalValueTaxExcluding", Num(input.TotalDueExcludingTax),
				"InfiniteGrandTotalSum", Num(infinite), "InfiniteGrandTotalSumAbs", Num(infiniteAbs));
			// The ReceiptGT record signs this receipt's revenue with the new infinite sum and
			// links to the previous head's signature.
			var grandTotal = SignGrandTotal(store, ChainKind.ReceiptGT, input.DeviceId, number, input.ClosedDate,
				info, input.Revenue, head, new GrandTotalHead { InfiniteSum = infinite, InfiniteSumAbs = infiniteAbs },
				gtPayload);
			return new SignedReceipt { Receipt = receipt, GrandTotal = grandTotal };
		}

		// Conserve la base de calcul des grands cumuls pour ce ticket.
		static void RetainGrandCumulBasis(IFiscalStore store, ReceiptInput input, string number)
		{
			// A missing currency becomes EUR and missing lines become none. A category outside
			// Tlb1 to Tma1 is stored as Tlb1.
			var currency = string.IsNullOrEmpty(input.Currency) ? "EUR" : input.Currency;
			var lines = input.GcrLines ?? new GcrLine[0];
			var transactions = new List<GcrTransactionBasis>();
			foreach (var line in lines)
			{
				transactions.Add(new GcrTransactionBasis
				{
					TicketNumber = number, ClosedDate = input.ClosedDate, Currency = currency,
					Category = line.Category >= GcrCategory.Tlb1 && line.Category <= GcrCategory.Tma1
						? line.Category : GcrCategory.Tlb1,
					RatePercent = line.RatePercent, BaseAmount = line.BaseAmount, TaxAmount = line.TaxAmount
				});
			}
			// The basis rows and the allocation GcrComputation derives from the lines and payment
			// amounts are stored together; the day closure reads the rows back by date range.
			store.GcrBasis.Add(input.DeviceId, transactions,
				GcrComputation.Allocate(number, input.ClosedDate, currency, lines, input.PaymentAmounts));
		}

		public FiscalRecord SignNote(IFiscalStore store, NoteInput input)
		{
			var info = FiscalFormat.TaxInfo(input.TaxTotals);
			// Notes use the sales order number as given rather than drawing one from the store,
			// and they are not checked against the last closure.
			return SignChained(store, ChainKind.Note, input.DeviceId, input.SalesOrderNumber, input.CreateDate,
				previous => FiscalFormat.Note(info, input.TotalDue, input.CreateDate, input.SalesOrderNumber, previous),
				input.Payload);
		}

		public FiscalRecord SignBill(IFiscalStore store, BillInput input)
		{
			var number = NextNumber(store, input.DeviceId, input.Numbering);
			var info = FiscalFormat.TaxInfo(input.TaxTotals);
			return SignChained(store, ChainKind.Bill, input.DeviceId, number, input.CreateDate,
				previous => FiscalFormat.Bill(info, input.TotalDue, input.CreateDate, number,
					input.CustomerName, input.CustomerPostalCode, input.CustomerVatNumber, previous), input.Payload);
		}

		public FiscalRecord SignDuplicata(IFiscalStore store, DuplicataInput input)
		{
			// The record number is the document number, '/D' and the duplicate count, so duplicate
			// 2 of 'T1' is 'T1/D2'.
			return SignChained(store, ChainKind.Duplicata, input.DeviceId,
				input.DocumentNumber + "/D" + input.DuplicataNumber.ToString(CultureInfo.InvariantCulture),
				input.CreateDate, previous => FiscalFormat.Duplicata(input.DocumentNumber, input.DuplicataType,
					input.DuplicataNumber, input.UserLogin, input.CreateDate, input.ReceiptNumber, previous), input.Payload);
		}

		public FiscalRecord SignProof(IFiscalStore store, ProofInput input)
		{
			// Proofs draw their number the way receipts do and sign the subtotal together with the
			// receipt number given.
			var number = NextNumber(store, input.DeviceId, input.Numbering);
			return SignChained(store, ChainKind.Proof, input.DeviceId, number, input.CreateDate,
				previous => FiscalFormat.Proof(number, input.SubTotal, input.CreateDate, input.ReceiptNumber, previous),
				input.Payload);
		}

		public FiscalRecord SignFinancialOperation(IFiscalStore store, FinancialOperationInput input)
		{
			var info = FiscalFormat.TaxInfo(input.TaxTotals);
			// The record number joins the document and operation numbers, so 'F1' and 3 give
			// 'F1/3'.
			var number = input.DocumentNumber + "/" + input.OperationNumber;
			return SignChained(store, ChainKind.FinancialOperation, input.DeviceId, number, input.OperationDate,
				previous => FiscalFormat.FinancialOperation(info, input.OperationValue, input.InfiniteSum,
					input.OperationDate, input.DocumentNumber, input.OperationNumber, previous), input.Payload);
		}

		// Chaque ligne GCR porte son propre compteur de séquence.
		public FiscalRecord SignGcrTransaction(IFiscalStore store, string deviceId, DateTime activityDay,
			string periodNumber, string lineType, GcrTransactionLine line)
		{
			// Transaction lines share one counter per device under the GCR scope, separate from
			// the GCRP counter. The sequence serves both as the record number and as part of the
			// signed string.
			var sequence = (int)store.Numbering.Next("GCRT", deviceId, GcrSequenceScope);
			var day = activityDay.Date;
			// The payload repeats the signed fields as JSON, with every value quoted.
			var payload = Json("Jour", day.ToString("yyyyMMdd", CultureInfo.InvariantCulture), "Machine", deviceId,
				"Devise", line.Currency, "Categorie", GcrFormat.CategoryCode(line.Category), "Type", lineType,
				"Sequence", sequence.ToString(CultureInfo.InvariantCulture),
				"TotalHT", GcrFormat.ToCents(line.TotalExcludingTax), "TotalTVA", GcrFormat.ToCents(line.TotalTax),
				"NbTransactions", line.TransactionCount.ToString(CultureInfo.InvariantCulture),
				"VentilationTVA", GcrFormat.TransactionTaxes(line.Taxes),
				"PeriodNumber", periodNumber);
			return SignChained(store, ChainKind.GcrTransaction, deviceId,
				sequence.ToString(CultureInfo.InvariantCulture), day,
				previous => GcrFormat.Transaction(day, deviceId, line.Currency, line.Category, lineType, sequence,
					line.TotalExcludingTax, line.TotalTax, line.TransactionCount, line.Taxes, previous), payload);
		}

		public FiscalRecord SignGcrPayment(IFiscalStore store, string deviceId, DateTime activityDay,
			string periodNumber, string lineType, GcrPaymentLine line)
		{
			var sequence = (int)store.Numbering.Next("GCRP", deviceId, GcrSequenceScope);
			var day = activityDay.Date;
			var payload = Json("Jour", day.ToString("yyyyMMdd", CultureInfo.InvariantCulture), "Machine", deviceId,
				"Devise", line.Currency, "Type", lineType,
				"Sequence", sequence.ToString(CultureInfo.InvariantCulture),
				"VentilationTVA", GcrFormat.PaymentTaxes(line.Taxes),
				"PeriodNumber", periodNumber);
			return SignChained(store, ChainKind.GcrPayment, deviceId,
				sequence.ToString(CultureInfo.InvariantCulture), day,
				previous => GcrFormat.Payment(day, deviceId, line.Currency, lineType, sequence, line.Taxes, previous),
				payload);
		}

		// Calcule et signe les lignes GCR à la clôture du jour ; un échec de calcul est tracé au JET.
		void ComputeGrandCumuls(IFiscalStore store, string deviceId, DateTime beginDate, DateTime endDate,
			string periodNumber)
		{
			// Lines are dated by the day the period begins, not the day it ends.
			var day = beginDate.Date;
			var transactions = store.GcrBasis.GetTransactions(deviceId, beginDate, endDate);
			store.GcrBasis.GetPayments(deviceId, beginDate, endDate);
			IList<GcrTransactionLine> txs;
			IList<GcrPaymentLine> pms;
			try
			{
				// The lines are computed and CategoryCode is called on each before anything is
				// signed. Any exception therefore stops the whole day with a single 905 event and
				// no GCR record.
				txs = GcrComputation.Transactions(transactions);
				pms = new GcrPaymentLine[0];
				foreach (var line in txs)
					GcrFormat.CategoryCode(line.Category);
			}
			catch (Exception)
			{
				WriteJet(store, deviceId, 905, string.Format(CultureInfo.InvariantCulture,
					"grands cumuls {0:yyyyMMdd} echec calcul", day), null, false);
				return;
			}
			foreach (var line in txs)
				SignGcrTransaction(store, deviceId, day, periodNumber, "N", line);
			foreach (var line in pms)
				SignGcrPayment(store, deviceId, day, periodNumber, "N", line);
			// The 296 summary event is written only when at least one line was signed.
			if (txs.Count + pms.Count > 0)
				WriteJet(store, deviceId, 296, string.Format(CultureInfo.InvariantCulture,
					"grands cumuls {0:yyyyMMdd} {1} transactions {2} paiements", day, txs.Count,
					pms.Count), null, false);
		}

		// -- JET, archive, clôtures ----------------------------------------

		public FiscalRecord SignArchive(IFiscalStore store, string deviceId, bool isFinancialExercise,
			string fileName, string userLogin, Func<DateTime, string> buildContent)
		{
			// The truncated date is handed to buildContent, so the content and the signed string
			// carry the same second.
			var createDate = Truncate(_Clock.Now);
			var content = buildContent(createDate);
			var hash = FiscalFormat.ContentHash(content);
			// Archive numbers come from a device counter of their own and are plain integers.
			var number = store.Numbering.Next(ArchiveNumberingCode, deviceId, "ARCHIVE")
				.ToString(CultureInfo.InvariantCulture);
			var archive = SignChained(store, ChainKind.Archive, deviceId, number, createDate,
				previous => FiscalFormat.Archive(hash, createDate, deviceId, previous), content);
			// Code 30 is used for a financial exercise archive and 20 otherwise. The event is
			// written after the archive chain has moved.
			WriteJet(store, deviceId, isFinancialExercise ? 30 : 20, fileName, userLogin, false);
			return archive;
		}

		// Clôture la période qui va de la fin de la clôture précédente jusqu'à endDate ;
		// refusée si des tickets sont postérieurs à cette fin.
		public FiscalRecord Close(IFiscalStore store, ClosureKind kind, string deviceId, string userLogin,
			DateTime endDate)
		{
			var grandTotalKind = GrandTotalKind(kind);
			var head = store.GrandTotals.GetHead(grandTotalKind, deviceId);
			// A period begins where the last closure of the same kind ended. The first closure
			// covers one day, month or year back from endDate.
			var beginDate = head != null && head.PeriodLastEndDate.HasValue
				? head.PeriodLastEndDate.Value
				: DefaultBegin(kind, endDate);

			// Closing the same end twice, or an end before the last one, throws here.
			if (beginDate >= endDate)
				throw new FiscalException("Période déjà clôturée.");
			// A ReceiptGT record found from one second after endDate onward means sales already
			// follow the period, so it cannot be closed.
			if (store.Periods.GetRecords(deviceId, ChainKind.ReceiptGT, endDate.AddSeconds(1), DateTime.MaxValue).Count > 0)
				throw new FiscalException("Clôture rétroactive refusée : des tickets sont postérieurs à la fin de la période.");

			var totals = store.Periods.GetTaxTotals(deviceId, beginDate, endDate);
			var info = FiscalFormat.TaxInfo(totals);
			// Period totals add up the stored tax totals between the two dates. The infinite sums
			// are copied from the ReceiptGT head, not recomputed.
			decimal sum = 0, sumExcluding = 0;
			foreach (var total in totals)
			{
				sum += total.TotalTaxIncluding;
				sumExcluding += total.TotalTaxExcluding;
			}
			var marks = store.GrandTotals.GetHead(ChainKind.ReceiptGT, deviceId);
			var infinite = marks?.InfiniteSum ?? 0m;
			var infiniteAbs = marks?.InfiniteSumAbs ?? 0m;
			var periodNumber = PeriodNumber(kind, beginDate, endDate);
			var operationDate = Truncate(_Clock.Now);
			// The index counts closures of this kind: 1 for the first, then the previous head's
			// index plus one.
			var index = (head?.PeriodIndex ?? 0) + 1;

			var payload = Json("PeriodNumber", periodNumber, "Index", index.ToString(CultureInfo.InvariantCulture),
				"UserLogin", userLogin, "BeginDate", FiscalFormat.Date(beginDate), "EndDate", FiscalFormat.Date(endDate),
				"Info", info, "GrandTotalValue", Num(sum), "GrandTotalValueTaxExcluding", Num(sumExcluding),
				"InfiniteGrandTotalSum", Num(infinite), "InfiniteGrandTotalSumAbs", Num(infiniteAbs));
			// The new head keeps endDate as PeriodLastEndDate, which sets the next period's begin
			// and the limit SignReceipt checks.
			var grandTotal = SignGrandTotal(store, grandTotalKind, deviceId, periodNumber, operationDate, info, sum,
				head, new GrandTotalHead
				{
					InfiniteSum = infinite, InfiniteSumAbs = infiniteAbs, PeriodIndex = index,
					PeriodLastEndDate = endDate
				}, payload);
			WriteJet(store, deviceId, 50, ClosureLabel(kind), userLogin, false);
			// Only day closures compute GCR lines, after the closure is signed and logged, so a
			// failure there leaves the closure in place.
			if (kind == ClosureKind.Day)
				ComputeGrandCumuls(store, deviceId, beginDate, endDate, periodNumber);
			return grandTotal;
		}

		// Plus grande des bornes de clôture publiées pour ce poste, toutes chaînes confondues.
		public static DateTime? LastClosureEnd(IFiscalStore store, string deviceId)
		{
			DateTime? end = null;
			foreach (var kind in new[] { ChainKind.PeriodGT, ChainKind.MonthGT, ChainKind.FinancialPeriodGT })
			{
				var candidate = store.GrandTotals.GetHead(kind, deviceId)?.PeriodLastEndDate;
				// A head without PeriodLastEndDate is skipped, and null comes back when no chain
				// has one.
				if (candidate.HasValue && (!end.HasValue || candidate.Value > end.Value))
					end = candidate;
			}
			return end;
		}

		static ChainKind GrandTotalKind(ClosureKind kind)
		{
			// Any kind other than Day or Month maps to the financial period chain.
			switch (kind)
			{
				case ClosureKind.Day: return ChainKind.PeriodGT;
				case ClosureKind.Month: return ChainKind.MonthGT;
				default: return ChainKind.FinancialPeriodGT;
			}
		}

		static DateTime DefaultBegin(ClosureKind kind, DateTime endDate)
		{
			switch (kind)
			{
				// Used only when the chain has no head. AddMonths keeps the day number where it
				// exists and otherwise clamps to the month's last day.
				case ClosureKind.Day: return endDate.AddDays(-1);
				case ClosureKind.Month: return endDate.AddMonths(-1);
				default: return endDate.AddYears(-1);
			}
		}

		static string ClosureLabel(ClosureKind kind)
		{
			switch (kind)
			{
				case ClosureKind.Day: return "Quotidienne";
				case ClosureKind.Month: return "Mensuelle";
				default: return "Exercice";
			}
		}

		// Numéro AAAAMMJJ pour une journée complète, date AAAAMMJJHHmmss_AAAAMMJJHHmmss sinon.
		public static string PeriodNumber(ClosureKind kind, DateTime beginDate, DateTime endDate)
		{
			// Days must span exactly 24 hours and months at least one calendar month. A day
			// closure from midnight to the next midnight yields the begin day alone; one ending an
			// hour earlier yields both stamps.
			var oneDay = kind == ClosureKind.Month
				? endDate.AddMonths(-1) >= beginDate
				: endDate.AddDays(-1) == beginDate;
			if (oneDay)
				return beginDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
			return beginDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "_" +
				endDate.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}

		// -- Identité de l'assujetti ---------------------------------------

		public void SetTaxpayerIdentity(IFiscalStore store, TaxpayerIdentity identity, string userLogin,
			bool isOwnerChanged = false)
		{
			// The device id is required because both the stored identity and the JET events are
			// keyed by it.
			if (identity == null || string.IsNullOrEmpty(identity.DeviceId))
				throw new FiscalException("L'identité de l'assujetti porte l'identifiant de la caisse.");

			// Without a stored identity, every non-empty field counts as a change from empty.
			var previous = store.Taxpayer.Get(identity.DeviceId) ?? new TaxpayerIdentity { DeviceId = identity.DeviceId };
			// Fiscal changes are joined by '_' into one context, each showing the old then the new
			// value, such as 'SIRET a-b_TVA c-d'.
			var fiscalDetails = Changes(
				Change("SIREN", previous.Siren, identity.Siren),
				Change("SIRET", previous.Siret, identity.Siret),
				Change("TVA", previous.VatNumber, identity.VatNumber),
				Change("NAF", previous.NafCode, identity.NafCode),
				Change("Version", previous.SoftwareVersion, identity.SoftwareVersion));
			var contactDetail = Changes(Change("Adresse", previous.Address, identity.Address));
			if (fiscalDetails.Length > 0)
			{
				// An owner change adds a 128 event before the 410 event, and both carry the fiscal
				// changes. The address goes into a separate 410 event.
				if (isOwnerChanged)
					WriteJet(store, identity.DeviceId, 128, fiscalDetails, userLogin, false);
				WriteJet(store, identity.DeviceId, 410, fiscalDetails, userLogin, false);
			}
			if (contactDetail.Length > 0)
				WriteJet(store, identity.DeviceId, 410, contactDetail, userLogin, false);
			// The identity is saved only when something changed, and only after its events are
			// written.
			if (fiscalDetails.Length > 0 || contactDetail.Length > 0)
				store.Taxpayer.Put(identity.DeviceId, identity);
		}
		static string Change(string label, string oldValue, string newValue)
		{
			// Null and empty count as equal, so clearing an already empty field logs nothing.
			return string.Equals(oldValue ?? string.Empty, newValue ?? string.Empty, StringComparison.Ordinal)
				? null : label + " " + oldValue + "-" + newValue;
		}
		static string Changes(params string[] changes)
		{
			var result = new List<string>();
			foreach (var change in changes)
				if (change != null)
					result.Add(change);
			return string.Join("_", result);
		}

		// -- Écritures génériques ------------------------------------------

		public JetEvent WriteJet(IFiscalStore store, string deviceId, int operationCode, string contextualData,
			string userLogin, bool isPurgeable)
		{
			return WriteJet(store, deviceId, operationCode, JetCodes.Description(operationCode),
				contextualData, userLogin, isPurgeable);
		}

		public JetEvent WriteJet(IFiscalStore store, string deviceId, int operationCode, string description,
			string contextualData, string userLogin, bool isPurgeable)
		{
			// Purgeable and permanent events form two chains per device, each with its own head
			// and positions.
			var kind = isPurgeable ? ChainKind.JetFlushable : ChainKind.Jet;
			var key = new ChainKey(deviceId, kind);
			var previous = store.Chains.GetHead(key);
			// The position is signed before the event is stored. Append must return that same
			// position, or the write is refused before the head moves.
			var position = store.Jet.LastPosition(deviceId, isPurgeable) + 1;
			var context = FiscalFormat.CleanJetContext(contextualData ?? string.Empty);
			// A missing login is recorded as System, and the cleaned context, not the raw text, is
			// both signed and stored.
			var login = string.IsNullOrEmpty(userLogin) ? "System" : userLogin;
			var date = Truncate(_Clock.Now);
			var code = operationCode.ToString(CultureInfo.InvariantCulture);
			var dataToSign = FiscalFormat.Jet(position, code, context, date, login, deviceId, previous);
			var signature = _Signer.Sign(_KeyId, dataToSign);

			var evt = new JetEvent
			{
				Position = position, OperationCode = code, Description = description, ContextualData = context,
				OperationDate = date, UserLogin = login, PosMachineName = deviceId,
				IsFirstDigitalSignature = string.IsNullOrEmpty(previous), PreviousDigitalSignature = previous,
				DigitalSignature = signature, IsPurgeable = isPurgeable
			};
			if (store.Jet.Append(evt) != position)
				throw new FiscalException("La position du JET écrite diffère de celle signée.");
			Advance(store, key, previous, signature);
			return evt;
		}

		/// <summary>
		/// The head is read before the string is built, and dataToSign receives null for a chain's
		/// first record. The record is appended before Advance, which throws when the store refuses
		/// to move the head from the signature read here.
		/// </summary>
		FiscalRecord SignChained(IFiscalStore store, ChainKind kind, string deviceId, string number,
			DateTime operationDate, Func<string, string> dataToSign, string payload)
		{
			var key = new ChainKey(deviceId, kind);
			var previous = store.Chains.GetHead(key);
			var data = dataToSign(previous);
			var signature = _Signer.Sign(_KeyId, data);
			var record = new FiscalRecord
			{
				Kind = kind, DeviceId = deviceId, Number = number, OperationDate = Truncate(operationDate),
				DataToSign = data, Signature = signature, KeyId = _KeyId,
				IsFirst = string.IsNullOrEmpty(previous), PreviousSignature = previous, Payload = payload
			};
			store.Records.Append(record);
			Advance(store, key, previous, signature);
			return record;
		}

		FiscalRecord SignGrandTotal(IFiscalStore store, ChainKind kind, string deviceId, string number,
			DateTime operationDate, string info, decimal value, GrandTotalHead previousHead, GrandTotalHead nextHead,
			string payload)
		{
			// Grand totals link through the signature kept in their own head rather than in
			// store.Chains, and the signed string uses the new infinite sum.
			var previous = previousHead == null ? null : previousHead.Signature;
			var data = FiscalFormat.GrandTotal(info, value, nextHead.InfiniteSum, operationDate, number, previous);
			var signature = _Signer.Sign(_KeyId, data);
			var record = new FiscalRecord
			{
				Kind = kind, DeviceId = deviceId, Number = number, OperationDate = Truncate(operationDate),
				DataToSign = data, Signature = signature, KeyId = _KeyId,
				IsFirst = string.IsNullOrEmpty(previous), PreviousSignature = previous, Payload = payload
			};
			store.Records.Append(record);
			// The signature is placed in nextHead before AdvanceHead, so the next grand total can
			// link to it.
			nextHead.Signature = signature;
			if (!store.GrandTotals.AdvanceHead(kind, deviceId, previous, nextHead))
				throw new FiscalConcurrencyException(deviceId, kind);
			return record;
		}

		static void Advance(IFiscalStore store, ChainKey key, string expectedPrevious, string signature)
		{
			if (!store.Chains.AdvanceHead(key, expectedPrevious, signature))
				throw new FiscalConcurrencyException(key.DeviceId, key.Kind);
		}

		// Java conserve les secondes, pas les millisecondes ni les ticks.
		static DateTime Truncate(DateTime value)
		{
			// Drops milliseconds and ticks, and the result's Kind is Unspecified whatever the
			// input's Kind.
			return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second);
		}
		static string Num(decimal value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Takes names and values in alternation. Names are written without escaping, and a null
		/// value becomes empty quotes. An odd count throws IndexOutOfRangeException.
		/// </summary>
		static string Json(params string[] pairs)
		{
			var builder = new StringBuilder("{");
			for (var i = 0; i < pairs.Length; i += 2)
			{
				if (i > 0)
					builder.Append(',');
				builder.Append('"').Append(pairs[i]).Append("\":\"").Append(Escape(pairs[i + 1])).Append('"');
			}
			return builder.Append('}').ToString();
		}
		/// <summary>
		/// Only quotes, backslashes, \n, \r and \t are escaped.
		/// </summary>
		static string Escape(string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			var builder = new StringBuilder();
			foreach (var c in text)
				switch (c)
				{
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default: builder.Append(c); break;
				}
			return builder.ToString();
		}
	}
}
