/*
 * Describes the customer accounts report and its totals, with AccountBalance derived as
 * AccountCredit plus AccountDebit. ToSingleReportItems flattens it into a printable sequence: the
 * item itself, a centered "LISTE" title, then one wrapper item per account result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract()]
    public class CustomerAccountsReportItem : ReportItem
    {
        private string _Title;
        /// <summary>
        /// Only direct construction sets the default title. DataContractSerializer does not run
        /// constructors, so a deserialized item takes its title from the data.
        /// </summary>
        public CustomerAccountsReportItem()
        {
            _Title = "COMPTES CLIENTS";
        }
        [DataMember()]
        public string Title 
		{
			get
			{
				return _Title;
			}
			set
			{
                _Title = value;
			}
		}
        [DataMember()]
        public DateTime LimitDate { get; set; }
        [DataMember()]
        public CustomerAccountResult[] CustomerAccountResults { get; set; }
        // Received
        [DataMember()]
        public decimal AccountCredit { get; set; }
        [DataMember()]
        public decimal AccountDebit { get; set; }
        [DataMember()]
        public int AccountCreditCount { get; set; }
        [DataMember()]
        public int AccountDebitCount { get; set; }
        [DataMember()]
        public DateTime? LastAccountCreditDate { get; set; }
        [DataMember()]
        public DateTime? LastAccountDebitDate { get; set; }
        [DataMember()]
        public string LastAccountCreditLogin { get; set; }
        [DataMember()]
        public string LastAccountDebitLogin { get; set; }
        // ReadOnly
        public decimal AccountBalance { get { return AccountCredit + AccountDebit; } }

        /// <summary>
        /// Three results give five items in order: this item, the title, then the three wrappers. A
        /// null array gives only the first two.
        /// </summary>
        public override IEnumerable<ReportItem> ToSingleReportItems()
        {
            var items = new List<ReportItem>()
            {
                this,
                new SingleTextReportItem()
                {
                    Text = "LISTE", FontSize = EFontSize.Title, TextAlignment = ETextAlignment.Center
                },
            };
            if (CustomerAccountResults != null)
            {
                foreach (var result in CustomerAccountResults)
                {
                    items.Add(new CustomerAccountResultReportItem() { CustomerAccountResult = result });
                }
            }
            return items;
        }
    }
    /// <summary>
    /// Wraps a single account result so it can sit in the flattened report list as its own item.
    /// </summary>
    [DataContract()]
    public class CustomerAccountResultReportItem : ReportItem
    {
        [DataMember()]
        public CustomerAccountResult CustomerAccountResult { get; set; }
    }
}
