/*
 * Summarizes one user's customer-account cash-in lines into a report section. The constructor
 * filters the lines by login and sorts them into buckets by payment-type label and by the sign of
 * ValueCashIn. It then derives totals and appends rows in a fixed order through AddValue,
 * AddQuantity and AddOperation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Services.Models
{
	public sealed class UserCustomerOperationsReportModel : UserReportSectionModel
	{
		public UserCustomerOperationsReportModel(IEnumerable<CashInSalesOrderLine> cashInSalesOrderLines, string login)
			: base("OPERATIONS COMPTES CLIENTS", null)
		{
			// A null sequence is treated as empty, and only lines whose creator login passes
			// MatchesLogin are kept.
			List<CashInSalesOrderLine> source = (cashInSalesOrderLines ?? Enumerable.Empty<CashInSalesOrderLine>())
				.Where(line => MatchesLogin(login, line.SalesOrderCreateUserLogin)).ToList();
			string accountType = PaymentType.GetPaymentTypeLabel("CL");
			string billType = PaymentType.GetPaymentTypeLabel("A FACTURER");
			string adjustmentType = PaymentType.GetPaymentTypeLabel("AJUST CL");

			// Lines are matched by exact label equality. Account and billing lines with a
			// ValueCashIn of zero land in no bucket, while adjustments are taken at any sign.
			List<CashInSalesOrderLine> debits = source
				.Where(line => line.PaymentType == accountType && line.ValueCashIn > 0m)
				.ToList();
			List<CashInSalesOrderLine> refunds = source
				.Where(line => line.PaymentType == accountType && line.ValueCashIn < 0m)
				.ToList();
			List<CashInSalesOrderLine> billableDebits = source
				.Where(line => line.PaymentType == billType && line.ValueCashIn > 0m)
				.ToList();
			List<CashInSalesOrderLine> billedAlready = source
				.Where(line => line.PaymentType == billType && line.ValueCashIn < 0m)
				.ToList();
			List<CashInSalesOrderLine> adjustments = source
				.Where(line => line.PaymentType == adjustmentType)
				.ToList();

			// Billed quantities are subtracted, which offsets the billable quantities they settle.
			int operationsQuantity = debits.Sum(line => line.QtyInfo) + billableDebits.Sum(line => line.QtyInfo)
				- billedAlready.Sum(line => line.QtyInfo);
			// billedAlready values are negative, so adding them subtracts. For example, debits
			// 100, billable 50 and billed -20 give a total of 130, and refunds of -30 give a
			// refundAmount of 30 and a net of 100. Adjustments enter no total.
			decimal total = debits.Sum(line => line.ValueCashIn)
				+ billableDebits.Sum(line => line.ValueCashIn)
				+ billedAlready.Sum(line => line.ValueCashIn);
			decimal payments = billableDebits.Sum(line => line.ValueCashIn)
				+ billedAlready.Sum(line => line.ValueCashIn);
			decimal refundAmount = -refunds.Sum(line => line.ValueCashIn);
			decimal net = total - refundAmount;

			AddValue("TOTAL OPERATIONS", net, EFontWeight.Bold);
			AddOperation("MISES EN COMPTES CLIENTS", debits, debits.Sum(line => line.ValueCashIn));
			AddOperation("RECUS SUR COMPTES CLIENTS", refunds, -refunds.Sum(line => line.ValueCashIn));
			AddOperation("A FACTURER EN DIFFERER", billableDebits, billableDebits.Sum(line => line.ValueCashIn));
			AddOperation("FACTUREE", billedAlready, -billedAlready.Sum(line => line.ValueCashIn));
			AddOperation("AJUSTEMENT SOLDE", adjustments, adjustments.Sum(line => line.ValueCashIn));
			AddValue("MISES EN COMPTES IMMEDIATES", debits.Sum(line => line.ValueCashIn), EFontWeight.Normal);
			AddValue("MISES EN COMPTES A FACTURER", payments, EFontWeight.Normal);
			AddValue("TOTAL MISES EN COMPTES", total, EFontWeight.Bold);
			AddQuantity("NOMBRE TOTAL OPERATIONS", operationsQuantity);
			AddValue("TOTAL ENCAISSEMENTS", refundAmount, EFontWeight.Bold);
			AddQuantity("NOMBRE TOTAL OPERATIONS", refunds.Sum(line => line.QtyInfo));
		}

		/// <summary>
		/// Emits two rows per operation: the line count, then the summed QtyInfo with the value
		/// supplied by the caller, whose sign the caller has already set.
		/// </summary>
		private void AddOperation(string name, List<CashInSalesOrderLine> lines, decimal value)
		{
			AddQuantity(name + " (OPERATIONS)", lines.Count);
			AddQuantityAndValue(name, lines.Sum(line => line.QtyInfo), value);
		}
	}
}
