/*
 * Names the sales order, ticket, printing user and POS machine for a receipt PDF export.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RenriLia.Plus.Contracts.Reports;

public sealed record ReceiptPdfExportRequest(
	Guid SalesOrderId,
	string TicketNumber,
	string PrintUserLogin,
	string PrintPosMachineName);
