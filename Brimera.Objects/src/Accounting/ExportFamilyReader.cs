/*
 * Turns the period's accounting facts into export rows, grouped by family name, and answers side
 * questions about deferred sales, multi-day reports, uncounted days and bill numbers. The
 * constructor indexes the facts once: tickets by receipt, with deferred month-end tickets set
 * apart, receipts paid on account, lettering dates and letters per payment, and invoice payments
 * by id or by a login-and-amount count. `Rows` builds a family on its first request through
 * `Build`, which calls `Make` for each source line to fill the shared virtual fields. It joins
 * each line to its ticket row when there is one and then sets amounts. Some indexes change as rows
 * are built: `AccountTransaction` uses up invoice-payment counts and `ExplodePayment` adds up HT
 * per invoice. The cache is what keeps each family from being built more than once per reader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Brimera.Objects.Services;

namespace Brimera.Objects.Accounting
{
    /// <summary>
    /// Lit, depuis les faits comptables de la période, les lignes des familles
    /// que la sortie doit produire. Chaque famille est nommée par une chaîne et
    /// ses lignes sont mises en cache au premier accès.
    /// </summary>
    internal sealed class ExportFamilyReader
    {
        /// <summary>
        /// True only when the payments source, normalized in the constructor, equals "DECLARES". It
        /// switches drawer controls off and declared cash gaps on.
        /// </summary>
        public bool DeclaredPayments => _PaymentsSource == "DECLARES";
        private readonly ExportLineDataResult _Data;
        private readonly string _PaymentsSource;
        private readonly DateTime? _PeriodBegin;
        private readonly DateTime? _PeriodEnd;
        /// <summary>
        /// Non-deferred tickets by receipt number. When a receipt repeats, the first ticket seen is
        /// kept, because the constructor checks `ContainsKey` before adding.
        /// </summary>
        private readonly Dictionary<string, TicketFact> _Tickets = new Dictionary<string, TicketFact>(StringComparer.Ordinal);
        /// <summary>
        /// Per invoice, category and rate, running totals used by `ExplodePayment`. Index 0 holds
        /// the TTC paid so far and index 1 the HT already posted. These survive between calls.
        /// </summary>
        private readonly Dictionary<string, decimal[]> _PaidShares = new Dictionary<string, decimal[]>(StringComparer.Ordinal);
        /// <summary>
        /// Built on the first call to `CustomerAccountOf`; null until then.
        /// </summary>
        private Dictionary<string, string> _CustomerAccounts;
        /// <summary>
        /// Family rows already built. The lookup ignores case, but `Build` matches the exact
        /// spelling.
        /// </summary>
        private readonly Dictionary<string, List<ExportRow>> _Cache = new Dictionary<string, List<ExportRow>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Sales-order payment ids already carried by an invoice payment fact. A cash line with one
        /// of these ids gets no rebuilt account ticket.
        /// </summary>
        private readonly HashSet<Guid> _InvoicePaymentIds = new HashSet<Guid>();

        /// <summary>
        /// For invoice payments without a payment id: how many remain per `InvoicePaymentKey`.
        /// `AccountTransaction` decrements a count each time it matches a cash line.
        /// </summary>
        private readonly Dictionary<string, int> _InvoicePayments = new Dictionary<string, int>(StringComparer.Ordinal);
        /// <summary>
        /// Receipt numbers of deferred tickets. Sales and cash lines for these receipts are left
        /// out of their families.
        /// </summary>
        private readonly HashSet<string> _Pending = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Deferred tickets by receipt; a later ticket with the same receipt replaces an earlier
        /// one.
        /// </summary>
        private readonly Dictionary<string, TicketFact> _PendingTickets = new Dictionary<string, TicketFact>(StringComparer.Ordinal);
        /// <summary>
        /// Receipts that have at least one cash line with an account-type payment.
        /// </summary>
        private readonly HashSet<string> _OnAccount = new HashSet<string>(StringComparer.Ordinal);

        /// <summary>
        /// Lettering date per letter; the last fact for a letter wins.
        /// </summary>
        private readonly Dictionary<string, DateTime> _LetterDates = new Dictionary<string, DateTime>(StringComparer.Ordinal);

        /// <summary>
        /// Letter per payment id; if a payment appears in several letterings, the last one wins.
        /// </summary>
        private readonly Dictionary<Guid, string> _PaymentLetters = new Dictionary<Guid, string>();

        public ExportFamilyReader(ExportLineDataResult data, string paymentsSource = null)
        {
            // Null data is replaced by an empty result, so later code reads only `AccountingFacts`
            // and the line arrays through null-conditional or coalescing fallbacks.
            _Data = data ?? new ExportLineDataResult();
            _PeriodBegin = _Data.AccountingFacts?.PeriodBegin;
            _PeriodEnd = _Data.AccountingFacts?.PeriodEnd;
            // The source is normalized here so that `DeclaredPayments` can compare it with a plain
            // string.
            _PaymentsSource = AccountingPaymentSources.Normalize(paymentsSource);

            // Tickets de la période, les tickets différés étant mis à part.
            if (_Data.AccountingFacts != null)
            {
                // A deferred ticket without a receipt number is dropped entirely: it lands in
                // neither `_Pending` nor `_Tickets`.
                foreach (var ticket in _Data.AccountingFacts.Tickets)
                {
                    if (IsDeferred(ticket))
                    {
                        if (!string.IsNullOrEmpty(ticket.ReceiptNumber))
                        {
                            _Pending.Add(ticket.ReceiptNumber);
                            _PendingTickets[ticket.ReceiptNumber] = ticket;
                        }
                        continue;
                    }
                    if (!string.IsNullOrEmpty(ticket.ReceiptNumber) && !_Tickets.ContainsKey(ticket.ReceiptNumber))
                        _Tickets[ticket.ReceiptNumber] = ticket;
                }
            }

            // Any account-type payment on a receipt marks that receipt as on account, whatever its
            // other payments are.
            foreach (var l in _Data.CashInSalesOrderLines ?? new CashInSalesOrderLine[0])
                if (!string.IsNullOrEmpty(l.ReceiptNumber) && PaymentType.IsAccountType(l.PaymentType))
                    _OnAccount.Add(l.ReceiptNumber);

            foreach (var l in _Data.AccountingFacts?.Letterings ?? new List<LetteringFact>())
            {
                // Letterings without a letter are skipped, so `SetLettering` can never find an
                // empty letter.
                if (string.IsNullOrEmpty(l.Letter))
                    continue;
                _LetterDates[l.Letter] = l.Date;
                foreach (var id in l.PaymentIds ?? new List<Guid>())
                    _PaymentLetters[id] = l.Letter;
            }

            // Payments with an id are matched by id. The others are counted per login and amount,
            // so that two identical payments of the same customer cancel two cash lines.
            foreach (var p in _Data.AccountingFacts?.InvoicePayments ?? new List<InvoicePaymentFact>())
            {
                if (p.SalesOrderPaymentId != Guid.Empty)
                    _InvoicePaymentIds.Add(p.SalesOrderPaymentId);
                else
                {
                    var k = InvoicePaymentKey(p.CustomerLogin, p.AmountTtc);
                    _InvoicePayments[k] = _InvoicePayments.TryGetValue(k, out var n) ? n + 1 : 1;
                }
            }
        }

        /// <summary>
        /// Amounts are written with two decimals in the invariant culture, so 12.5 and 12.50 give
        /// the same key, for example "abc|12.50". A null login becomes an empty login.
        /// </summary>
        private static string InvoicePaymentKey(string login, decimal amount)
            => (login ?? string.Empty) + "|" + amount.ToString("0.00", CultureInfo.InvariantCulture);

        /// <summary>
        /// Only the nature "VENTE_EN_COMPTE_SANS_REGLEMENT" counts as a monthly on-account sale.
        /// </summary>
        private static bool IsMonthly(TicketFact t) => t != null && t.Nature == "VENTE_EN_COMPTE_SANS_REGLEMENT";

        // Ticket à facturer en fin de mois : différé tant que l'échéance
        // n'est pas dans [début, fin[
        private bool IsDeferred(TicketFact t)
        {
            // The explicit pending flag defers the ticket whatever its dates. The date test needs
            // both period bounds; if either bound is missing, only the flag can defer.
            if (t.IsPendingMonthlyInvoice)
                return true;
            return IsMonthly(t) && t.InvoiceDay.HasValue && _PeriodBegin.HasValue && _PeriodEnd.HasValue
                && (t.InvoiceDay.Value.Date < _PeriodBegin.Value || t.InvoiceDay.Value.Date >= _PeriodEnd.Value);
        }

        /// <summary>
        /// Tickets différés dont l'activité tombe dans la période.
        /// </summary>
        public List<TicketFact> PendingTickets
            => (_Data.AccountingFacts?.Tickets ?? new List<TicketFact>()).Where(t => IsDeferred(t) && InPeriodSale(t)).ToList();

        /// <summary>
        /// Lignes des ventes différées (tickets de fin de mois en attente) :
        /// leur date, leur catégorie et leur taux dérivent du ticket.
        /// </summary>
        public List<DeferredSale> DeferredSales()
            => (_Data.SalesDetailLines ?? new SalesDetailLine[0]).Where(l => IsPending(l.ReceiptNumber) && !l.GiftCard && !l.OffSales
                    && _PendingTickets.TryGetValue(l.ReceiptNumber, out var t) && InPeriodSale(t) && t.TransmissionChannel != 2)
                .Select(l => new DeferredSale
                {
                    Day = TicketDay(_PendingTickets[l.ReceiptNumber]),
                    Category = SaleCategory(l.OperationCategory),
                    Rate = Rate(l.TaxRate),
                    Base = l.TotalDueTaxExcluding,
                    Tax = l.TotalTaxAmount,
                }).ToList();

        // La date comptable d'une vente : pour une vente en compte mensuelle,
        // le jour d'échéance ; pour toute autre vente, la date du ticket
        private static DateTime BookingDay(TicketFact t)
            => IsMonthly(t) && t.InvoiceDay.HasValue ? t.InvoiceDay.Value.Date : TicketDay(t);

        /// <summary>
        /// Null or empty receipts are never pending.
        /// </summary>
        private bool IsPending(string receipt) => !string.IsNullOrEmpty(receipt) && _Pending.Contains(receipt);

        /// <summary>
        /// Writes the letter and its date only when the letter is known from the lettering facts;
        /// otherwise neither key is set, and later copies in `Make` find nothing.
        /// </summary>
        private void SetLettering(ExportRow row, string letter)
        {
            if (!string.IsNullOrEmpty(letter) && _LetterDates.TryGetValue(letter, out var d))
            {
                row.Virtuals["lettre"] = letter;
                row.Virtuals["dateLettre"] = d;
            }
        }

        /// <summary>
        /// A ticket is on account either by its nature or because one of its cash lines used an
        /// account-type payment. A null ticket is not on account.
        /// </summary>
        private bool IsOnAccount(TicketFact t)
            => t != null && (t.Nature == "VENTE_EN_COMPTE_SANS_REGLEMENT" || _OnAccount.Contains(t.ReceiptNumber ?? string.Empty));

        // Champs virtuels d'un ticket : vente en compte, pièce de
        // comptabilisation et lettrage
        private void TicketVirtuals(ExportRow row, TicketFact t)
        {
            row.Virtuals["EnCompte"] = IsOnAccount(t);
            // Accounting document: the bill number, else the group bill number, else the receipt,
            // else an empty string.
            row.Virtuals["pieceCompte"] = string.IsNullOrEmpty(t.BillNumber)
                ? (string.IsNullOrEmpty(t.BillGroupNumber) ? t.ReceiptNumber ?? string.Empty : t.BillGroupNumber)
                : t.BillNumber;
            SetLettering(row, t.LetteringNumber);
        }

        /// <summary>
        /// Passed through unchanged; an empty list when there are no facts.
        /// </summary>
        public List<Revenue103Fact> Revenue103 => _Data.AccountingFacts?.Revenue103 ?? new List<Revenue103Fact>();

        public DateTime? OffSalesExcludedFrom => _Data.AccountingFacts?.OffSalesExcludedFrom;

        /// <summary>
        /// Vrai si le ticket a été émis sur la période.
        /// </summary>
        public bool IsPeriodTicket(string receiptNumber)
            => !string.IsNullOrEmpty(receiptNumber) && _Tickets.ContainsKey(receiptNumber);

        /// <summary>
        /// Numéros des factures de vente de la période : tickets, factures et
        /// factures de regroupement.
        /// </summary>
        public HashSet<string> PeriodBillNumbers()
        {
            var facts = _Data.AccountingFacts;
            // Only non-deferred tickets contribute bill numbers, alongside every invoice and group
            // invoice in the facts.
            var bills = new HashSet<string>(_Tickets.Values.Select(t => t.BillNumber), StringComparer.Ordinal);
            bills.UnionWith((facts?.Invoices ?? new List<InvoiceFact>()).Select(b => b.BillNumber));
            bills.UnionWith((facts?.GroupInvoices ?? new List<GroupInvoiceFact>()).Select(g => g.BillGroupNumber));
            // Tickets without a bill put null or empty strings in the set, so both are removed.
            bills.Remove(null);
            bills.Remove(string.Empty);
            return bills;
        }

        /// <summary>
        /// The family names are the literal (const) fields of `ExportFamilies`, read by reflection.
        /// </summary>
        public static IEnumerable<string> KnownFamilies()
            => typeof(ExportFamilies).GetFields()
                .Where(f => f.IsLiteral)
                .Select(f => (string)f.GetRawConstantValue());

        public List<ExportRow> Rows(string family)
        {
            // A null family is looked up as an empty string. If it is not cached, `Build(null)`
            // reaches the default case and throws, so nothing is stored under a null key.
            if (_Cache.TryGetValue(family ?? string.Empty, out var cached))
                return cached;

            var rows = Build(family);
            // The built list is cached before it is returned. A family that uses up shared state,
            // such as invoice-payment counts in `LigneEncaissement`, therefore runs only once per
            // reader.
            _Cache[family] = rows;
            return rows;
        }

        /// <summary>
        /// Values above 1 are read as percentages and divided by 100, so 20 gives 0.2 and 5.5 gives
        /// 0.055. Values of 1 or less are taken as fractions already.
        /// </summary>
        internal static decimal Rate(double r) => (decimal)(r > 1 ? r / 100d : r);

        /// <summary>
        /// Two decimals with halves away from zero: 2.345 gives 2.35 and -2.345 gives -2.35.
        /// </summary>
        internal static decimal Round(decimal v) => Math.Round(v, 2, MidpointRounding.AwayFromZero);

        /// <summary>
        /// Categories 1 to 4 are kept; null or any other value falls back to 1, so 3 stays 3 and 5
        /// becomes 1.
        /// </summary>
        private static int SaleCategory(int? category) => category >= 1 && category <= 4 ? category.Value : 1;

        /// <summary>
        /// A year of 1 means the archived date was never set (`DateTime.MinValue`), so the close
        /// date is used instead. The time of day is dropped either way.
        /// </summary>
        internal static DateTime ZDay(DateTime archived, DateTime closed) => archived.Year > 1 ? archived.Date : closed.Date;

        /// <summary>
        /// Booking day of the joined non-deferred ticket. Lines without such a ticket fall back to
        /// the Z day.
        /// </summary>
        private DateTime SaleDay(string receipt, DateTime archived, DateTime closed)
            => !string.IsNullOrEmpty(receipt) && _Tickets.TryGetValue(receipt, out var ticket) ? BookingDay(ticket) : ZDay(archived, closed);

        // Jour réel de l'activité du ticket, à défaut celui du Z
        private DateTime ActivityDayOf(string receipt, DateTime archived, DateTime closed)
            => !string.IsNullOrEmpty(receipt) && _Tickets.TryGetValue(receipt, out var ticket) ? TicketDay(ticket) : ZDay(archived, closed);

        // Jour réel de l'activité du ticket, quel que soit celui de la
        // comptabilisation
        private static DateTime TicketDay(TicketFact t)
            => t.ActivityDay.Year > 1 ? t.ActivityDay.Date : ZDay(t.ArchivedDate, t.ClosedDate);

        /// <summary>
        /// Rapports dont des tickets de la période tombent sur des jours
        /// d'activité différents.
        /// </summary>
        public List<string> MultiDayReports()
        {
            // Each report maps to the set of days found for it. The set is seeded with the
            // report's Z day, so a single ticket on another day already makes two days.
            var byReport = new Dictionary<string, HashSet<DateTime>>(StringComparer.Ordinal);
            var inExport = new HashSet<string>(StringComparer.Ordinal);
            foreach (var t in _Data.AccountingFacts?.Tickets ?? new List<TicketFact>())
            {
                // Tickets without a report are skipped. So are monthly tickets booked on their
                // invoice day, since their booking day differs from their activity day.
                if (string.IsNullOrEmpty(t.ReportNumber) || BookingDay(t) != TicketDay(t))
                    continue;
                if (!byReport.TryGetValue(t.ReportNumber, out var days))
                    byReport[t.ReportNumber] = days = new HashSet<DateTime> { ZDay(t.ArchivedDate, t.ClosedDate) };
                days.Add(TicketDay(t));
                // Days are gathered over all tickets, but a report is returned only if at least
                // one of its tickets is booked inside the period.
                if (InPeriod(t))
                    inExport.Add(t.ReportNumber);
            }
            return byReport.Where(d => d.Value.Count > 1 && inExport.Contains(d.Key)).Select(d => d.Key)
                // ordre numérique du rapport ; à défaut, ordre ordinal
                .OrderBy(n => long.TryParse(n, NumberStyles.None, CultureInfo.InvariantCulture, out var v) ? v : long.MaxValue)
                .ThenBy(n => n, StringComparer.Ordinal)
                .ToList();
        }

        private ExportRow Join(string receipt)
        {
            if (string.IsNullOrEmpty(receipt) || !_Tickets.TryGetValue(receipt, out var ticket))
                return null;
            var row = new ExportRow { Family = "Ticket", Source = ticket };
            row.Virtuals["jour"] = BookingDay(ticket);
            row.Virtuals["piece"] = ticket.ReceiptNumber;
            TicketVirtuals(row, ticket);
            return row;
        }

        // Transaction de compte sans ticket : un ticket en compte est
        // reconstitué, avec la pièce `RC {login} {jour DDMMYY}`, sauf si la
        // transaction est déjà portée par un règlement de facture
        private ExportRow AccountTransaction(CashInSalesOrderLine l)
        {
            // Applies only to cash lines with no receipt and with a customer login.
            if (!string.IsNullOrEmpty(l.ReceiptNumber) || string.IsNullOrEmpty(l.CustomerLogin))
                return null;

            if (l.SalesOrderPaymentId.HasValue && _InvoicePaymentIds.Contains(l.SalesOrderPaymentId.Value))
                return null;

            // Repli : clé montant+client, compte par compte.
            var k = InvoicePaymentKey(l.CustomerLogin, l.Value);
            // Each matching invoice payment without an id cancels exactly one cash line. Once the
            // count reaches zero, further identical lines get a rebuilt ticket.
            if (_InvoicePayments.TryGetValue(k, out var count) && count > 0)
            {
                _InvoicePayments[k] = count - 1;
                return null;
            }

            var row = new ExportRow { Family = "Ticket", Source = new TicketFact { Nature = "VENTE", CustomerLogin = l.CustomerLogin, ReportNumber = l.ReportNumber } };
            row.Virtuals["EnCompte"] = true;
            // The receipt is empty at this point, so `SaleDay` always returns the Z day. The
            // suffix is that day written as day, month and two-digit year.
            row.Virtuals["pieceCompte"] = "RC " + l.CustomerLogin + " " + SaleDay(l.ReceiptNumber, l.ArchivedDate, l.ClosedDate).ToString("ddMMyy", CultureInfo.InvariantCulture);

            // Un paiement lettré prend sa lettre pour pièce
            if (l.SalesOrderPaymentId.HasValue && _PaymentLetters.TryGetValue(l.SalesOrderPaymentId.Value, out var letter))
            {
                row.Virtuals["pieceCompte"] = letter;
                SetLettering(row, letter);
            }
            return row;
        }

        private ExportRow Make(string family, object source, ExportRow ticket,
                               DateTime date, string piece, string rapport, string mode,
                               string login, double? rate, int? category)
        {
            // `Ticket` holds the joined ticket row, or null for lines without one.
            var row = new ExportRow { Family = family, Source = source, Ticket = ticket };
            row.Virtuals["jour"] = date.Date;
            // Same as `jour` here; `LigneVente` later overwrites it with the ticket's activity
            // day.
            row.Virtuals["jourActivite"] = date.Date;
            row.Virtuals["jourCourt"] = date.ToString("dd/MM", CultureInfo.InvariantCulture);
            row.Virtuals["piece"] = piece ?? string.Empty;
            row.Virtuals["rapport"] = rapport ?? string.Empty;
            row.Virtuals["modeReglement"] = mode ?? string.Empty;
            // Without a rate, `taux` is 0; otherwise it goes through `Rate`, so 20 is stored as
            // 0.2.
            row.Virtuals["taux"] = rate.HasValue ? Rate(rate.Value) : 0m;
            row.Virtuals["categorie"] = category;
            // A ticket source sets its own account fields. Any other source copies them from the
            // joined ticket row, if there is one.
            if (source is TicketFact t)
                TicketVirtuals(row, t);
            else if (ticket != null)
            {
                // La ligne reprend l'état du ticket joint (compte, pièce,
                // lettrage ; sans lettrage pour un règlement de facture).
                foreach (var key in family == "ReglementFacture"
                    ? new[] { "EnCompte", "pieceCompte" }
                    : new[] { "EnCompte", "pieceCompte", "lettre", "dateLettre" })
                    if (ticket.Virtuals.TryGetValue(key, out var v))
                        row.Virtuals[key] = v;
            }

            // L'auxiliaire n'est porté que pour un client identifié (SIREN)
            // ou une vente en compte, et seulement avec un login
            var ventilated = (ticket != null ? ticket.Source : null) as TicketFact ?? source as TicketFact;
            // With a joined row, its `EnCompte` flag decides, which also covers rebuilt account
            // tickets and company payments. Without one, the ventilated ticket is tested directly.
            var onAccount = ticket == null
                ? IsOnAccount(ventilated)
                : ticket.Virtuals.TryGetValue("EnCompte", out var e) && e is bool b && b;
            // The condition groups as (no SIREN and not on account) or no login. Any of these
            // leaves `auxiliaire` empty; otherwise it gets the login.
            row.Virtuals["auxiliaire"] = string.IsNullOrEmpty(ventilated?.CustomerSiren) && !onAccount || string.IsNullOrEmpty(login)
                ? string.Empty : login;
            // The customer account is looked up whenever there is a login, even when `auxiliaire`
            // stays empty.
            row.Virtuals["compteClient"] = string.IsNullOrEmpty(login) ? string.Empty : CustomerAccountOf(login);
            return row;
        }

        // Compte du client par login, chargé au premier appel
        private string CustomerAccountOf(string login)
        {
            if (_CustomerAccounts == null)
            {
                // Logins are matched ignoring case, with spaces trimmed on both sides. Entries
                // missing a login or an account are ignored, and a later duplicate login
                // overwrites an earlier one.
                _CustomerAccounts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var ca in _Data.AccountingFacts?.CustomerAccounts ?? new List<CustomerAccountFact>())
                    if (!string.IsNullOrWhiteSpace(ca.Login) && !string.IsNullOrWhiteSpace(ca.Account))
                        _CustomerAccounts[ca.Login.Trim()] = ca.Account.Trim();
            }
            // Callers pass only non-empty logins, so `Trim` is never called on null. Unknown
            // logins give an empty account.
            return _CustomerAccounts.TryGetValue(login.Trim(), out var account) ? account : string.Empty;
        }

        // Hors vente en compte, la ligne est rattachée à sa journée :
        // rapport « J{AAMMJJ} » et libellé « Ventes du JJ/MM ».
        private static void ApplyDay(ExportRow row)
        {
            // Must run after `Make`, which sets `jour` as a `DateTime` and `jourCourt` as a
            // string; the casts rely on those types.
            var onAccount = row.Virtuals.TryGetValue("EnCompte", out var e) && e is bool b && b;
            if (onAccount)
                return;
            // The report becomes "J" plus the booking day in yyMMdd, which replaces the line's own
            // report number.
            row.Virtuals["rapport"] = "J" + ((DateTime)row.Virtuals["jour"]).ToString("yyMMdd", CultureInfo.InvariantCulture);
            row.Virtuals["uniteLibelle"] = "Ventes du " + (string)row.Virtuals["jourCourt"];
        }
        private static void Money(ExportRow row, decimal ht, decimal tva, decimal ttc)
        {
            row.Amounts["HT"] = ht;
            row.Amounts["TVA"] = tva;
            row.Amounts["TTC"] = ttc;
        }

        /// <summary>
        /// With a zero rate, `ExcludingTax` returns the TTC itself, so HT equals TTC and TVA is 0.
        /// Otherwise TVA is whatever is left after the helper's HT.
        /// </summary>
        private static void FromTtc(ExportRow row, decimal ttc, double rate)
        {
            var rateD = Rate(rate);
            var ht = ExcludingTax(ttc, rateD);
            Money(row, ht, ttc - ht, ttc);
        }

        private static decimal ExcludingTax(decimal ttc, decimal rate)
            => rate == 0m ? ttc : DailyTaxHelper.ExcludingTax(ttc, (double)rate);

        /// <summary>
        /// Missing dates become `DateTime.MinValue`. A control with no archived or close date
        /// therefore lands on that minimum day.
        /// </summary>
        private static DateTime CountDay(CashControlFact c)
            => ZDay(c.ArchivedDate ?? DateTime.MinValue, c.ClosedDate ?? DateTime.MinValue);

        /// <summary>
        /// Ecart de caisse des paiements déclarés : le comptage saisi moins le
        /// montant du rapport, pourboires et excédents déduits. Une ligne par
        /// jour et moyen de paiement, seulement quand l'écart n'est pas nul.
        /// </summary>
        private IEnumerable<ExportRow> DeclaredGaps(AccountingFactsData facts)
        {
            // Iterator: nothing runs until `Build` enumerates it, and it yields nothing unless
            // payments are declared.
            if (!DeclaredPayments)
                yield break;
            // Only controls with a counted value take part. They are grouped by Z day and payment
            // label, and the groups are sorted by day, then label.
            var groups = facts.CashControls.Where(c => c.UserValue.HasValue)
                .GroupBy(c => new { Day = CountDay(c), Mode = PaymentType.GetPaymentTypeLabel(c.Type) })
                .OrderBy(g => g.Key.Day).ThenBy(g => g.Key.Mode, StringComparer.Ordinal);
            foreach (var group in groups)
            {
                // Example: counted 105 with a 5 tip gives 100; reported 102 with no tip or excess
                // gives 102. The gap is -2.00, put in TTC with HT and TVA at 0.
                var counted = group.Sum(c => c.UserValue.Value - (c.UserTipValue ?? 0) - (c.UserExcessValue ?? 0));
                var reported = group.Sum(c => c.ReportValue - (c.ReportTipValue ?? 0) - (c.ReportExcessValue ?? 0));
                var gap = Round(counted - reported);
                if (gap == 0)
                    continue;
                // The document and the report are both "ECART" plus the day in yyMMdd. The row's
                // source is the first control of the group.
                var stamp = "ECART" + group.Key.Day.ToString("yyMMdd", CultureInfo.InvariantCulture);
                var row = Make("EcartReglement", group.First(), null, group.Key.Day,
                    stamp, stamp, group.Key.Mode, null, null, null);
                row.Virtuals["GapDeclare"] = gap;
                Money(row, 0m, 0m, gap);
                yield return row;
            }
        }

        /// <summary>
        /// Jours d'encaissement (hors compte) avant la fin de période pour
        /// lesquels aucun comptage n'a été saisi.
        /// </summary>
        public List<DateTime> DaysWithoutCount()
        {
            // A day counts as counted if any control with a user value falls on it, whatever its
            // payment type.
            var counted = new HashSet<DateTime>((_Data.AccountingFacts?.CashControls ?? new List<CashControlFact>())
                .Where(c => c.UserValue.HasValue).Select(CountDay));
            return (_Data.CashInSalesOrderLines ?? new CashInSalesOrderLine[0])
                .Where(l => l.Value != 0 && !PaymentType.IsAccountType(l.PaymentType))
                .Select(l => ZDay(l.ArchivedDate, l.ClosedDate))
                .Where(d => !_PeriodEnd.HasValue || d < _PeriodEnd.Value)
                .Where(d => !counted.Contains(d))
                .Distinct()
                .OrderBy(d => d)
                .ToList();
        }

        /// <summary>
        /// `InPeriod(TicketFact)` tests the booking day, while `InPeriodSale` tests the actual
        /// activity day. A monthly ticket can pass one and fail the other.
        /// </summary>
        private bool InPeriod(TicketFact t) => InPeriod(BookingDay(t));
        private bool InPeriodSale(TicketFact t) => InPeriod(TicketDay(t));
        /// <summary>
        /// The period is half-open, [begin, end[, and a missing bound leaves that side open.
        /// </summary>
        private bool InPeriod(DateTime day) => (!_PeriodBegin.HasValue || day >= _PeriodBegin.Value) && (!_PeriodEnd.HasValue || day < _PeriodEnd.Value);

        private List<ExportRow> Build(string family)
        {
            var result = new List<ExportRow>();
            // Without facts, an empty facts object lets the fact-based families below yield no
            // rows.
            var facts = _Data.AccountingFacts ?? new AccountingFactsData();

            switch (family)
            {
                case "LigneVente":
                    foreach (var l in _Data.SalesDetailLines ?? new SalesDetailLine[0])
                    {
                        // Deferred receipts are left out here and appear only through
                        // `DeferredSales`.
                        if (IsPending(l.ReceiptNumber))
                            continue;
                        var ticket = Join(l.ReceiptNumber);
                        var row = Make(family, l, ticket, SaleDay(l.ReceiptNumber, l.ArchivedDate, l.ClosedDate),
                            l.ReceiptNumber, l.ReportNumber, null, l.CustomerLogin,
                            l.TaxRate, SaleCategory(l.OperationCategory));
                        Money(row, l.TotalDueTaxExcluding, l.TotalTaxAmount, l.TotalDue);

                        // `jour` stays the booking day, while `jourActivite` becomes the real
                        // ticket day; both are the Z day for lines without a ticket.
                        row.Virtuals["jourActivite"] = ActivityDayOf(l.ReceiptNumber, l.ArchivedDate, l.ClosedDate);
                        ApplyDay(row);
                        // The subcategory accounting code wins when it is not blank; otherwise the
                        // category code is used, and the result is trimmed.
                        row.Virtuals["compteVente"] = (string.IsNullOrWhiteSpace(l.ProductSubCategoryAccountingGroupCode)
                            ? l.ProductCategoryAccountingGroupCode ?? string.Empty : l.ProductSubCategoryAccountingGroupCode).Trim();
                        var group = AccountingCompteNums.GetProductAccountingGroupCode(l.ProductAccountingGroupCode);
                        // When the product group maps to nothing, the goods type falls back to
                        // "701".
                        row.Virtuals["typeBien"] = string.IsNullOrEmpty(group) ? "701" : group;

                        // TVA exigible à l'encaissement prorata règlement/ticket
                        var ticketFact = ticket?.Source as TicketFact;
                        // Example: ticket total 100 and 40 received give a prorata of 0.4, so tax
                        // of 20 splits into 8 due now and 12 pending. The prorata is clamped to
                        // [0, 1], and a missing ticket or zero total counts as fully paid.
                        var prorata = ticketFact == null || ticketFact.TotalDue == 0 ? 1m
                            : Math.Max(0m, Math.Min(1m, ticketFact.TotalPaymentReceived / ticketFact.TotalDue));
                        var exigible = l.TotalTaxAmount * prorata;
                        row.Amounts["TVA_EXIGIBLE"] = exigible;
                        row.Amounts["TVA_ATTENTE"] = l.TotalTaxAmount - exigible;
                        result.Add(row);
                    }
                    break;

                case "LigneEncaissement":
                    foreach (var l in _Data.CashInSalesOrderLines ?? new CashInSalesOrderLine[0])
                    {
                        if (IsPending(l.ReceiptNumber))
                            continue;
                        // Lines without a period ticket may get a rebuilt account ticket. That
                        // call uses up invoice-payment counts, so the order of cash lines decides
                        // which duplicates are cancelled.
                        var ticket = Join(l.ReceiptNumber) ?? AccountTransaction(l);
                        var row = Make(family, l, ticket,
                            SaleDay(l.ReceiptNumber, l.ArchivedDate, l.ClosedDate),
                            l.ReceiptNumber, l.ReportNumber, l.PaymentType, l.CustomerLogin, null, null);
                        Money(row, 0m, 0m, l.Value);
                        ApplyDay(row);
                        result.Add(row);
                    }
                    break;

                case "LigneControleCaisse":
                    foreach (var l in _Data.CashInCashControlLines ?? new CashInCashControlLine[0])
                    {
                        // Uses the archived date as is, with no fallback to the close date. The
                        // report number serves as both document and report.
                        var row = Make(family, l, null, l.ArchivedDate, l.ReportNumber, l.ReportNumber, l.PaymentType, null, null, null);
                        Money(row, 0m, 0m, l.Value);
                        result.Add(row);
                    }
                    break;

                case "Ticket":
                    // Tickets are kept when booked inside the period and not deferred.
                    foreach (var t in facts.Tickets.Where(t => InPeriod(t) && !IsDeferred(t)))
                    {
                        var row = Make(family, t, null, BookingDay(t), t.ReceiptNumber, t.ReportNumber, null, t.CustomerLogin, null, null);
                        Money(row, 0m, 0m, t.TotalDue);
                        result.Add(row);
                    }
                    break;

                case "Facture":
                    foreach (var inv in facts.Invoices)
                    {
                        var ticket = Join(inv.ReceiptNumber);
                        var report = (ticket?.Source as TicketFact)?.ReportNumber;
                        // The report and login come from the ticket joined by the invoice's
                        // receipt. Both stay null when that ticket is unknown or deferred.
                        var row = Make(family, inv, ticket, inv.CreateDate, inv.BillNumber, report, null, (ticket?.Source as TicketFact)?.CustomerLogin, null, null);
                        Money(row, 0m, 0m, inv.TotalDue ?? 0m);
                        result.Add(row);
                    }
                    break;

                case "FactureRegroupement":
                    foreach (var inv in facts.GroupInvoices)
                    {
                        // A group invoice without a close date is dated `DateTime.MinValue`.
                        var row = Make(family, inv, null, inv.ClosedDate ?? DateTime.MinValue, inv.BillGroupNumber, null, null, inv.CustomerLogin, null, null);
                        Money(row, 0m, 0m, inv.TotalDue);
                        result.Add(row);
                    }
                    break;

                case "OperationCompte":
                    foreach (var op in facts.AccountOperations)
                    {
                        var row = Make(family, op, null, op.OperationDate, op.DocumentNumber, null, null, null, null, null);
                        Money(row, 0m, 0m, op.OperationValue);
                        result.Add(row);
                    }
                    break;

                case "Imputation":
                    foreach (var a in facts.Allocations)
                    {
                        var ticket = Join(a.TargetReceiptNumber);
                        var report = (ticket?.Source as TicketFact)?.ReportNumber;
                        // The joined ticket is the target of the allocation, while the document is
                        // the paying receipt. Amounts are split from TTC at the allocation's rate.
                        var row = Make(family, a, ticket, a.ActivityDay, a.PaymentReceiptNumber, report, a.PaymentType, (ticket?.Source as TicketFact)?.CustomerLogin, a.TaxRate, a.OperationCategory);
                        FromTtc(row, a.AmountTtc, a.TaxRate);
                        result.Add(row);
                    }
                    break;

                case "ReglementFacture":
                    // Every invoice payment is exploded, whatever its date. Each call can update
                    // `_PaidShares`.
                    foreach (var p in facts.InvoicePayments)
                    {
                        var ticket = Join(p.PaymentReceiptNumber);
                        var source = ticket?.Source as TicketFact;
                        result.AddRange(ExplodePayment(family, p, ticket, source));
                    }
                    break;

                case "Encours":
                    foreach (var o in facts.Outstandings)
                    {
                        // Outstanding amounts take their report number as their document; HT and
                        // TVA are split from TTC at their rate.
                        var row = Make(family, o, null, o.ActivityDay, o.ReportNumber, o.ReportNumber, null, null, o.TaxRate, o.OperationCategory);
                        FromTtc(row, o.OutstandingTtc, o.TaxRate);
                        result.Add(row);
                    }
                    break;

                case "ControleTiroir":
                    // paiements déclarés : pas de contrôle de tiroir, l'écart
                    // est porté par la famille EcartReglement
                    foreach (var c in DeclaredPayments ? new List<CashControlFact>() : facts.CashControls)
                    {
                        var row = Make(family, c, null, c.ArchivedDate ?? c.ClosedDate ?? DateTime.MinValue, c.ReportNumber, c.ReportNumber, c.Type, null, null, null);
                        Money(row, 0m, 0m, c.ReportValue);
                        result.Add(row);
                    }
                    break;

                case "EcartReglement":
                    result.AddRange(DeclaredGaps(facts));
                    break;

                case "FondDeCaisse":
                    foreach (var f in facts.CashFunds)
                    {
                        var row = Make(family, f, null, f.Date, f.ReportNumber, f.ReportNumber, f.Type, null, null, null);
                        Money(row, 0m, 0m, f.Value ?? 0m);
                        result.Add(row);
                    }
                    break;

                case "AcompteConserve":
                    // A null deposit list is read as empty, unlike the other fact lists here.
                    foreach (var d in facts.DepositsKept ?? new List<DepositKeptFact>())
                    {
                        var row = Make(family, d, null, d.ActivityDay, d.OrderName, null, null, d.CustomerLogin, d.TaxRate, null);
                        Money(row, d.TotalDueTaxExcluding, d.TotalTaxAmount, d.TotalDue);
                        result.Add(row);
                    }
                    break;

                case "MouvementCaisse":
                // These families are known but produce no rows; the empty list is still cached.
                case "LivreDeCaisse":
                    break;

                default:
                    // A null family or any name not spelled exactly as above ends here.
                    throw new ExportMappingException("famille inconnue : " + family);
            }

            return result;
        }

        /// <summary>
        /// One deferred sale line: the ticket's activity day, its category (1 to 4), its rate as a
        /// fraction, and HT base and tax taken from the detail line.
        /// </summary>
        public sealed class DeferredSale
        {
            public DateTime Day { get; set; }
            public int Category { get; set; }
            public decimal Rate { get; set; }
            public decimal Base { get; set; }
            public decimal Tax { get; set; }
        }

        /// <summary>
        /// Une ligne par part du règlement, au prorata de la part dans le
        /// total ; sans part (ou parts de total nul), une seule ligne sans TVA.
        /// </summary>
        private IEnumerable<ExportRow> ExplodePayment(string family, InvoicePaymentFact p, ExportRow ticket, TicketFact t)
        {
            // Shares whose TTC adds up to zero are treated as missing, which also avoids dividing
            // by zero below.
            var shares = p.Shares != null && p.Shares.Sum(s => s.Ttc) != 0m ? p.Shares : null;
            if (ticket == null && !string.IsNullOrEmpty(p.CustomerSiren))
            {
                ticket = new ExportRow { Family = "Ticket", Source = new TicketFact { ReceiptNumber = p.PaymentReceiptNumber, CustomerLogin = p.CustomerLogin, CustomerSiren = p.CustomerSiren } };
                // Client d'entreprise sans ticket : le règlement passe en compte
                // avec la facture (ou le reçu) pour pièce.
                ticket.Virtuals["EnCompte"] = true;
                ticket.Virtuals["pieceCompte"] = p.InvoiceNumber ?? p.PaymentReceiptNumber;
            }
            // Without shares there is a single row with rate 0: TTC and HT both equal the payment,
            // TVA is 0, and the plain HT and TVA amounts are not set.
            if (shares == null)
            {
                var sans = Make(family, p, ticket, p.ActivityDay, p.PaymentReceiptNumber, t?.ReportNumber, p.PaymentType, p.CustomerLogin, 0d, null);
                sans.Amounts["TTC_PRORATA"] = p.AmountTtc;
                sans.Amounts["HT_PRORATA"] = p.AmountTtc;
                sans.Amounts["TVA_PRORATA"] = 0m;
                sans.Amounts["TTC"] = p.AmountTtc;
                yield return sans;
                yield break;
            }

            var total = shares.Sum(s => s.Ttc);
            var left = p.AmountTtc;
            for (var i = 0; i < shares.Count; i++)
            {
                var s = shares[i];
                // Each share gets its rounded part of the payment, and the last one takes what is
                // left, so the rows add up exactly. Example: 10.00 over three equal shares gives
                // 3.33, 3.33 and 3.34.
                var ttc = i == shares.Count - 1 ? left : Round(p.AmountTtc * s.Ttc / total);
                left -= ttc;
                var row = Make(family, p, ticket, p.ActivityDay, p.PaymentReceiptNumber, t?.ReportNumber, p.PaymentType, p.CustomerLogin, s.TaxRate, s.OperationCategory);
                var rate = Rate(s.TaxRate);
                var ht = ExcludingTax(ttc, rate);

                // Par facture, catégorie et taux, le HT est calculé sur le
                // cumul encaissé : chaque part prend l'écart avec le HT déjà
                // posé, pour que les arrondis retombent sur la vente.
                if (!string.IsNullOrEmpty(p.InvoiceNumber) && rate != 0m)
                {
                    // The rate is written in the invariant culture, so the key is stable across
                    // cultures; category and rate separate totals within one invoice.
                    var key = p.InvoiceNumber + "|" + s.OperationCategory + "|" + s.TaxRate.ToString(CultureInfo.InvariantCulture);
                    if (!_PaidShares.TryGetValue(key, out var paid))
                        _PaidShares[key] = paid = new decimal[2];
                    paid[0] += ttc;
                    // The HT of the running TTC total, minus the HT already posted, becomes this
                    // share's HT. The sum of posted HT then always equals the HT of the cumulative
                    // TTC.
                    var target = ExcludingTax(paid[0], rate);
                    ht = target - paid[1];
                    paid[1] = target;
                }

                row.Amounts["TTC_PRORATA"] = ttc;
                row.Amounts["HT_PRORATA"] = ht;
                row.Amounts["TVA_PRORATA"] = ttc - ht;
                row.Amounts["TTC"] = ttc;
                // `AmountTtc` is also written as a virtual field, holding the share's TTC rather
                // than the whole payment.
                row.Virtuals["AmountTtc"] = ttc;
                yield return row;
            }
        }
    }
}
