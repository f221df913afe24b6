/*
 * Customer account statement over a date range. It holds the period's transaction lines and
 * derives debit, credit and net totals from the sign of each line's value. The opening and closing
 * balances come from the earliest and latest lines by TransactionDate. When the period has no
 * lines, both balances fall back to LastTransactionLineBeforePeriod, which the caller must set.
 * The first and last lines are cached after the first successful lookup.
 */
using System;
using System.Linq;
using Brimera.Objects;
using System.Runtime.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesOrderTransactionLinesReportItem : ReportItem
    {
        #region Constructors

        public SalesOrderTransactionLinesReportItem() { }

        #endregion

        #region Properties

        [DataMember]
        public BusinessEntityReportItem BusinessEntityReportItem { get; set; }

        [DataMember]
        public CustomerReportItem CustomerReportItem { get; set; }

        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public DateTime BeginDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public decimal BeforeAccountBalance { get; set; }

        [DataMember]
        public decimal AfterAccountBalance { get; set; }

        [DataMember]
        public SalesOrderTransactionLine[] SalesOrderTransactionLines { get; set; }

        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Debits are the negative values, so the result is zero or below, e.g. −30 and −20 give
        /// −50. DefaultIfEmpty makes the sum 0 when no line is negative.
        /// </summary>
        public decimal TotalPeriodDebit
        {
            get
            {
                if (SalesOrderTransactionLines == null || SalesOrderTransactionLines.Length == 0)
                    return decimal.Zero;

                return SalesOrderTransactionLines.Where(it => it.TransactionValue < 0m).Select(it => it.TransactionValue).DefaultIfEmpty().Sum();
            }
        }

        /// <summary>
        /// Sums only positive values; lines of exactly 0 count as neither credit nor debit.
        /// </summary>
        public decimal TotalPeriodCredit
        {
            get
            {
                if (SalesOrderTransactionLines == null || SalesOrderTransactionLines.Length == 0)
                    return decimal.Zero;

                return SalesOrderTransactionLines.Where(it => it.TransactionValue > 0m).Select(it => it.TransactionValue).DefaultIfEmpty().Sum();
            }
        }

        /// <summary>
        /// Debit is already negative, so adding gives the net, e.g. 80 + (−50) = 30.
        /// </summary>
        public decimal TotalPeriodBalance
        {
            get { return TotalPeriodCredit + TotalPeriodDebit; }
        }


        /// <summary>
        /// Set by the caller. It is read only when the period has no lines, as the source of both
        /// balances.
        /// </summary>
        public SalesOrderTransactionLine LastTransactionLineBeforePeriod
        {
            get;
            set;
        }

        private SalesOrderTransactionLine _FirstTransactionLine;
        public SalesOrderTransactionLine FirstTransactionLine
        {
            get
            {
                // OrderBy is stable, so lines sharing the earliest date keep their array order.
                // With no lines the cache stays null and the check runs again on each read.
                if (_FirstTransactionLine == null && SalesOrderTransactionLines != null && SalesOrderTransactionLines.Length > 0)
                    _FirstTransactionLine = SalesOrderTransactionLines.OrderBy(line => line.TransactionDate).FirstOrDefault();
                return _FirstTransactionLine;
            }
        }

        private SalesOrderTransactionLine _LastTransactionLine;
        public SalesOrderTransactionLine LastTransactionLine
        {
            get
            {
                if (_LastTransactionLine == null && SalesOrderTransactionLines != null && SalesOrderTransactionLines.Length > 0)
                    _LastTransactionLine = SalesOrderTransactionLines.OrderByDescending(line => line.TransactionDate).FirstOrDefault();
                return _LastTransactionLine;
            }
        }

        public decimal? AccountBalanceBeforePeriod
        {
            get
            {
                // With no lines in the period, the opening balance is the balance after the last
                // earlier line, or null if none was set.
                if (FirstTransactionLine == null)
                    return LastTransactionLineBeforePeriod?.CustomerAccountBalanceAfterOperation;
                return FirstTransactionLine.CustomerAccountBalanceBeforeOperation;
            }
        }

        public decimal? AccountBalanceAfterPeriod
        {
            get
            {
                // Uses the same fallback as the opening balance, so a period with no lines reports
                // equal opening and closing balances.
                if (LastTransactionLine == null)
                    return LastTransactionLineBeforePeriod?.CustomerAccountBalanceAfterOperation;
                return LastTransactionLine.CustomerAccountBalanceAfterOperation;
            }
        }

        #endregion

        public DateTime BeforeBeginDate
        {
            get
            {
                // One day earlier, keeping BeginDate's time of day.
                return BeginDate.AddDays(-1);
            }
        }

        public DateTime RealEndDate
        {
            get
            {
                // A future EndDate is clamped to today's local date at midnight; earlier or equal
                // dates pass through unchanged.
                if (EndDate > DateTime.Now.Date)
                    return DateTime.Now.Date;

                return EndDate;
            }
        }
    }
}
