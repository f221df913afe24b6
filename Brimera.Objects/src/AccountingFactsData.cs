/*
 * Holds one batch of accounting facts (tickets, invoices, account operations, cash data, deposits
 * and so on), each kind in its own list, along with optional period bounds and a cut-off date. Add
 * merges another batch into this one, so several partial results can be folded into a single
 * object by calling it repeatedly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects;

public class AccountingFactsData : BaseObject
{
    [DataMember]
    public DateTime? PeriodBegin { get; set; }

    [DataMember]
    public DateTime? PeriodEnd { get; set; }

    [DataMember]
    public DateTime? OffSalesExcludedFrom { get; set; }

    [DataMember]
    public List<CustomerAccountFact> CustomerAccounts { get; set; } = new List<CustomerAccountFact>();

    public List<CashBookMovementFact> CashBookMovements { get; set; } = new List<CashBookMovementFact>();

    [DataMember]
    public List<TicketFact> Tickets { get; set; } = new List<TicketFact>();

    [DataMember]
    public List<InvoiceFact> Invoices { get; set; } = new List<InvoiceFact>();

    [DataMember]
    public List<GroupInvoiceFact> GroupInvoices { get; set; } = new List<GroupInvoiceFact>();

    [DataMember]
    public List<AccountOperationFact> AccountOperations { get; set; } = new List<AccountOperationFact>();

    [DataMember]
    public List<LetteringFact> Letterings { get; set; } = new List<LetteringFact>();

    [DataMember]
    public List<AllocationFact> Allocations { get; set; } = new List<AllocationFact>();


    public List<InvoicePaymentFact> InvoicePayments { get; set; } = new List<InvoicePaymentFact>();

    [DataMember]
    public List<OutstandingFact> Outstandings { get; set; } = new List<OutstandingFact>();

    [DataMember]
    public List<CashControlFact> CashControls { get; set; } = new List<CashControlFact>();

    [DataMember]
    public List<CashFundFact> CashFunds { get; set; } = new List<CashFundFact>();

    [DataMember]
    public List<Revenue103Fact> Revenue103 { get; set; } = new List<Revenue103Fact>();

    [DataMember]
    public List<DepositKeptFact> DepositsKept { get; set; } = new List<DepositKeptFact>();

    /// <summary>
    /// Appends every list of the other batch after the current items, keeping their order, and
    /// keeps the earlier of the two cut-off dates; PeriodBegin and PeriodEnd are not touched.
    /// </summary>
    public void Add(AccountingFactsData other)
    {
        // A null batch contributes nothing, so callers can pass results without checking them
        // first.
        if (other == null) { return; }
        // A null list on the other batch is treated as empty, so only lists that were actually
        // filled add items.
        Tickets.AddRange(other.Tickets ?? new List<TicketFact>());
        Invoices.AddRange(other.Invoices ?? new List<InvoiceFact>());
        GroupInvoices.AddRange(other.GroupInvoices ?? new List<GroupInvoiceFact>());
        AccountOperations.AddRange(other.AccountOperations ?? new List<AccountOperationFact>());
        Letterings.AddRange(other.Letterings ?? new List<LetteringFact>());
        Allocations.AddRange(other.Allocations ?? new List<AllocationFact>());
        InvoicePayments.AddRange(other.InvoicePayments ?? new List<InvoicePaymentFact>());
        Outstandings.AddRange(other.Outstandings ?? new List<OutstandingFact>());
        CashControls.AddRange(other.CashControls ?? new List<CashControlFact>());
        CashFunds.AddRange(other.CashFunds ?? new List<CashFundFact>());
        CashBookMovements.AddRange(other.CashBookMovements ?? new List<CashBookMovementFact>());
        Revenue103.AddRange(other.Revenue103 ?? new List<Revenue103Fact>());
        CustomerAccounts.AddRange(other.CustomerAccounts ?? new List<CustomerAccountFact>());
        // Keeps the earliest non-null date: a current 10 March and an incoming 5 March gives 5
        // March, a current null takes the incoming date, and an incoming null leaves the current
        // value unchanged.
        if (other.OffSalesExcludedFrom != null && (OffSalesExcludedFrom == null || other.OffSalesExcludedFrom < OffSalesExcludedFrom))
        {
            OffSalesExcludedFrom = other.OffSalesExcludedFrom;
        }
        DepositsKept.AddRange(other.DepositsKept ?? new List<DepositKeptFact>());
    }
}
