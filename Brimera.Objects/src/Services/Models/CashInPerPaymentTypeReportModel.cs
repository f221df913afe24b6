/*
 * Turns a flat list of cash-in payment lines into a printable report of collected payments. The
 * constructor filters, groups and sums the lines into per-payment-type rows and a set of treasury
 * totals: advances, credit notes, gift cards, to-invoice, customer accounts and cash. It then
 * calls BuildLineItems once to fill LineItems with the total, the per-type rows and the treasury
 * blocks. When a CashDrawerInput with a ticket total is given, AddTicketToCollectedLines and
 * AddTicketNote also add a reconciliation block, and AddDetail and AddNote set the layout of each
 * row they add. Items are produced only inside the constructor, so changing Drawer or a total
 * afterwards leaves LineItems as they were until ToTextItems turns them into text.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models
{
    /// <summary>
    /// Report model whose totals are all derived from the lines passed to the constructor; the
    /// totals stay publicly settable, but setting them does not rebuild the line items.
    /// </summary>
    public class CashInPerPaymentTypeReportModel : ReportModelBase
  {
    /// <summary>
    /// Optional subtitle printed bold under the title; when null or empty no subtitle line is
    /// emitted.
    /// </summary>
    private string _Description;

    /// <summary>
    /// Sum of Value over every input line, special payment types included; 0 when the list is
    /// empty.
    /// </summary>
    public decimal TotalValue { get; set; }
    /// <summary>
    /// Sum of ValueCashIn over every input line; TotalTresorieValue subtracts
    /// TotalCommonCashInValue from it, so 600 collected with 500 of ordinary sales gives 100.
    /// </summary>
    public decimal TotalCashInValue { get; set; }
    /// <summary>
    /// Sum of ValueCashIn over CommonCashInSalesOrderLines only, i.e. lines whose payment type is
    /// not in PaymentType.SpecialPaymentTypeLabels; this is the figure printed as TOTAL.
    /// </summary>
    public decimal TotalCommonCashInValue { get; set; }

    /// <summary>
    /// Part de la trésorerie : différence entre total encaissé et total des règlements ventes
    /// </summary>
    public decimal TotalTresorieValue => TotalCashInValue - TotalCommonCashInValue;

    /// <summary>
    /// Tip and final excess totals over all input lines; each is printed as a detail under TOTAL
    /// only when non-zero, and both also enter the reconciliation deltas.
    /// </summary>
    public decimal TotalTipValue { get; set; }
    public decimal TotalFinalExcessValue { get; set; }
    /// <summary>
    /// One aggregated line per ordinary payment type in alphabetical order; it stays null only when
    /// the parameterless constructor is used.
    /// </summary>
    public List<CashInSalesOrderLine> CommonCashInSalesOrderLines { get; set; }

    /// <summary>
    /// Indique si au moins une opération de trésorerie est présente dans ce rapport.
    /// Permet de ne pas afficher vainement le bloc TRÉSORERIE.
    /// </summary>
    public bool HasTresorieData =>
      TotalInAVANCE != 0 || TotalOutAVANCE != 0 ||
      TotalInAVOIR != 0 || TotalOutAVOIR != 0 ||
      TotalInCARTE_KDO != 0 || TotalOutCARTE_KDO != 0 ||
      TotalInA_FACTURER != 0 || TotalOutA_FACTURER != 0 ||
      TotalInCL != 0 || TotalOutCL != 0;

    /// <summary>
    /// Out is the negated sum of ValueCashIn over out-advance lines, so lines of -50 and -30 give
    /// 80; TotalAVANCE is In minus Out, as are the other derived pair totals below.
    /// </summary>
    public decimal TotalOutAVANCE { get; set; }
    public decimal TotalInAVANCE { get; set; }
    public decimal TotalAVANCE => TotalInAVANCE - TotalOutAVANCE;

    /// <summary>
    /// Out takes every gift-card emission line whatever its payment type, while In only counts
    /// lines whose payment type is the CARTE KDO label.
    /// </summary>
    public decimal TotalOutCARTE_KDO { get; set; }
    public decimal TotalInCARTE_KDO { get; set; }
    /// <summary>Montant des cartes cadeaux utilisées converti en monnaie d'avoir (sans geste commercial).</summary>
    public decimal TotalCARTE_KDOChange { get; set; }
    public decimal TotalCARTE_KDO => TotalInCARTE_KDO - TotalOutCARTE_KDO;

    /// <summary>
    /// In counts accept-credit-note, payment and negative-payment operations only when the payment
    /// type is the AVOIR label; Out is the negated sum of every emitted credit note line, whatever
    /// its payment type.
    /// </summary>
    public decimal TotalInAVOIR { get; set; }
    public decimal TotalOutAVOIR { get; set; }
    public decimal TotalAVOIR => TotalInAVOIR - TotalOutAVOIR;

    /// <summary>
    /// Split by the sign of Value rather than by operation type: Value above 0 goes to In, below 0
    /// to Out (negated), and lines with Value exactly 0 are counted in neither.
    /// </summary>
    public decimal TotalInA_FACTURER { get; set; }
    public decimal TotalOutA_FACTURER { get; set; }
    public decimal TotalA_FACTURER => TotalInA_FACTURER - TotalOutA_FACTURER;

    /// <summary>
    /// Both sides require the CL payment label; In adds in-account, payment and negative-payment
    /// operations, Out is the negated sum of out-account operations.
    /// </summary>
    public decimal TotalInCL { get; set; }
    public decimal TotalOutCL { get; set; }
    public decimal TotalCL => TotalInCL - TotalOutCL;

    /// <summary>
    /// TotalESP_RM sums money-back cash lines and TotalESP_PAY is every cash line minus that, so
    /// cash lines of 120 and a money-back line of -20 give RM -20 and PAY 120.
    /// </summary>
    public decimal TotalESP_RM { get; set; }
    public decimal TotalESP_PAY { get; set; }

    /// <summary>Contexte caisse optionnel : si renseigne, le rapport affiche le detail du
    /// fond de caisse pour le liquide et le rapprochement avec le total du ticket.</summary>
    public CashDrawerInput Drawer { get; set; }

    /// <summary>
    /// Drawer context supplied by the caller; the report only reads these values and computes none
    /// of them.
    /// </summary>
    public class CashDrawerInput
    {
      /// <summary>
      /// When null, AddDrawerLines prints no cash fund detail at all, even if CashFundIn or
      /// CashFundOut are non-zero.
      /// </summary>
      public decimal? CashFundInitial { get; set; }
      /// <summary>
      /// CashFundIn and CashFundOut are added as stored to the expected cash figure, so their sign
      /// decides whether they raise or lower it.
      /// </summary>
      public decimal CashFundIn { get; set; }
      public decimal CashFundOut { get; set; }

      /// <summary>Règlements de factures.</summary>
      public decimal InvoicePayments { get; set; }

      /// <summary>Total du ticket, s'il est défini. Sert à expliquer les différences
      /// avec les avances, cartes KDO et règlements de tickets antérieurs.</summary>
      public decimal? TotalTicket { get; set; }

      /// <summary>Part du ticket réglée en carte KDO (déjà réglée par la vente de cette carte).</summary>
      public decimal TicketGiftCards { get; set; }

      /// <summary>Dépôts sur comptes clients ce jour (déjà réglés).</summary>
      public decimal AccountDeposits { get; set; }

      /// <summary>Règlements de tickets antérieurs aujourd'hui (déjà réglés).</summary>
      public decimal SettlementsAlreadyDeclared { get; set; }

      /// <summary>Libellé descriptif de la facturation / vente payée du jour
      /// (ex : "Ventes payées le 20 mai" ou "Facturés du 01 au 15 mai").</summary>
      public string PaidSalesLabel { get; set; }
    }

    /// <summary>Encaissements hors tiroir : plateformes de livraison et saisies manuelles
    /// hors liquide. Ils ne liquident pas le fond de caisse.</summary>
    private static readonly string[] OutOfDrawerTypes =
      { "UBER EATS", "DELIVEROO", "WEB", "SUNDAY", "PAYDESK", "TF HOTEL", "CL",
        "A FACTURER", "AVANCE", "AJUST CL", "VIR", "DIVERS" };

    /// <summary>
    /// A type is out of drawer when it equals a listed code, equals the label GetPaymentTypeLabel
    /// gives for a code, or is accepted by PaymentType.IsAccountType, so both raw codes and display
    /// labels match.
    /// </summary>
    private static bool IsOutOfDrawer(string type) =>
      OutOfDrawerTypes.Any(code =>
        type == code || type == PaymentType.GetPaymentTypeLabel(code)) ||
      PaymentType.IsAccountType(type);

    /// <summary>
    /// Header text for the block a type falls in; BuildLineItems compares it with the previous
    /// row's block to know when to print a new header.
    /// </summary>
    private static string BlockOf(string type) =>
      IsOutOfDrawer(type) ? "HORS TIROIR" : "DANS LE TIROIR";

    /// <summary>
    /// Leaves every total at 0, CommonCashInSalesOrderLines and Drawer null, and does not call
    /// BuildLineItems.
    /// </summary>
    public CashInPerPaymentTypeReportModel() { }

    /// <summary>
    /// Shortcut with no drawer context, the default title and no description; per-type rows then
    /// stay alphabetical with no block headers.
    /// </summary>
    public CashInPerPaymentTypeReportModel(List<CashInSalesOrderLine> cashInSalesOrderLines)
        : this(cashInSalesOrderLines, null, null, null)
    {
    }

    /// <summary>
    /// Aggregation runs in a fixed order: per-type rows, then totals, then BuildLineItems, which
    /// must come last because it reads every computed value. cashInSalesOrderLines must not be
    /// null, since the LINQ calls on it would throw; an empty list gives all totals 0.
    /// </summary>
    public CashInPerPaymentTypeReportModel(
        List<CashInSalesOrderLine> cashInSalesOrderLines,
        CashDrawerInput drawer,
        string title = null,
        string description = null)
    {
      // Default title when none is given; the title is also reused as the label of the closing
      // line of the reconciliation block.
      Title = title ?? "REGLEMENTS ENCAISSES";
      _Description = description;
      Drawer = drawer;

      // Détail "Règlements ventes" : hors types de paiement spéciaux
      var specialTypeLabels = PaymentType.SpecialPaymentTypeLabels.ToList();
      // Groups by the PaymentType string and sums each amount; QtyInfo is the number of lines in
      // the group, so card payments of 10, 20 and 30 give one row with Value 60 and QtyInfo 3.
      CommonCashInSalesOrderLines = cashInSalesOrderLines
        .Where(it => specialTypeLabels.Contains(it.PaymentType) == false)
        .GroupBy(it => it.PaymentType)
        .Select(g => new CashInSalesOrderLine
        {
          PaymentType = g.Key,
          ValueCashIn = g.Select(it => it.ValueCashIn).DefaultIfEmpty().Sum(),
          Value = g.Select(it => it.Value).DefaultIfEmpty().Sum(),
          QtyInfo = g.Count(),
          TipValue = g.Select(it => it.TipValue).DefaultIfEmpty().Sum(),
          FinalExcessValue = g.Select(it => it.FinalExcessValue).DefaultIfEmpty().Sum(),
        })
        .OrderBy(it => it.PaymentType)
        .ToList();

      // Total encaissé = somme de tous les encaissements
      TotalCashInValue = cashInSalesOrderLines.Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();
      TotalValue = cashInSalesOrderLines.Select(it => it.Value).DefaultIfEmpty().Sum();
      TotalTipValue = cashInSalesOrderLines.Select(it => it.TipValue).DefaultIfEmpty().Sum();
      TotalFinalExcessValue = cashInSalesOrderLines.Select(it => it.FinalExcessValue).DefaultIfEmpty().Sum();

      // Total REGLEMENTS VENTES = part du ticket d'encaissement réglée sur les ventes du jour payées réellement (cf. CommonCashInSalesOrderLines)
      TotalCommonCashInValue = CommonCashInSalesOrderLines.Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();

      // AVANCE : avances déduites et avances perçues
      TotalInAVANCE = cashInSalesOrderLines
        .Where(it => it.OperationType == SalesOrderPayment.OperationTypeInAdvanceOnOrderSalesOrder)
        .Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();
      // The leading minus flips the sum of the out-advance lines, as for every Out total, so each
      // derived pair total reads In minus Out.
      TotalOutAVANCE = -cashInSalesOrderLines
        .Where(it => it.OperationType == SalesOrderPayment.OperationTypeOutAdvanceOnOrderSalesOrder)
        .Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();

      // AVOIR : avoir récupéré moins avoir émis
      var paymentTypeAVOIRLabel = PaymentType.GetPaymentTypeLabel("AVOIR");
      TotalInAVOIR = cashInSalesOrderLines
        .Where(it => (it.OperationType == SalesOrderPayment.OperationTypeAcceptCreditNoteForce ||
                      it.OperationType == SalesOrderPayment.OperationTypeAcceptCreditNote ||
                      it.OperationType == SalesOrderPayment.OperationTypePayment ||
                      it.OperationType == SalesOrderPayment.OperationTypeNegativePayment) && it.PaymentType == paymentTypeAVOIRLabel)
        .Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();
      TotalOutAVOIR = -cashInSalesOrderLines
        .Where(it => it.OperationType == SalesOrderPayment.OperationTypeEmitCreditNote)
        .Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();

      // Carte cadeau : cartes utilisées pour encaisser moins cartes vendues
      var paymentTypeCARTE_KDOLabel = PaymentType.GetPaymentTypeLabel("CARTE KDO");
      TotalInCARTE_KDO = cashInSalesOrderLines
        .Where(it => (it.OperationType == SalesOrderPayment.OperationTypeAcceptGiftCard ||
                      it.OperationType == SalesOrderPayment.OperationTypePayment ||
                      it.OperationType == SalesOrderPayment.OperationTypeNegativePayment) && it.PaymentType == paymentTypeCARTE_KDOLabel)
        .Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();
      TotalOutCARTE_KDO = -cashInSalesOrderLines
        .Where(it => it.OperationType == SalesOrderPayment.OperationTypeEmitGiftCard)
        .Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();

      // Cartes cadeaux utilisées converties en monnaie d'avoir, par ticket d'origine :
      // la part d'avoir émis jusqu'à hauteur de la valeur utilisée par les cartes.
      var giftCardReceipts = new HashSet<string>(cashInSalesOrderLines
        .Where(it => it.PaymentType == paymentTypeCARTE_KDOLabel && !string.IsNullOrEmpty(it.ReceiptNumber) &&
                     (it.OperationType == SalesOrderPayment.OperationTypeAcceptGiftCard ||
                      it.OperationType == SalesOrderPayment.OperationTypePayment))
        .Select(it => it.ReceiptNumber));
      // For each receipt that used a gift card, adds the smaller of the credit notes emitted on
      // that receipt (negated) and the gift card value used there. A receipt using 50 of gift card
      // and emitting a -20 credit note adds min(20, 50) = 20; one with no credit note adds min(0,
      // 50) = 0. Lines with a null or empty receipt number never match, since the receipt set
      // excludes them.
      TotalCARTE_KDOChange = cashInSalesOrderLines
        .Where(it => giftCardReceipts.Contains(it.ReceiptNumber ?? string.Empty))
        .GroupBy(it => it.ReceiptNumber)
        .Select(g => Math.Min(
          -g.Where(it => it.OperationType == SalesOrderPayment.OperationTypeEmitCreditNote)
           .Sum(it => it.ValueCashIn),
          g.Where(it => it.PaymentType == paymentTypeCARTE_KDOLabel &&
                        (it.OperationType == SalesOrderPayment.OperationTypeAcceptGiftCard ||
                         it.OperationType == SalesOrderPayment.OperationTypePayment))
           .Sum(it => it.ValueCashIn)))
        .DefaultIfEmpty().Sum();

      // COMPTE CLIENT
      var paymentTypeCLLabel = PaymentType.GetPaymentTypeLabel("CL");
      TotalInCL = cashInSalesOrderLines
        .Where(it => (it.OperationType == SalesOrderPayment.OperationTypeInAccount ||
                      it.OperationType == SalesOrderPayment.OperationTypePayment ||
                      it.OperationType == SalesOrderPayment.OperationTypeNegativePayment) && it.PaymentType == paymentTypeCLLabel)
        .Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();
      TotalOutCL = -cashInSalesOrderLines
        .Where(it => it.OperationType == SalesOrderPayment.OperationTypeOutAccount && it.PaymentType == paymentTypeCLLabel)
        .Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();

      // A FACTURER
      var a_FACTURER_LABEL = PaymentType.GetPaymentTypeLabel("A FACTURER");
      TotalInA_FACTURER = cashInSalesOrderLines.Where(it => it.PaymentType == a_FACTURER_LABEL && it.Value > 0).Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();
      TotalOutA_FACTURER = -cashInSalesOrderLines.Where(it => it.PaymentType == a_FACTURER_LABEL && it.Value < 0).Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();

      // Espece
      var esp_LABEL = PaymentType.GetPaymentTypeLabel("ESP");
      TotalESP_RM = cashInSalesOrderLines.Where(it => it.PaymentType == esp_LABEL && it.OperationType == SalesOrderPayment.OperationTypeMonneyBack).Select(it => it.ValueCashIn).DefaultIfEmpty().Sum();
      TotalESP_PAY = cashInSalesOrderLines.Where(it => it.PaymentType == esp_LABEL).Select(it => it.ValueCashIn).DefaultIfEmpty().Sum() - TotalESP_RM;

      // Must run after every total above is set, since it reads them all.
      BuildLineItems();
    }

    /// <summary>
    /// Rebuilds LineItems in a fixed order: header and TOTAL with its non-zero details, per-type
    /// rows, the TRÉSORERIE balance, one block per treasury pair with a non-zero side, then the
    /// reconciliation block.
    /// </summary>
    private void BuildLineItems()
    {
      // Clearing first keeps a repeated call from duplicating rows.
      LineItems.Clear();

      LineItems.Add(new TextLineItem(Title, ETextAlignment.Center, EFontSize.Header3, EFontWeight.Normal, EFontStyle.Normal, false, 0, 0, false));
      if (!string.IsNullOrEmpty(_Description))
        LineItems.Add(new TextLineItem(_Description, ETextAlignment.Center, EFontSize.Normal, EFontWeight.Bold, EFontStyle.Normal, false, 0, 0, false));
      // TOTAL shows only ordinary sales payments, not TotalCashInValue; special types are reported
      // in the treasury blocks below.
      LineItems.Add(new NameValueTextLineItem() { Name = "TOTAL", Separator = ":", Value = TotalCommonCashInValue.ToString("0.00"), FontSize = EFontSize.Header3, FontWeight = EFontWeight.Normal, MarginLeft = 10, MarginRight = 0 });
      if (TotalTipValue != 0)
        AddDetail("dont pourboires", TotalTipValue);
      if (TotalFinalExcessValue != 0)
        AddDetail("dont excédents de paiement", TotalFinalExcessValue);
      if (TotalOutCARTE_KDO != 0)
        AddDetail("dont cartes KDO vendues", TotalOutCARTE_KDO);
      if (Drawer != null && Drawer.InvoicePayments != 0)
        AddDetail("dont règlements de factures", Drawer.InvoicePayments);
      LineItems.Add(new TextLineItem());

      // With no ordinary rows the per-type section is skipped and the report goes straight to the
      // treasury blocks.
      if (CommonCashInSalesOrderLines != null && CommonCashInSalesOrderLines.Count > 0)
      {
        // Holds the last header printed; starting at null forces a header before the first row
        // when Drawer is set. OrderBy on the bool puts in-drawer types first, and being stable it
        // keeps the alphabetical order inside each block.
        string currentBlock = null;
        // Sans contexte caisse, liste simple alphabétique ;
        // avec le contexte, dans le tiroir puis hors tiroir
        foreach (var cashInLine in Drawer == null
          ? CommonCashInSalesOrderLines
          : CommonCashInSalesOrderLines.OrderBy(it => IsOutOfDrawer(it.PaymentType)).ToList())
        {
          // Rows whose summed Value is 0 are hidden, even when their ValueCashIn is not.
          if (cashInLine.Value != 0)
          {
            if (Drawer != null && currentBlock != BlockOf(cashInLine.PaymentType))
            {
              currentBlock = BlockOf(cashInLine.PaymentType);
              LineItems.Add(new TextLineItem() { Text = currentBlock, FontWeight = EFontWeight.Bold });
            }

            // The cash row prints Value while other rows print ValueCashIn; its ENCAISSEMENT and
            // RENDU MONNAIE sub-lines come from the global cash totals, the latter sign-flipped so
            // a money-back total of -20 prints 20.00.
            if (cashInLine.PaymentType == PaymentType.GetPaymentTypeLabel("ESP"))
            {
              LineItems.Add(new NameQtyValueTextLineItem() { Name = cashInLine.PaymentType, Qty = $"({cashInLine.QtyInfo})", Value = cashInLine.Value.ToString("0.00"), FontWeight = EFontWeight.Bold });
              // Détail espèce
              if (cashInLine.PaymentType == PaymentType.GetPaymentTypeLabel("ESP") && TotalESP_PAY != 0)
                LineItems.Add(new NameValueTextLineItem() { Name = "ENCAISSEMENT", Separator = ":", Value = TotalESP_PAY.ToString("0.00"), FontWeight = EFontWeight.Normal, MarginLeft = 10, MarginRight = 0 });
              if (cashInLine.PaymentType == PaymentType.GetPaymentTypeLabel("ESP") && TotalESP_RM != 0)
                LineItems.Add(new NameValueTextLineItem() { Name = "RENDU MONNAIE", Separator = ":", Value = (-TotalESP_RM).ToString("0.00"), FontWeight = EFontWeight.Normal, MarginLeft = 10, MarginRight = 0 });

              if (cashInLine.TipValue != 0)
                AddNote("dont pourboire " + cashInLine.TipValue.ToString("0.00"));
              if (cashInLine.FinalExcessValue != 0)
                AddNote("dont excédent " + cashInLine.FinalExcessValue.ToString("0.00"));
            }
            else
            {
              // Non-cash rows repeat ValueCashIn on both the header row and the ENCAISSEMENT line.
              LineItems.Add(new NameQtyValueTextLineItem() { Name = cashInLine.PaymentType, Qty = $"({cashInLine.QtyInfo})", Value = cashInLine.ValueCashIn.ToString("0.00"), FontWeight = EFontWeight.Bold });
              LineItems.Add(new NameValueTextLineItem() { Name = "ENCAISSEMENT", Separator = ":", Value = cashInLine.ValueCashIn.ToString("0.00"), FontWeight = EFontWeight.Normal, MarginLeft = 10, MarginRight = 0 });

              if (cashInLine.TipValue != 0)
                AddNote("dont pourboire " + cashInLine.TipValue.ToString("0.00"));
              if (cashInLine.FinalExcessValue != 0)
                AddNote("dont excédent " + cashInLine.FinalExcessValue.ToString("0.00"));
            }

            // Drawer lines are added right under their row; AddDrawerLines only emits them for the
            // cash row.
            AddDrawerLines(cashInLine);
          }
        }
      }

      // TRESORERIE = somme des lignes du bloc, calculee au moment de l'affichage
      if (HasTresorieData)
      {
        LineItems.Add(new TextLineItem());
        LineItems.Add(new TextLineItem() { Text = "TRÉSORERIE", FontSize = EFontSize.Header3, FontWeight = EFontWeight.Normal, TextAlignment = ETextAlignment.Center });
        // Credit notes, advances and gift cards are subtracted while to-invoice and customer
        // accounts are added: TotalAVOIR 30 and TotalAVANCE -50 with the rest 0 give -30 + 50 =
        // 20.
        LineItems.Add(new NameValueTextLineItem() { Name = "SOLDE", Separator = ":", Value = (-TotalAVOIR - TotalAVANCE - TotalCARTE_KDO + TotalA_FACTURER + TotalCL).ToString("0.00"), FontSize = EFontSize.Header3, FontWeight = EFontWeight.Normal, MarginLeft = 10, MarginRight = 0 });
        LineItems.Add(new TextLineItem());
      }

      if (TotalInAVOIR != 0 || TotalOutAVOIR != 0)
      {
        // Prints -TotalAVOIR, i.e. Out minus In as the E - D label says; 40 deducted and 100
        // emitted print 60.00.
        LineItems.Add(new NameValueTextLineItem() { Name = "SOLDE AVOIR (E - D)", Separator = ":", Value = (-TotalAVOIR).ToString("0.00"), FontWeight = EFontWeight.Bold });
        if (TotalInAVOIR != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "AVOIR DEDUIT (D)", Separator = ":", Value = TotalInAVOIR.ToString("0.00"), FontWeight = EFontWeight.Normal });
        if (TotalOutAVOIR != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "AVOIR EMIS (E)", Separator = ":", Value = TotalOutAVOIR.ToString("0.00"), FontWeight = EFontWeight.Normal });
        LineItems.Add(new TextLineItem());
      }
      if (TotalInAVANCE != 0 || TotalOutAVANCE != 0)
      {
        // Same pattern as credit notes: 200 received and 50 deducted print 150.00.
        LineItems.Add(new NameValueTextLineItem() { Name = "SOLDE AVANCE (P - D)", Separator = ":", Value = (-TotalAVANCE).ToString("0.00"), FontWeight = EFontWeight.Bold });
        if (TotalInAVANCE != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "AVANCE DEDUITE (D)", Separator = ":", Value = TotalInAVANCE.ToString("0.00"), FontWeight = EFontWeight.Normal });
        if (TotalOutAVANCE != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "AVANCE PERCUE (P)", Separator = ":", Value = TotalOutAVANCE.ToString("0.00"), FontWeight = EFontWeight.Normal });
        LineItems.Add(new TextLineItem());
      }
      if (TotalInCARTE_KDO != 0 || TotalOutCARTE_KDO != 0)
      {
        // Prints created minus used, so 100 created and 30 used print 70.00.
        LineItems.Add(new NameValueTextLineItem() { Name = "SOLDE CARTE KDO (C - U)", Separator = ":", Value = (-TotalCARTE_KDO).ToString("0.00"), FontWeight = EFontWeight.Bold });
        if (TotalInCARTE_KDO != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "CARTE KDO UTILISEE (U)", Separator = ":", Value = TotalInCARTE_KDO.ToString("0.00"), FontWeight = EFontWeight.Normal });
        if (TotalOutCARTE_KDO != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "CARTE KDO CREEE (C)", Separator = ":", Value = TotalOutCARTE_KDO.ToString("0.00"), FontWeight = EFontWeight.Normal });
        LineItems.Add(new TextLineItem());
      }
      if (TotalInA_FACTURER != 0 || TotalOutA_FACTURER != 0)
      {
        // Unlike the three blocks above, this block and the customer account block print In minus
        // Out directly.
        LineItems.Add(new NameValueTextLineItem() { Name = "VENTES À FACTURER", Separator = ":", Value = TotalA_FACTURER.ToString("0.00"), FontWeight = EFontWeight.Bold });
        if (TotalInA_FACTURER != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "nouvelles", Separator = ":", Value = TotalInA_FACTURER.ToString("0.00"), FontWeight = EFontWeight.Normal });
        if (TotalOutA_FACTURER != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "facturées", Separator = ":", Value = TotalOutA_FACTURER.ToString("0.00"), FontWeight = EFontWeight.Normal });
        LineItems.Add(new TextLineItem());

      }
      if (TotalInCL != 0 || TotalOutCL != 0)
      {
        LineItems.Add(new NameValueTextLineItem() { Name = "COMPTES CLIENTS", Separator = ":", Value = TotalCL.ToString("0.00"), FontWeight = EFontWeight.Bold });
        if (TotalInCL != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "mises en compte", Separator = ":", Value = TotalInCL.ToString("0.00"), FontWeight = EFontWeight.Normal });
        if (TotalOutCL != 0)
          LineItems.Add(new NameValueTextLineItem() { Name = "règlements reçus", Separator = ":", Value = TotalOutCL.ToString("0.00"), FontWeight = EFontWeight.Normal });
        LineItems.Add(new TextLineItem());
      }

      // Runs last so the reconciliation follows every treasury block.
      AddTicketToCollectedLines();
      }

    /// <summary>
    /// Explains how TOTAL splits into the day's paid sales and other settled amounts, then hands
    /// the ticket comparison to AddTicketNote; it needs both Drawer and Drawer.TotalTicket.
    /// </summary>
    private void AddTicketToCollectedLines()
    {
      if (Drawer == null || Drawer.TotalTicket == null) return;

      // Différences avec la part du ticket : tout ce qui est réglé
      // mais ne relève pas des ventes du jour payées
      var deltas = new[]
      {
        new KeyValuePair<string,decimal>("+ pourboires", TotalTipValue),
        new KeyValuePair<string,decimal>("+ excédents de paiement", TotalFinalExcessValue),
        new KeyValuePair<string,decimal>("+ cartes KDO vendues", TotalOutCARTE_KDO - Drawer.TicketGiftCards),
        new KeyValuePair<string,decimal>("+ règlements de factures (d'avant)", Drawer.InvoicePayments),
        new KeyValuePair<string,decimal>("+ dépôts sur compte client", Drawer.AccountDeposits),
        new KeyValuePair<string,decimal>("+ avances reçues (TVA à la vente finale)", TotalOutAVANCE),
        new KeyValuePair<string,decimal>("+ règlements de tickets antérieurs", Drawer.SettlementsAlreadyDeclared),
      };

      // Ce que le ticket a encaissé aujourd'hui :
      // somme des règlements moins les différences
      var paidSalesPart = TotalCommonCashInValue - deltas.Sum(a => a.Value);
      // paidSalesPart is TOTAL minus all deltas and notCollected is what the ticket holds beyond
      // it: TOTAL 500, tips 10 and 30 of gift cards sold with none on the ticket give 460, and a
      // ticket of 480 gives notCollected 20.
      var notCollected = Drawer.TotalTicket.Value - paidSalesPart;

      // Skips the block when the ticket matches paid sales exactly and no delta exists, as its
      // only line would repeat TOTAL.
      if (notCollected == 0 && deltas.All(a => a.Value == 0)) return;

      // Bloc "D'où viennent les règlements encaissés" : assemble les 100 %
      if (!(LineItems.LastOrDefault() is TextLineItem last && string.IsNullOrEmpty(last.Text)))
        LineItems.Add(new TextLineItem());
      // The check just above adds a separator only when the last item is not already an empty text
      // line, avoiding a double blank after a treasury block.
      LineItems.Add(new TextLineItem() { Text = "D'OÙ VIENNENT LES RÈGLEMENTS ENCAISSÉS", FontSize = EFontSize.Header3, FontWeight = EFontWeight.Normal, TextAlignment = ETextAlignment.Center });

      // The printed lines add up to TOTAL by construction: paidSalesPart plus the non-zero deltas
      // equals TotalCommonCashInValue.
      AddDetail(Drawer.PaidSalesLabel ?? "ventes du jour payées", paidSalesPart);
      foreach (var delta in deltas.Where(a => a.Value != 0))
        AddDetail(delta.Key, delta.Value);
      AddDetail("= " + Title, TotalCommonCashInValue, EFontWeight.Bold);

      // Le ticket rapproche le résultat du tiroir du total vendu
      AddTicketNote(Drawer.TotalTicket.Value, notCollected);
    }

    /// <summary>
    /// Splits notCollected into treasury parts, with gift card use and emitted credit notes both
    /// net of TotalCARTE_KDOChange, and a remainder otherCharges; zero parts are dropped.
    /// </summary>
    private void AddTicketNote(decimal totalTicket, decimal notCollected)
    {
      var tresorieParts = new[]
      {
        new KeyValuePair<string,decimal>("carte KDO", TotalInCARTE_KDO - TotalCARTE_KDOChange),
        new KeyValuePair<string,decimal>("avoir", TotalInAVOIR),
        new KeyValuePair<string,decimal>("avoirs émis", -(TotalOutAVOIR - TotalCARTE_KDOChange)),
        new KeyValuePair<string,decimal>("compte client", TotalInCL),
        new KeyValuePair<string,decimal>("à facturer", TotalInA_FACTURER),
        new KeyValuePair<string,decimal>("avances déduites", TotalInAVANCE),
      }.Where(t => t.Value != 0).ToList();
      // Example: notCollected 20 with only a gift card use of 20 leaves otherCharges 0 and a
      // single part, which yields the one-line note.
      var otherCharges = notCollected - tresorieParts.Sum(t => t.Value);
      var tail = "TOTAL TICKET " + totalTicket.ToString("0.00");

      // Four cases: nothing to explain, remainder only, a single positive part with no remainder,
      // otherwise the full breakdown; a single negative part falls to the last case.
      if (tresorieParts.Count == 0 && otherCharges == 0)
      {
        AddNote(tail);
      }
      else if (tresorieParts.Count == 0)
      {
        AddNote(tail + ", dont " + otherCharges.ToString("0.00") + " à encaisser (factures, différés)");
      }
      else if (tresorieParts.Count == 1 && otherCharges == 0 && tresorieParts[0].Value > 0)
      {
        AddNote(tail + ", dont " + tresorieParts[0].Value.ToString("0.00") + " réglés sans argent (" + tresorieParts[0].Key + ")");
      }
      else
      {
        AddNote(tail + ", dont " + notCollected.ToString("0.00") + " non encaissés :");
        foreach (var t in tresorieParts)
          AddNote(t.Key + " " + t.Value.ToString("0.00"), 30);
        if (otherCharges != 0)
          AddNote("à encaisser (factures, différés) " + otherCharges.ToString("0.00"), 30);
      }
    }

    /// <summary>
    /// Name/value row with the value always formatted to two decimals; default indent 10.
    /// </summary>
    private void AddDetail(string name, decimal value, EFontWeight weight = EFontWeight.Normal, int marginLeft = 10) =>
      LineItems.Add(new NameValueTextLineItem() { Name = name, Separator = ":", Value = value.ToString("0.00"), FontWeight = weight, MarginLeft = marginLeft, MarginRight = 0 });

    /// <summary>
    /// Left-aligned plain text; the default indent 20 places notes under AddDetail rows.
    /// </summary>
    private void AddNote(string text, int marginLeft = 20) =>
      LineItems.Add(new TextLineItem(text, ETextAlignment.Left, EFontSize.Normal, EFontWeight.Normal, EFontStyle.Normal, false, marginLeft, 0, false));

    /// <summary>
    /// Only the cash row gets drawer detail, and only when the initial fund is known.
    /// </summary>
    private void AddDrawerLines(CashInSalesOrderLine line)
    {
      if (Drawer == null) return;

      if (line.PaymentType == PaymentType.GetPaymentTypeLabel("ESP"))
      {
        if (Drawer.CashFundInitial.HasValue)
        {
          AddDetail("FONDS DE CAISSE", Drawer.CashFundInitial.Value);
          if (Drawer.CashFundIn != 0) AddDetail("APPORTS", Drawer.CashFundIn);
          if (Drawer.CashFundOut != 0) AddDetail("PRÉLÈVEMENTS ET SORTIES", Drawer.CashFundOut);
          // Initial fund, contributions, withdrawals and the cash row's Value are summed as
          // stored: 150, 0, -50 and 300 give 400.
          AddDetail("ESPÈCES ATTENDUES", Drawer.CashFundInitial.Value + Drawer.CashFundIn + Drawer.CashFundOut + line.Value, EFontWeight.Bold);
        }
      }
    }


    /// <summary>
    /// Converts the already-built LineItems on each call, passing compactMode through to
    /// TextItemsHelper.Default.
    /// </summary>
    public override List<TextItem> ToTextItems(bool compactMode)
    {
      var textItems = new List<TextItem>();

      textItems.AddRange(TextItemsHelper.Default.GetTextItemsFromLineItems(LineItems, compactMode));

      return textItems;
    }
  }
}
