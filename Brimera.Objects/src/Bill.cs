using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    // Construit la vue facture : une section sans en-tête par défaut, une section par ticket en mensuel.
    // HT par taux = somme des TTC du taux ramenée hors taxe, arrondie au centime ;
    // TVA par taux = TTC du taux moins ce HT arrondi.
    public static class BillContentBuilder
    {
        // Remplit les totaux (TotalExcludingTax, TaxLines) à partir des lignes de fiche.
        // Le HT de chaque taux est arrondi au centime avant d'être sommé.
        public static void FillTotals(BillContent content, IEnumerable<SalesOrderDetail> details)
        {
            // Montant TTC par taux de TVA des lignes produit.
            var rates = details
                .GroupBy(d => d.TaxRate)
                .OrderBy(g => g.Key)
                .Select(g => new { Rate = g.Key, Ttc = g.Sum(d => d.TotalDue) })
                .ToList();

            // Each rate's net amount is rounded to the cent before the rates are summed, so the
            // invoice net total is always the exact sum of the per-rate lines printed in the VAT
            // breakdown. For example, 12.00 at 0.2 gives 10.00 net, and 5.50 at 0.055 gives
            // 5.2132, rounded to 5.21, so the total is 15.21. Summing first and rounding
            // afterwards could differ from the printed lines by a cent.
            content.TotalExcludingTax = rates.Sum(r => Math.Round(r.Ttc / (1m + (decimal)r.Rate), 2));
            // VAT is the TTC amount minus the rounded net, so net plus VAT equals the TTC exactly
            // for each rate, and the rounding remainder lands in the VAT. In the example above,
            // 5.50 - 5.21 = 0.29. The rate is a double cast to decimal, so a rate whose binary
            // value is not exact carries that small error into the division before rounding.
            content.TaxLines = rates.Select(r => new BillTaxLine
            {
                Rate = r.Rate,
                TotalDue = r.Ttc,
                Vat = r.Ttc - Math.Round(r.Ttc / (1m + (decimal)r.Rate), 2)
            }).ToList();
        }

        // Construit la fiche à partir des lignes d'un ticket ou des tickets d'un regroupement.
        // Mensuel = une section par ticket (origine de la ligne) précédée d'un en-tête ; sinon une seule section sans en-tête.
        public static BillContent Build(IEnumerable<SalesOrderDetail> details, bool isMonthly)
        {
            // The sequence is materialised once here because it is read several times: once for
            // the grouping and once again for the totals. An empty input gives no lines and no tax
            // lines, with a net total of 0.
            var all = details.ToList();
            var content = new BillContent();

            // Sections par ticket en mensuel, sinon une seule section
            var sections = isMonthly
                ? all.GroupBy(d => d.DataOrigin ?? "").Select(g => new { Key = g.Key, Lines = g.ToList() }).ToList()
                : new[] { new { Key = (string)null, Lines = all } }.ToList();

            // The monthly mode groups a null DataOrigin under "", so those lines get a header
            // whose Receipt is empty but are not counted as a ticket. In single-section mode the
            // key is null, so TicketCount is 0.
            content.TicketCount = sections.Count(g => !string.IsNullOrEmpty(g.Key));

            foreach (var g in sections)
            {
                // The header test is on null, not on empty. A monthly group with an empty origin
                // therefore still gets a header line, while the single section never does.
                if (g.Key != null)
                {
                    // Date de la ligne la plus ancienne
                    content.Lines.Add(new BillContentLine
                    {
                        IsTicketHeader = true,
                        Receipt = g.Key,
                        Date = g.Lines.Min(d => d.CreateDate),
                        Amount = g.Lines.Sum(d => d.TotalDue)
                    });
                }
                // Detail lines follow their header in input order. The grouping keeps the order in
                // which each origin first appears, and the order of lines within it.
                foreach (var d in g.Lines)
                {
                    // A line that has a parent detail is flagged as an option. Its amount is still
                    // its own TotalDue, so header amounts and totals include the options.
                    content.Lines.Add(new BillContentLine
                    {
                        Qty = d.Qty,
                        Name = d.Name,
                        IsOption = d.ParentSalesOrderDetailId.HasValue,
                        // Prix unitaire via SalesOrderDetail
                        UnitPrice = d.UnitPrice,
                        // Total dû de la ligne
                        Amount = d.TotalDue
                    });
                }
            }

            // The totals are taken over all lines regardless of sections, so they do not depend on
            // isMonthly.
            FillTotals(content, all);
            return content;
        }
    }

    /// <summary>
    /// Demande d'édition d'une fiche.
    /// </summary>
    [DataContract]
    public class BillOutputRequest : BillOutputOptions
    {
        /// <summary>Ticket de la fiche demandée.</summary>
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>
        /// Année de la fiche archivée demandée. Champ facultatif, émis seulement pour l'édition d'une fiche archivée.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ArchiveYear { get; set; }

        /// <summary>Mois de la fiche archivée demandée, 1..12 ; null = année entière.</summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ArchiveMonth { get; set; }
    }

    /// <summary>
    /// Tableau de bord de facturation de l'écran Factures.
    /// </summary>
    [DataContract]
    public sealed class BillDashboard
    {
        /// <summary>Total de l'encours non payé (factures, Mois facturés).</summary>
        [DataMember]
        public decimal Outstanding { get; private set; }

        /// <summary>Nombre de documents de l'encours.</summary>
        [DataMember]
        public int OutstandingCount { get; private set; }

        /// <summary>Total des documents en retard.</summary>
        [DataMember]
        public decimal OverdueAmount { get; private set; }

        /// <summary>Nombre de documents en retard.</summary>
        [DataMember]
        public int OverdueCount { get; private set; }

        /// <summary>Documents non payés à relancer.</summary>
        [DataMember]
        public int ToRemindCount { get; private set; }

        /// <summary>
        /// Calcule le tableau de bord sur les documents fournis : l'encours regroupe les factures et Mois facturés
        /// non payés ou en retard ; les documents inclus dans un Mois facturé
        /// (<see cref="BillDocument.IsInMonthlyInvoice"/>) en sont exclus, comme les Avoirs et les acomptes.
        /// </summary>
        public static BillDashboard Compute(IEnumerable<BillDocument> documents)
        {
            var dashboard = new BillDashboard();
            // A null collection is treated as empty and gives a dashboard with every total at
            // zero.
            foreach (var doc in documents ?? new BillDocument[0])
            {
                // Only invoices and monthly invoices count. Credit notes, deposit invoices and
                // deposit credit notes are ignored.
                if (doc.Kind != EBillDocumentKind.Invoice && doc.Kind != EBillDocumentKind.MonthlyInvoice) continue;
                // A document included in a monthly invoice is skipped so its amount is not counted
                // twice: the carrying monthly invoice already covers it.
                if (doc.IsInMonthlyInvoice) continue;
                // Paid, refunded and in-monthly states leave the outstanding amount. Only Unpaid
                // and Overdue add to it.
                if (doc.State != EBillDocumentState.Unpaid && doc.State != EBillDocumentState.Overdue) continue;

                // The outstanding amount adds up Remaining, not TotalDue, so part-payments reduce
                // it.
                dashboard.Outstanding += doc.Remaining;
                dashboard.OutstandingCount++;
                // Overdue is a subset of the outstanding amount: an overdue document counts in
                // both totals.
                if (doc.State == EBillDocumentState.Overdue)
                {
                    dashboard.OverdueAmount += doc.Remaining;
                    dashboard.OverdueCount++;
                }
                // The reminder count relies on ReminderDue as set by the server, and only among
                // documents already kept by the filters above.
                if (doc.ReminderDue) dashboard.ToRemindCount++;
            }
            return dashboard;
        }
    }

    /// <summary>
    /// Un document de facturation sur l'écran Factures.
    /// </summary>
    [DataContract]
    public class BillDocument
    {
        /// <summary>Numéro d'un document tel qu'imprimé sur un titre de paiement : en majuscules.</summary>
        public static string TitleNumber(string billNumber) => (billNumber ?? string.Empty).ToUpperInvariant();

        /// <summary>Identifiant du document.</summary>
        [DataMember]
        public Guid SalesOrderBillId { get; set; }

        /// <summary>Identifiant du ticket.</summary>
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>Numéro du document.</summary>
        [DataMember]
        public string BillNumber { get; set; }

        /// <summary>Numéro du ticket source.</summary>
        [DataMember]
        public string ReceiptNumber { get; set; }

        /// <summary>Famille du document.</summary>
        [DataMember]
        public EBillDocumentKind Kind { get; set; }

        /// <summary>Date d'émission.</summary>
        [DataMember]
        public DateTime BillDate { get; set; }

        /// <summary>Date d'échéance, null si aucune.</summary>
        [DataMember]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// Date d'échéance telle qu'imprimée, selon que le document est payé ou non. Null si pas d'échéance.
        /// </summary>
        public DateTime? PrintedDueDate => DueDate.HasValue ? PaymentTerms.PrintedDueDate(State == EBillDocumentState.Paid, BillDate, DueDate.Value) : null;

        /// <summary>Client bien identifié de la fiche, null sinon.</summary>
        [DataMember]
        public Guid? CustomerId { get; set; }

        /// <summary>Client : société pour un client de société, sinon le client.</summary>
        [DataMember]
        public string CustomerName { get; set; }

        /// <summary>Total du document.</summary>
        [DataMember]
        public decimal TotalDue { get; set; }

        /// <summary>Montant payé.</summary>
        [DataMember]
        public decimal Paid { get; set; }

        /// <summary>Reste à payer.</summary>
        [DataMember]
        public decimal Remaining { get; set; }

        /// <summary>État calculé à la lecture.</summary>
        [DataMember]
        public EBillDocumentState State { get; set; }

        /// <summary>Date/heure du dernier rappel sauvegardé, null si jamais rappelé.</summary>
        [DataMember]
        public DateTime? LastReminderDate { get; set; }

        /// <summary>Calculé côté serveur : vrai si un rappel est à faire.</summary>
        [DataMember]
        public bool ReminderDue { get; set; }

        /// <summary>Numéro du Mois facturé incluant le document, null si non inclus.</summary>
        [DataMember]
        public string MonthlyInvoiceNumber { get; set; }

        /// <summary>
        /// Regroupement du Mois facturé incluant le document, vide si non inclus.
        /// </summary>
        [DataMember]
        public string MonthlyInvoiceGroup { get; set; }

        /// <summary>Vrai dès que le document est dans un Mois facturé (regroupement renseigné).</summary>
        public bool IsInMonthlyInvoice => !string.IsNullOrEmpty(MonthlyInvoiceGroup);

        /// <summary>Année d'une fiche archivée, null si fiche vivante.</summary>
        [DataMember]
        public int? ArchiveYear { get; set; }

        /// <summary>Mois d'une fiche archivée, null = archivage annuel ou fiche vivante.</summary>
        [DataMember]
        public int? ArchiveMonth { get; set; }

        /// <summary>Vrai si la fiche est archivée.</summary>
        public bool IsArchived => ArchiveYear.HasValue || ArchiveMonth.HasValue;

        /// <summary>
        /// Famille d'un document à partir de sa valeur brute ou des drapeaux du ticket source.
        /// </summary>
        public static EBillDocumentKind KindOf(string billKind, bool isNegativeTicket, bool isDepositTicket, bool isAdvanceTicket, bool isMonthlyInvoice)
        {
            // Deposit tickets and advance tickets both follow the deposit path in the signature.
            // The negative flag takes precedence, so a negative deposit ticket becomes a credit
            // note.
            var kind = BillSignatureTypes.Of(billKind, isNegativeTicket, isDepositTicket || isAdvanceTicket);
            // A credit note is a deposit credit note when its source is a deposit ticket or when
            // its raw value is AVOIR_ACOMPTE, whatever the case. A negative advance ticket that is
            // not a deposit stays a plain credit note.
            if (kind == BillSignatureTypes.Avoir) return (isDepositTicket || string.Equals(billKind, BillSignatureTypes.AvoirAcompteKind, StringComparison.OrdinalIgnoreCase)) ? EBillDocumentKind.DepositCreditNote : EBillDocumentKind.CreditNote;
            // The deposit invoice is only reached when the document is not a credit note.
            if (kind == BillSignatureTypes.Acompte) return EBillDocumentKind.DepositInvoice;
            // The monthly flag is only checked for ordinary invoices. It never turns a credit note
            // or a deposit into a monthly invoice.
            return isMonthlyInvoice ? EBillDocumentKind.MonthlyInvoice : EBillDocumentKind.Invoice;
        }

        /// <summary>
        /// Vrai pour un ticket non négatif, de type Ticket ou sans type, rattaché à un Mois facturé.
        /// </summary>
        public static bool IsTicketInMonthlyInvoice(string documentType, bool isNegativeTicket, string billGroupNumber) =>
            !isNegativeTicket && !string.IsNullOrEmpty(billGroupNumber) && (string.IsNullOrEmpty(documentType) || documentType == "Ticket");

        /// <summary>Message de refus de supprimer un ticket dans un Mois facturé.</summary>
        public static string InMonthlyInvoiceRefusal(string billGroupNumber) => "TICKET DÉJÀ DANS LA FACTURE DU MOIS " + billGroupNumber + " : SA FACTURE EST CELLE DU MOIS";

        /// <summary>
        /// État d'un ticket facturé DANS un Mois facturé : suit le Mois facturé porteur — en attente tant qu'il
        /// n'est pas réglé, Payé/Remboursé dès lors qu'il l'est.
        /// </summary>
        public static EBillDocumentState StateInMonthlyInvoice(EBillDocumentState monthlyInvoiceState)
        {
            // A ticket inside a monthly invoice takes its state from the monthly invoice that
            // carries it. It is never shown as overdue itself.
            switch (monthlyInvoiceState)
            {
                case EBillDocumentState.Paid:
                    return EBillDocumentState.Paid;
                case EBillDocumentState.Refunded:
                    return EBillDocumentState.Refunded;
                case EBillDocumentState.Unpaid:
                // An overdue monthly invoice is reported as plain Unpaid on the ticket it
                // includes.
                case EBillDocumentState.Overdue:
                    return EBillDocumentState.Unpaid;
                // Any other state of the monthly invoice, including None, leaves the ticket marked
                // as InMonthlyInvoice.
                default:
                    return EBillDocumentState.InMonthlyInvoice;
            }
        }

        /// <summary>
        /// État d'un document à partir de ses verrous et soldes.
        /// </summary>
        public static EBillDocumentState StateOf(EBillDocumentKind kind, bool refunded, bool inMonthlyInvoice, bool awaitsPayment, decimal remaining, DateTime? dueDate, DateTime today)
        {
            // The order of the checks decides the state. Credit notes come first and never get a
            // payment state, even when refunded.
            if (kind == EBillDocumentKind.CreditNote || kind == EBillDocumentKind.DepositCreditNote) return EBillDocumentState.None;
            // A refund comes before inclusion in a monthly invoice and before the balance checks.
            if (refunded) return EBillDocumentState.Refunded;
            // Une facture incluse dans un Mois facturé n'a plus d'état propre pour l'opérateur :
            // elle n'apparaît ni dans l'encours, ni en retard, ni à relancer.
            if (inMonthlyInvoice) return EBillDocumentState.InMonthlyInvoice;
            // A document that does not await payment is Paid whatever is left to pay, and so is a
            // zero or negative remainder, whether or not it is past due.
            if (!awaitsPayment || remaining <= 0m) return EBillDocumentState.Paid;
            // Only the date parts are compared, so a document is overdue from the day after its
            // due date. Without a due date a document is never overdue.
            if (dueDate.HasValue && dueDate.Value.Date < today.Date) return EBillDocumentState.Overdue;
            return EBillDocumentState.Unpaid;
        }
    }

    /// <summary>
    /// Filtre de l'écran Factures.
    /// </summary>
    [DataContract]
    public class BillDocumentFilter
    {
        /// <summary>Début inclus.</summary>
        [DataMember]
        public DateTime Begin { get; set; }

        /// <summary>Fin incluse.</summary>
        [DataMember]
        public DateTime End { get; set; }

        /// <summary>Types de document recherchés ; vide = tous.</summary>
        [DataMember]
        public EBillDocumentKind[] Kinds { get; set; }

        /// <summary>Client.</summary>
        [DataMember]
        public Guid? CustomerId { get; set; }

        /// <summary>États recherchés ; vide = tous.</summary>
        [DataMember]
        public EBillDocumentState[] States { get; set; }

        /// <summary>Numéro recherché ; vide = pas de filtre.</summary>
        [DataMember]
        public string Number { get; set; }

        /// <summary>Limite du nombre de lignes ; null = pas de limite.</summary>
        [DataMember]
        public int? MaxCount { get; set; }

        /// <summary>N'afficher que les documents non soldés.</summary>
        [DataMember]
        public bool OpenOnly { get; set; }
    }

    /// <summary>
    /// Demande de fiche par regroupement de tickets pour le compte d'un client.
    /// </summary>
    [DataContract]
    public class BillGroupCreateRequest
    {
        /// <summary>Tickets du regroupement.</summary>
        [DataMember]
        public Guid[] SalesOrderIds { get; set; }

        /// <summary>Login du client pour qui facturer.</summary>
        [DataMember]
        public string CustomerLogin { get; set; }

        /// <summary>Login de l'opérateur facturation.</summary>
        [DataMember]
        public string UserLogin { get; set; }

        /// <summary>Nom machine du poste de facturation.</summary>
        [DataMember]
        public string PosMachineName { get; set; }

        /// <summary>Encaissements immédiats du regroupement.</summary>
        [DataMember]
        public SalesOrderPayment[] ImmediatePayments { get; set; }
    }

    /// <summary>
    /// Demande de régénération d'un regroupement.
    /// </summary>
    [DataContract]
    public class BillGroupRegenerateRequest
    {
        /// <summary>Ticket tête du regroupement à régénérer.</summary>
        [DataMember]
        public Guid BillGroupSalesOrderId { get; set; }

        /// <summary>Login de l'opérateur facturation.</summary>
        [DataMember]
        public string UserLogin { get; set; }

        /// <summary>Nom machine du poste de facturation.</summary>
        [DataMember]
        public string PosMachineName { get; set; }
    }

    /// <summary>
    /// Demande des tickets et regroupements d'un client pour l'année ou l'année et le mois donnés.
    /// </summary>
    [DataContract]
    public class CustomerSalesOrdersByYearRequest
    {
        /// <summary>Identifiant du client.</summary>
        [DataMember]
        public Guid CustomerId { get; set; }

        /// <summary>Année calendaire.</summary>
        [DataMember]
        public int Year { get; set; }

        /// <summary>Mois attendu, null pour l'année entière.</summary>
        [DataMember]
        public int? Month { get; set; }
    }

    /// <summary>
    /// Demande de marquage comme facturées d'une ou plusieurs lignes existantes.
    /// </summary>
    [DataContract]
    public class MarkBilledRequest
    {
        /// <summary>Lignes à marquer.</summary>
        [DataMember]
        public Guid[] SalesOrderIds { get; set; }

        /// <summary>Référence de facturation saisie par l'opérateur.</summary>
        [DataMember]
        public string BillingReference { get; set; }
    }

    /// <summary>
    /// Résultat du marquage : compte des lignes marquées, des lignes déjà marquées, et refus.
    /// </summary>
    [DataContract]
    public class MarkBilledResult
    {
        /// <summary>Lignes de détail réellement marquées par la requête.</summary>
        [DataMember]
        public int MarkedLineCount { get; set; }

        /// <summary>Lignes déjà marquées, laissées sans modification.</summary>
        [DataMember]
        public int AlreadyBilledLineCount { get; set; }

        /// <summary>Lignes non marquables.</summary>
        [DataMember]
        public BilledRefusal[] Refusals { get; set; }
    }

    /// <summary>
    /// Ligne non marquable.
    /// </summary>
    [DataContract]
    public class BilledRefusal
    {
        /// <summary>Ligne refusée.</summary>
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>Référence déjà en place.</summary>
        [DataMember]
        public string ExistingReference { get; set; }
    }

    /// <summary>
    /// Demande des encaissements de factures sur une période ; sans client, tous les clients.
    /// </summary>
    [DataContract]
    public class InvoicePaymentsRequest
    {
        /// <summary>Début de période inclus, date de règlement.</summary>
        [DataMember]
        public DateTime From { get; set; }

        /// <summary>Fin de période incluse, date de règlement ; null = ouverte.</summary>
        [DataMember]
        public DateTime? To { get; set; }

        /// <summary>Client pour restreindre la requête ; null = tous les clients.</summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid? CustomerId { get; set; }
        
        /// <summary>Numéro de facture pour restreindre la requête ; null = toutes les factures.</summary>
        [DataMember(EmitDefaultValue = false)]
        public string InvoiceNumber { get; set; }
    }

    /// <summary>
    /// Encaissements de factures.
    /// </summary>
    [DataContract]
    public class InvoicePaymentsResult
    {
        /// <summary>
        /// Encaissements de factures et leurs annulations.
        /// </summary>
        [DataMember]
        public InvoicePayment[] Payments { get; set; }
    }

    /// <summary>
    /// Un encaissement de facture.
    /// </summary>
    [DataContract]
    public class InvoicePayment
    {
        /// <summary>Identifiant de l'encaissement.</summary>
        [DataMember]
        public Guid SalesOrderPaymentId { get; set; }

        /// <summary>Numéro de la facture réglée.</summary>
        [DataMember]
        public string InvoiceNumber { get; set; }

        /// <summary>Type de l'encaissement.</summary>
        [DataMember]
        public string PaymentType { get; set; }

        /// <summary>Date de règlement.</summary>
        [DataMember]
        public DateTime PaymentDate { get; set; }

        /// <summary>Montant TTC signé.</summary>
        [DataMember]
        public decimal AmountTtc { get; set; }

        /// <summary>Client bien identifié.</summary>
        [DataMember]
        public Guid? CustomerId { get; set; }

        /// <summary>Numéro du ticket source.</summary>
        [DataMember]
        public string ReceiptNumber { get; set; }

        /// <summary>Non nul pour une annulation : encaissement annulé.</summary>
        [DataMember]
        public Guid? ReversesSalesOrderPaymentId { get; set; }

        /// <summary>Vrai si l'encaissement a été enregistré depuis un ticket.</summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsTicketPayment { get; set; }
    }

    /// <summary>
    /// Affectation d'un montant à un ticket d'un regroupement facturé.
    /// </summary>
    [DataContract]
    public class AllocatedAmount
    {
        /// <summary>Identifiant.</summary>
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>Montant.</summary>
        [DataMember]
        public decimal AmountTtc { get; set; }
    }

    /// <summary>
    /// Document de facturation poussé vers la GestionCommerciale.
    /// </summary>
    [DataContract]
    public class BillingDocumentPush
    {
        /// <summary>Version du contrat figée pour ce modèle.</summary>
        public const int CurrentContractVersion = 1;

        /// <summary>Version du contrat du document.</summary>
        [DataMember]
        public int ContractVersion { get; set; }

        /// <summary>Type du document : FACTURE ou AVOIR.</summary>
        [DataMember]
        public string Kind { get; set; }

        /// <summary>Numéro du document.</summary>
        [DataMember]
        public string DocumentNumber { get; set; }

        /// <summary>Date d'émission.</summary>
        [DataMember]
        public DateTime IssueDate { get; set; }

        /// <summary>Numéro du ticket source.</summary>
        [DataMember]
        public string TicketNumber { get; set; }

        /// <summary>Numéro de commande.</summary>
        [DataMember]
        public string OrderNumber { get; set; }

        /// <summary>Devise ISO.</summary>
        [DataMember]
        public string Currency { get; set; }

        /// <summary>Signature numérique du document, le cas échéant.</summary>
        [DataMember]
        public string DigitalSignature { get; set; }

        /// <summary>Vendeur : le magasin.</summary>
        [DataMember]
        public BusinessEntityHeader Seller { get; set; }

        /// <summary>Client bien identifié.</summary>
        [DataMember]
        public BillingCustomer Customer { get; set; }

        /// <summary>Acompte du document.</summary>
        [DataMember]
        public AdvanceInvoice Advance { get; set; }

        /// <summary>Tickets du document.</summary>
        [DataMember]
        public BillingTicket[] Tickets { get; set; }

        /// <summary>
        /// Date d'échéance du règlement (cf. <see cref="PaymentTerms"/>), null si aucune.
        /// </summary>
        [DataMember]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// Données du dernier ticket du document au moment de son push.
        /// </summary>
        [DataMember]
        public SalesOrderObjectData FinalTicket { get; set; }

        /// <summary>Acomptes encaissés et déduits par cette facture. Null ou vide quand aucun acompte n'est déduit.</summary>
        [DataMember]
        public BillingAdvanceUsed[] AdvancesUsed { get; set; }

        // Les champs ci-dessous restent absents du JSON quand ils sont vides (DefaultValueHandling.Ignore).

        /// <summary>Zone légale libre du pied de document.</summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
        public string LegalFooter { get; set; }

        /// <summary>Franchise en base de TVA (art. 293 B du CGI).</summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
        public bool VatFranchise { get; set; }

        /// <summary>Mentions à porter sur le document.</summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
        public string[] Mentions { get; set; }

        /// <summary>Numéro de la facture d'origine, le cas échéant.</summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
        public string OriginBillNumber { get; set; }

        /// <summary>Date de la facture d'origine, le cas échéant.</summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty(DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
        public DateTime? OriginBillDate { get; set; }
    }

    /// <summary>
    /// Client bien identifié du document.
    /// </summary>
    [DataContract]
    public class BillingCustomer
    {
        /// <summary>Raison sociale.</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>SIREN a 9 chiffres.</summary>
        [DataMember]
        public string Siren { get; set; }

        /// <summary>SIRET a 14 chiffres.</summary>
        [DataMember]
        public string Siret { get; set; }

        /// <summary>N° de TVA intracommunautaire du client, le cas échéant.</summary>
        [DataMember]
        public string VatNumber { get; set; }

        /// <summary>Code NAF / APE du client.</summary>
        [DataMember]
        public string Naf { get; set; }

        /// <summary>Adresse du siège, ligne 1.</summary>
        [DataMember]
        public string AddressLine1 { get; set; }

        /// <summary>Adresse du siège, ligne 2.</summary>
        [DataMember]
        public string AddressLine2 { get; set; }

        /// <summary>Code postal de l'adresse du siège.</summary>
        [DataMember]
        public string PostalCode { get; set; }

        /// <summary>Ville de l'adresse du siège.</summary>
        [DataMember]
        public string City { get; set; }

        /// <summary>Pays de l'adresse du siège.</summary>
        [DataMember]
        public string Country { get; set; }

        /// <summary>Contact nominatif du client facturé.</summary>
        [DataMember]
        public string ContactName { get; set; }
    }

    /// <summary>
    /// Un ticket du document : un push porte un ou plusieurs tickets.
    /// </summary>
    [DataContract]
    public class BillingTicket
    {
        /// <summary>Identifiant du ticket source.</summary>
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>Numéro du ticket.</summary>
        [DataMember]
        public string ReceiptNumber { get; set; }

        /// <summary>Date de clôture du ticket.</summary>
        [DataMember]
        public DateTime ClosedDate { get; set; }

        /// <summary>Montants TTC par taux de TVA du ticket.</summary>
        [DataMember]
        public BillingRate[] Rates { get; set; }
    }

    /// <summary>
    /// Montant d'un taux de TVA d'un ticket.
    /// </summary>
    [DataContract]
    public class BillingRate
    {
        /// <summary>Catégorie d'opération TVA.</summary>
        [DataMember]
        public int OperationCategory { get; set; }

        /// <summary>Taux de TVA.</summary>
        [DataMember]
        public double TaxRate { get; set; }

        /// <summary>Montant TTC.</summary>
        [DataMember]
        public decimal AmountTtc { get; set; }
    }

    /// <summary>
    /// Acompte déduit sur la facture : montant TTC, date, numéro de ticket.
    /// </summary>
    [DataContract]
    public class BillingAdvanceUsed
    {
        /// <summary>Numéro de la facture d'acompte, le cas échéant.</summary>
        [DataMember]
        public string BillNumber { get; set; }

        /// <summary>Date d'émission de la facture d'acompte.</summary>
        [DataMember]
        public DateTime BillDate { get; set; }

        /// <summary>Numéro du ticket acompte.</summary>
        [DataMember]
        public string AdvanceTicketNumber { get; set; }

        /// <summary>Montant TTC de l'acompte.</summary>
        [DataMember]
        public decimal AmountTtc { get; set; }

        /// <summary>Vrai si l'acompte est déduit dans les lignes de la facture.</summary>
        [DataMember(EmitDefaultValue = false)]
        public bool DeductedInLines { get; set; }
    }

    /// <summary>
    /// Accusé de réception du push.
    /// </summary>
    [DataContract]
    public class BillingDocumentPushResult
    {
        /// <summary>Identifiant de la demande côté GestionCommerciale.</summary>
        [DataMember]
        public Guid RequestId { get; set; }

        /// <summary>Statut immédiat de la demande.</summary>
        [DataMember]
        public string Status { get; set; }

        /// <summary>Vrai si le document était déjà connu de GestionCommerciale à la réception.</summary>
        [DataMember]
        public bool IsDuplicate { get; set; }
    }

    /// <summary>
    /// Clé d'un document à interroger côté GestionCommerciale : la paire numéro + type.
    /// </summary>
    [DataContract]
    public class BillingDocumentKey
    {
        /// <summary>Type du document : FACTURE ou AVOIR.</summary>
        [DataMember]
        public string Kind { get; set; }

        /// <summary>Numéro du document.</summary>
        [DataMember]
        public string DocumentNumber { get; set; }
    }

    /// <summary>
    /// Demande d'état des documents côté GestionCommerciale.
    /// </summary>
    [DataContract]
    public class BillingDocumentStatusRequest
    {
        /// <summary>Documents à interroger.</summary>
        [DataMember]
        public BillingDocumentKey[] Documents { get; set; }
    }

    /// <summary>
    /// État suivi d'un document de facturation côté GestionCommerciale.
    /// </summary>
    [DataContract]
    public class BillingDocumentStatus
    {
        /// <summary>Type du document envoyé (FACTURE ou AVOIR).</summary>
        [DataMember]
        public string Kind { get; set; }

        /// <summary>Numéro du document, clé avec <see cref="Kind"/>.</summary>
        [DataMember]
        public string DocumentNumber { get; set; }

        /// <summary>Identifiant de la demande côté GestionCommerciale.</summary>
        [DataMember]
        public Guid? RequestId { get; set; }

        /// <summary>État suivi tel que retourné par GestionCommerciale.</summary>
        [DataMember]
        public string Status { get; set; }

        /// <summary>Étape de facturation en cours côté GestionCommerciale.</summary>
        [DataMember]
        public string BillingStage { get; set; }

        /// <summary>État de télétransmission côté GestionCommerciale.</summary>
        [DataMember]
        public string PaStatus { get; set; }

        /// <summary>Vrai quand le document est parti vers le partenaire agréé (PA).</summary>
        [DataMember]
        public bool IsSentToPa { get; set; }

        /// <summary>Date de départ vers le PA, le cas échéant.</summary>
        [DataMember]
        public DateTime? SentToPaAt { get; set; }

        /// <summary>Référence PA, le cas échéant.</summary>
        [DataMember]
        public string PaReference { get; set; }

        /// <summary>Message d'erreur retourné par la GestionCommerciale.</summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>Horodatage de la dernière mise à jour d'état.</summary>
        [DataMember]
        public DateTime UpdatedAt { get; set; }
    }

    /// <summary>
    /// Demande du PDF d'une fiche, éventuellement archivée.
    /// </summary>
    [DataContract]
    public class BillPdfRequest
    {
        /// <summary>Identifiant du ticket source.</summary>
        [DataMember]
        public Guid SalesOrderId { get; set; }

        /// <summary>Login de l'opérateur.</summary>
        [DataMember]
        public string UserLogin { get; set; }

        /// <summary>Nom machine du poste de facturation.</summary>
        [DataMember]
        public string PosMachineName { get; set; }

        /// <summary>Année de la fiche archivée demandée, facultative : émise seulement pour une fiche archivée.</summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ArchiveYear { get; set; }

        /// <summary>Mois de la fiche archivée, 1..12 ; null = année entière.</summary>
        [DataMember(EmitDefaultValue = false)]
        public int? ArchiveMonth { get; set; }
    }

    /// <summary>
    /// Types de signature des documents de facturation.
    /// </summary>
    public static class BillSignatureTypes
    {
        //============================================//
        //               Signatures                   //
        //============================================//
        public const string Facture = "FACTURE";
        /// <summary>
        /// Acompte and AcompteKind have the same value, and so do Avoir and AvoirKind. Callers
        /// compare the returned signature with Avoir and Acompte, so these values must stay in
        /// step.
        /// </summary>
        public const string Acompte = "ACOMPTE";
        public const string Avoir = "AVOIR";
        public const string Proforma = "PROFORMA";

        /// <summary>Valeur portée par le ticket acompte.</summary>
        public const string AcompteKind = "ACOMPTE";

        /// <summary>Valeur portée par l'avoir d'acompte.</summary>
        public const string AvoirAcompteKind = "AVOIR_ACOMPTE";
        public const string AvoirKind = "AVOIR";

        /// <summary>
        /// Signature d'un document à partir de sa valeur brute ou des drapeaux portés par le
        /// ticket source : avoir (négatif) d'abord, acompte sinon, facture à défaut.
        /// </summary>
        public static string Of(string kind, bool isNegativeTicket, bool isAdvanceTicket)
        {
            // Credit-note tests come first, so a negative ticket or an AVOIR value wins over any
            // advance flag. The raw value is matched without regard to case, and a null value
            // matches nothing.
            if (isNegativeTicket || string.Equals(kind, AvoirAcompteKind, StringComparison.OrdinalIgnoreCase) || string.Equals(kind, AvoirKind, StringComparison.OrdinalIgnoreCase)) return Avoir;
            if (isAdvanceTicket || string.Equals(kind, AcompteKind, StringComparison.OrdinalIgnoreCase)) return Acompte;
            // Any other value, including PROFORMA or an unknown string, falls back to FACTURE when
            // no flag is set.
            return Facture;
        }
    }
}
