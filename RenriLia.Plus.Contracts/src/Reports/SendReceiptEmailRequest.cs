/*
 * Addresses a receipt email for one sales order, ticket and POS id.
 */
using System;

namespace RenriLia.Plus.Contracts.Reports;

public sealed record SendReceiptEmailRequest(
    string Email,
    Guid SalesOrderId,
    string TicketNumber,
    string PosId);
