/*
 * Report data objects for sales reports, all marked as data contracts so they can be serialized;
 * only members marked DataMember travel, and every computed total is rebuilt from those fields on
 * each read. Quantity/name/amount rows are summed into a summary row whenever a parent's Resumee
 * is read. ProductCategorySalesReportItem forms a tree of categories, subcategories and
 * order-detail rows. Its ToLineItems walks that tree depth first and turns it into printable
 * BaseLineItem rows, closing each level with a separator and a total taken from its Resumee.
 * SalesOrderDetailsReportItem instead caches its totals in private nullable fields the first time
 * they are read. The per-user classes add up the Value of their rows into sales and cash-in
 * totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Basic row of a quantity, a name and an amount. Quantity is a double and amount a decimal, so
    /// fractional quantities are allowed and amounts add up without binary rounding. The Resumee
    /// and TotalSales/TotalCashIn properties in this file sum Value and Qty over arrays of this
    /// type.
    /// </summary>
    [DataContract]
    public class QtyNameValueLineReportItem : ReportItem
    {
                 #region Constructors

        public QtyNameValueLineReportItem()
        {
        }

        #endregion

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Value { get; set; }


        [DataMember]
        public double Qty { get; set; }
    }

    /// <summary>
    /// Date is kept as a string rather than a DateTime, so whatever fills this row decides how the
    /// date is formatted.
    /// </summary>
    [DataContract]
    public class ReasonLineReportItem : ReportItem
    {
                 #region Constructors

        public ReasonLineReportItem()
        {
        }

        #endregion

        [DataMember]
        public string Reason { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string PosMachine { get; set; }

        [DataMember]
        public string Date { get; set; }

    }


    /// <summary>
    /// Adds no members. The distinct type marks a row as the summary that
    /// QtyNameValueLinesReportItem.Resumee builds and that ToSingleReportItems appends last.
    /// </summary>
    [DataContract]
    public class QtyNameValueLineResumeeReportItem : QtyNameValueLineReportItem
    {
                 #region Constructors

        public QtyNameValueLineResumeeReportItem()
        {
        }

        #endregion
    }

        [DataContract]
        public class SalesDetailReportItemResumee : QtyNameValueLineReportItem
        {
                     #region Constructors

            public SalesDetailReportItemResumee()
            {
            }

            #endregion
        }



    /// <summary>
    /// Name and Value come from the NameValueLineReportItem base class.
    /// </summary>
    [DataContract]
    public class TotalResumeeReportItem : NameValueLineReportItem
    {
        #region Constructors

        public TotalResumeeReportItem() { }

        #endregion


        /// <summary>
        /// Builds a single header-sized line with the name, an empty middle text and the value with
        /// two decimals, so 12.5 prints as "12.50".
        /// </summary>
        internal IEnumerable<BaseLineItem> ToLineItems()
        {

            return new BaseLineItem[] {

                        new NameValueTextLineItem(this.Name,
                            string.Empty, 
                            this.Value.ToString("0.00"), 
                            ETextAlignment.Left, 
                            EFontSize.Header2, 
                            EFontWeight.Normal, 0, 0)
                        };


        }
    }


    /// <summary>
    /// One sold product line with unit prices, tax and discount. Only the DataMember fields are
    /// serialized; the tax splits below are recomputed from them on each read.
    /// </summary>
    [DataContract]
    public class SalesOrderDetailReportItem : ReportItem
    {
                 #region Constructors

        public SalesOrderDetailReportItem()
        {
        }

        #endregion

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Qty { get; set; }

        [DataMember]
        public double UnitPriceExcludingTax { get; set; }

        [DataMember]
        public double UnitPrice { get; set; }

        /// <summary>
        /// Ex-tax subtotal comes from the unit price rather than from SubTotal, e.g.
        /// UnitPriceExcludingTax 2.5 × Qty 4 = 10.
        /// </summary>
        public double SubTotalTaxExcluding
        {
            get { return UnitPriceExcludingTax*Qty; }
        }

        /// <summary>
        /// Strips tax from the discount, reading TaxRate as a fraction: 12 / (1 + 0.2) = 10. A
        /// TaxRate of -1 divides a double by zero, which yields infinity or NaN instead of
        /// throwing.
        /// </summary>
        public double TotalDiscountValueTaxExcluding
        {
            get { 
            
                
                return this.TotalDiscountValue / ( 1 + this.TaxRate );}

        }

        /// <summary>
        /// Tax part of the discount, e.g. 12 − 10 = 2 with the figures above.
        /// </summary>
        public double TotalDiscountValueTaxAmount
        {
            get
            {


                return this.TotalDiscountValue - TotalDiscountValueTaxExcluding;
            }

        }

                [DataMember]
        public string TaxCode { get; set; }

        [DataMember]
        public double TaxRate { get; set; }

        [DataMember]
        public double SubTotal { get; set; }

        /// <summary>
        /// Tax is whatever SubTotal holds above the unit-price-based ex-tax subtotal, e.g. SubTotal
        /// 12 − 10 = 2. It does not use TaxRate.
        /// </summary>
        public double SubTotalTaxAmount
        {
            get { return SubTotal - SubTotalTaxExcluding; }
            
        }

        [DataMember]
        public double TotalDiscountValue { get; set; }


        /// <summary>
        /// TotalDue is a decimal while TotalExcludingTax is a double, so TotalDue is cast to double
        /// first, e.g. 24.00 − 20 = 4.
        /// </summary>
        public double TotalTaxAmount
        {
            
            
            get { return (double)TotalDue - this.TotalExcludingTax; }
            
        }

        [DataMember]
        public double TotalExcludingTax { get; set; }

        [DataMember]
        public decimal TotalDue { get; set; }


        /// <summary>
        /// Prints one row: the quantity with up to three decimals and no trailing zeros (2 → "2",
        /// 1.5 → "1.5"), the name, and TotalDue with two decimals.
        /// </summary>
        internal IEnumerable<BaseLineItem> ToLineItems()
        {

            return new BaseLineItem[] {

                        new QtyNameValueTextLineItem(this.Qty.ToString("0.###"), this.Name, 
                            this.TotalDue.ToString("0.00"), 
                            ETextAlignment.Left, 
                            EFontSize.Normal, 
                            EFontWeight.Normal, 0, 0)
                        };


        }
    }

    /// <summary>
    /// Same amounts as SalesOrderDetailReportItem plus Reason, User, PosMachine and a nullable
    /// Date. Here the ex-tax subtotal is derived from SubTotal and TaxRate, not from a unit price.
    /// </summary>
    [DataContract]
    public class SalesOrderDetailByNameReportItem : ReportItem
    {
        #region Constructors

        public SalesOrderDetailByNameReportItem() { }

        #endregion

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Qty { get; set; }

        /// <summary>
        /// Discount without tax, e.g. 12 / (1 + 0.2) = 10. It depends on TaxRate being a fraction
        /// such as 0.2, not a percentage such as 20.
        /// </summary>
        public double TotalDiscountValueTaxExcluding
        {
            get { return TotalDiscountValue / (1 + TaxRate); }
        }

        public double TotalDiscountValueTaxAmount
        {
            get
            {
                return TotalDiscountValue - TotalDiscountValueTaxExcluding;
            }
        }

        public double SubTotalTaxExcluding
        {
            // Ex-tax subtotal from the rate, e.g. 110 / (1 + 0.1) = 100, giving a
            // SubTotalTaxAmount of 10.
            get { return SubTotal / (1 + TaxRate); }
        }

        public double SubTotalTaxAmount
        {
            get { return SubTotal - SubTotalTaxExcluding; }
        }

        [DataMember]
        public string TaxCode { get; set; }

        [DataMember]
        public double TaxRate { get; set; }

        [DataMember]
        public double SubTotal { get; set; }

        [DataMember]
        public double TotalDiscountValue { get; set; }

        public double TotalTaxAmount
        {
            get { return (double)TotalDue - this.TotalExcludingTax; }
        }

        [DataMember]
        public double TotalExcludingTax { get; set; }

        [DataMember]
        public decimal TotalDue { get; set; }




        [DataMember]
        public string Reason { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string PosMachine { get; set; }



        [DataMember]
        public DateTime? Date { get; set; }

        /// <summary>
        /// Output has the same shape as SalesOrderDetailReportItem.ToLineItems. Reason, User,
        /// PosMachine and Date are not printed.
        /// </summary>
        internal IEnumerable<BaseLineItem> ToLineItems()
        {

            return new BaseLineItem[] {

                        new QtyNameValueTextLineItem(this.Qty.ToString("0.###"), this.Name, 
                            this.TotalDue.ToString("0.00"), 
                            ETextAlignment.Left, 
                            EFontSize.Normal, 
                            EFontWeight.Normal, 0, 0)
                        };


        }
    }


 



    /// <summary>
    /// Groups sales orders with their tax lines. The totals below are computed from SalesOrders on
    /// first read and then cached. SalesOrders must therefore be set before any of them is read,
    /// and later changes to it are not reflected. Reading a total while SalesOrders is null makes
    /// the LINQ call throw ArgumentNullException.
    /// </summary>
    [DataContract]
    public class SalesOrderDetailsReportItem : ReportItem
    {
                 #region Constructors

        public SalesOrderDetailsReportItem()
        {
        }

        #endregion

        [DataMember]
        public SalesDetailReportItem SalesDetailReportItem { get; set; }

        [DataMember]
        public SalesOrder[] SalesOrders { get; set; }

        [DataMember ]
        public TaxLine[] TaxLines { get; set; }


        private DateTime? _MinClosedDate;
        public DateTime? MinClosedDate
        {
            get
            {
                // A null minimum leaves the cache empty, so the next read runs the query again.
                if (_MinClosedDate == null)
                {
                    _MinClosedDate = SalesOrders.Min(so=> so.ClosedDate );
                }

                return _MinClosedDate;
            }
        }

        private DateTime? _MaxClosedDate;
        public DateTime? MaxClosedDate
        {
            get
            {
                if (_MaxClosedDate == null)
                {
                    _MaxClosedDate = SalesOrders.Max(so => so.ClosedDate);
                }

                return _MaxClosedDate;
            }
        }

        /// <summary>
        /// A null backing field means "not computed yet". An empty SalesOrders array sums to 0, and
        /// that 0 is cached.
        /// </summary>
        private decimal? _TotalDue;
        public decimal TotalDue
        {
            get
            {
                if (_TotalDue == null)
                {
                    _TotalDue = this.SalesOrders.Sum( so=> so.TotalDue );
                }

                return _TotalDue.Value;
            }
        }

        private decimal? _TotalDueTaxExcluding;
        public decimal TotalDueTaxExcluding
        {
            get
            {
                if (_TotalDueTaxExcluding == null)
                {
                    _TotalDueTaxExcluding = this.SalesOrders.Sum( so=> so.TotalDueWoTax );
                }

                return _TotalDueTaxExcluding.Value;
            }
        }

        /// <summary>
        /// Recomputes both sums directly instead of using the cached TotalDue and
        /// TotalDueTaxExcluding, e.g. 120 − 100 = 20.
        /// </summary>
        private decimal? _TotalTaxAmount;
        public decimal TotalTaxAmount
        {
            get
            {
                if (_TotalTaxAmount == null)
                {
                    _TotalTaxAmount = this.SalesOrders.Sum(so => so.TotalDue) - this.SalesOrders.Sum(so => so.TotalDueWoTax);
                }

                return _TotalTaxAmount.Value;
            }
        }

        
    }
    /// <summary>
    /// Summary row produced by ProductCategorySalesReportItem.Resumee. IsSubCategory is copied from
    /// the category, and ExcludingTaxValue gathers the children's ex-tax totals.
    /// </summary>
    [DataContract]
    public class ProductCategorySalesReportItemResumee : QtyNameValueLineReportItem
    {
                 #region Constructors

        public ProductCategorySalesReportItemResumee()
        {
        }

        [DataMember]
        public bool IsSubCategory { get; set; }


        [DataMember]
        public double ExcludingTaxValue { get; set; }

        public double TaxAmountValue
        {
            // Value is a decimal, so it is cast to double before ExcludingTaxValue is subtracted,
            // e.g. 120 − 100 = 20.
            get { return ((double)this.Value - this.ExcludingTaxValue); }
        }
        #endregion

        /// <summary>
        /// Prints a subcategory as a normal-weight "SOUS-TOTAL" row and a top category as a bold
        /// "TOTAL" row. The quantity column is left empty and Name is not printed.
        /// </summary>
        internal IEnumerable<BaseLineItem> ToLineItems()
        {

            if (this.IsSubCategory)
            {
                return new BaseLineItem[] {

                        new QtyNameValueTextLineItem(string.Empty, "SOUS-TOTAL", 
                            this.Value.ToString("0.00"), 
                            ETextAlignment.Left, 
                            EFontSize.Normal, 
                            EFontWeight.Normal, 0, 0)
                        };
            }


            return new BaseLineItem[] {

                        new QtyNameValueTextLineItem(string.Empty, "TOTAL", 
                            this.Value.ToString("0.00"), 
                            ETextAlignment.Left, 
                            EFontSize.Normal, 
                            EFontWeight.Bold, 0, 0)
                        };
        }
    }
      


    /// <summary>
    /// Titled list of quantity/name/value rows whose summary is rebuilt from the rows on every
    /// read.
    /// </summary>
    [DataContract]
    public class QtyNameValueLinesReportItem : ReportItem
    {
        #region Constructors

        /// <summary>
        /// Chains to the other constructor, leaving Title and Description null.
        /// </summary>
        public QtyNameValueLinesReportItem() : this(null, null) { }

        public QtyNameValueLinesReportItem(string title, string description = null)
        {
            this._Title = title;
            this._Description = description;
        }

        #endregion
        private string _Description;

        [DataMember]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private string _Title;

        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        
        /// <summary>
        /// Builds a new summary object on every read, named after Title, with Qty and Value summed
        /// over the rows. For example, rows (2, 5.00) and (1, 3.50) give Qty 3 and Value 8.50. A
        /// null row array gives a summary of zeros.
        /// </summary>
        public QtyNameValueLineResumeeReportItem Resumee
        {
            get
            {
                QtyNameValueLineResumeeReportItem itemResumee = new QtyNameValueLineResumeeReportItem();
                itemResumee.Qty = 0;
                itemResumee.Value = 0;
                itemResumee.Name = this.Title;
                if(this.QtyNameValueLineReportItems!=null)
                    foreach(QtyNameValueLineReportItem itemBase in this.QtyNameValueLineReportItems)
                    {
                        itemResumee.Value += itemBase.Value;
                        itemResumee.Qty += itemBase.Qty;
                    }
                



                return itemResumee;
            }
        }

        [DataMember]
        public QtyNameValueLineReportItem[] QtyNameValueLineReportItems { get; set; }



        /// <summary>
        /// Flattens in a fixed order: this item as the header, then each row, then a newly computed
        /// summary. Two rows therefore give four items; a null row array gives the header and a
        /// zero summary.
        /// </summary>
        public override IEnumerable<ReportItem> ToSingleReportItems()
        {

            List<ReportItem> items = new List<ReportItem>();
            items.Add(this);

            if (this.QtyNameValueLineReportItems != null)
                foreach (QtyNameValueLineReportItem itemBase in this.QtyNameValueLineReportItems)
                {
                    items.Add(itemBase);
                }

            items.Add(this.Resumee);


            return items.ToArray();
        }
    }

    /// <summary>
    /// Node of a category tree. Children can be subcategories (recursively), detail rows and
    /// by-name rows. The node's own Value, ExcludingTaxValue and Qty count toward its total only in
    /// the leaf case handled in Resumee.
    /// </summary>
    [DataContract]
    public class ProductCategorySalesReportItem : ReportItem
    {
                     #region Constructors

        public ProductCategorySalesReportItem()
        {
        }


        #endregion

        #region Constructors

        /// <summary>
        /// Leaves IsSubCategory false, so an item built this way prints and totals as a top-level
        /// category unless the flag is set afterwards.
        /// </summary>
        public ProductCategorySalesReportItem(string title)
        {
            this._Title = title;
        }

        #endregion

        private bool _IsSubCategory;

        [DataMember]
        public bool IsSubCategory
        {
            get { return _IsSubCategory; }
            set { _IsSubCategory = value; }
        }
        

        private string _Title;

        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [DataMember]
        public decimal Value { get; set; }

        [DataMember]
        public double Qty { get; set; }

        [DataMember]
        public double ExcludingTaxValue { get; set; }

        public double TaxAmountValue
        {
            get { return ((double)this.Value - this.ExcludingTaxValue); }
        }

        /// <summary>
        /// Recomputes the whole subtree on every read. It adds by-name rows, detail rows and each
        /// subcategory's own Resumee, which recurses down the tree. For example, subcategory totals
        /// of 10 and 5 and one detail row of 2 give 17.
        /// </summary>
        public ProductCategorySalesReportItemResumee Resumee
        {
            get
            {
                ProductCategorySalesReportItemResumee itemResumee = new ProductCategorySalesReportItemResumee();
                itemResumee.IsSubCategory = this.IsSubCategory;
                itemResumee.Qty = 0;
                itemResumee.Value = 0;
                itemResumee.Name = this.Title;
                if (this.SalesOrderDetailByNameReportItems != null)
                    foreach (SalesOrderDetailByNameReportItem itemBase in this.SalesOrderDetailByNameReportItems)
                    {
                        itemResumee.Value += itemBase.TotalDue;
                        itemResumee.ExcludingTaxValue += itemBase.TotalExcludingTax;
                        itemResumee.Qty += itemBase.Qty;
                    }

                if (this.SalesOrderDetailReportItems != null)
                    foreach (SalesOrderDetailReportItem itemBase in this.SalesOrderDetailReportItems)
                    {
                        itemResumee.Value += itemBase.TotalDue;
                        itemResumee.ExcludingTaxValue += itemBase.TotalExcludingTax;
                        itemResumee.Qty += itemBase.Qty;
                    }

                if (this.ProductSubCategorySalesReportItems != null)
                    foreach (ProductCategorySalesReportItem categorySales in this.ProductSubCategorySalesReportItems)
                    {
                        ProductCategorySalesReportItemResumee subResumee = categorySales.Resumee;
                        itemResumee.Value += subResumee.Value;
                        itemResumee.ExcludingTaxValue += subResumee.ExcludingTaxValue;
                        itemResumee.Qty += subResumee.Qty;
                    }

                // The node's own figures are added only when it has neither subcategories nor
                // detail rows. This test ignores SalesOrderDetailByNameReportItems, so a node with
                // only by-name rows adds both those rows and its own figures.
                if (this.ProductSubCategorySalesReportItems == null && this.SalesOrderDetailReportItems == null)
                {
                    itemResumee.Value += this.Value;
                    itemResumee.ExcludingTaxValue += this.ExcludingTaxValue;
                    itemResumee.Qty += this.Qty;
                }


                return itemResumee;
            }
        }

        [DataMember]
        public ProductCategorySalesReportItem[] ProductSubCategorySalesReportItems { get; set; }

        [DataMember]
        public SalesOrderDetailReportItem[] SalesOrderDetailReportItems { get; set; }

        [DataMember]
        public SalesOrderDetailByNameReportItem[] SalesOrderDetailByNameReportItems { get; set; }


        /// <summary>
        /// Walks the tree depth first. It emits a heading (normal size for a subcategory, Header3
        /// otherwise), then the by-name rows, detail rows and each subcategory's full output. It
        /// ends with a separator and the Resumee lines. For example, a top category holding one
        /// subcategory with two detail rows yields seven lines: heading, subheading, two rows,
        /// separator, "SOUS-TOTAL", separator, "TOTAL".
        /// </summary>
        public List<BaseLineItem> ToLineItems()
        {
            List<BaseLineItem> items = new List<BaseLineItem>();
            if (this.IsSubCategory)
            {
                items.Add(new TextLineItem(
                        this.Title,
                        ETextAlignment.Left,
                        EFontSize.Normal,
                        EFontWeight.Normal,
                        EFontStyle.Normal,
                        false,
                        0, 0, false));
            }
            else
            {
                items.Add(new TextLineItem(
                        this.Title,
                        ETextAlignment.Left,
                        EFontSize.Header3,
                        EFontWeight.Normal,
                        EFontStyle.Normal,
                        false,
                        0, 0, false));
            }


            if (this.SalesOrderDetailByNameReportItems != null)
                foreach (SalesOrderDetailByNameReportItem itemBase in this.SalesOrderDetailByNameReportItems)
                {
                    items.AddRange(itemBase.ToLineItems());
                }

            if (this.SalesOrderDetailReportItems != null)
                foreach (SalesOrderDetailReportItem itemBase in this.SalesOrderDetailReportItems)
                {
                    items.AddRange(itemBase.ToLineItems());
                }

            if (this.ProductSubCategorySalesReportItems != null)
                foreach (ProductCategorySalesReportItem itemBase in this.ProductSubCategorySalesReportItems)
                {
                    items.AddRange(itemBase.ToLineItems());
                }

            // Subcategory separators use the constructor taking 100 and right alignment; top-level
            // ones use the default constructor.
            if (this.IsSubCategory)
                items.Add(new LineWithMinusLineItem(100, ETextAlignment.Right));
            else
                items.Add(new LineWithMinusLineItem());

            items.AddRange(this.Resumee.ToLineItems());


            return items;
        }
    }

    /// <summary>
    /// Sales and cash-in rows for a group of users. The totals are recomputed from the two arrays
    /// on every read.
    /// </summary>
    [DataContract]
    public class SalesByUserGroupReportItem : ReportItem
    {
        #region Constructors

        public SalesByUserGroupReportItem() { }

        public SalesByUserGroupReportItem(string title)
        {
            this._Title = title;
        }

        #endregion

        private string _Title;

        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        

        [DataMember]
        public QtyNameValueLineReportItem[] SalesByUserReportItems { get; set; }

        [DataMember]
        public QtyNameValueLineReportItem[] CashInByUserReportItems { get; set; }

        /// <summary>
        /// Sums Value over the sales rows; a null or empty array gives 0. Qty is ignored.
        /// </summary>
        public decimal TotalSales
        {
            get
            {
                decimal value = 0;

                if (this.SalesByUserReportItems != null && this.SalesByUserReportItems.Length > 0)
                {
                    foreach (QtyNameValueLineReportItem item in this.SalesByUserReportItems)
                    {
                        value += item.Value;
                    }
                }

                return value;
            }
        }

        public decimal TotalCashIn
        {
            get
            {
                decimal value = 0;

                if (this.CashInByUserReportItems != null && this.CashInByUserReportItems.Length > 0)
                {
                    foreach (QtyNameValueLineReportItem item in this.CashInByUserReportItems)
                    {
                        value += item.Value;
                    }
                }
                return value;
            }
        }
    }

    /// <summary>
    /// One user's sales and cash-in rows, identified by UserLogin.
    /// </summary>
    [DataContract]
    public class SalesUserDetailReportItem : ReportItem
    {
                 #region Constructors

        public SalesUserDetailReportItem()
        {
        }

        #endregion

        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public QtyNameValueLineReportItem[] SalesReportItems { get; set; }

        [DataMember]
        public QtyNameValueLineReportItem[] CashInReportItems { get; set; }


        /// <summary>
        /// Adds Value of each sales row, e.g. 40.00 + 60.00 = 100.00. Null or empty gives 0.
        /// </summary>
        public decimal TotalSales
        {
            get
            {
                decimal value = 0;

                if (this.SalesReportItems != null && this.SalesReportItems.Length > 0)
                {
                    foreach (QtyNameValueLineReportItem item in this.SalesReportItems)
                    {
                        value += item.Value;
                    }
                }

                return value;
            }
        }

        public decimal TotalCashIn
        {
            get
            {
                decimal value = 0;

                if (this.CashInReportItems != null && this.CashInReportItems.Length > 0)
                {
                    foreach (QtyNameValueLineReportItem item in this.CashInReportItems)
                    {
                        value += item.Value;
                    }
                }
                return value;
            }
        }
    }



    /// <summary>
    /// Adds up the per-user totals, which themselves add up each user's rows. Users with sales of
    /// 100 and 50 give a TotalSales of 150.
    /// </summary>
    [DataContract]
    public class SalesByUserDetailReportItem : ReportItem
    {

        #region Constructors

        public SalesByUserDetailReportItem() { }

        public SalesByUserDetailReportItem(string title)
        {
            this._Title = title;
        }

        #endregion

        private string _Title;

        [DataMember]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        

        [DataMember]
        public SalesUserDetailReportItem[] SalesUserDetailReportItems { get; set; }


        public decimal TotalSales
        {
            get
            {
                decimal value = 0;

                if (this.SalesUserDetailReportItems != null && this.SalesUserDetailReportItems.Length > 0)
                {
                    foreach (SalesUserDetailReportItem item in this.SalesUserDetailReportItems)
                    {
                        value += item.TotalSales;
                    }
                }

                return value;
            }
        }

        public decimal TotalCashIn
        {
            get
            {
                decimal value = 0;

                if (this.SalesUserDetailReportItems != null && this.SalesUserDetailReportItems.Length > 0)
                {
                    foreach (SalesUserDetailReportItem item in this.SalesUserDetailReportItems)
                    {
                        value += item.TotalCashIn;
                    }
                }
                return value;
            }
        }
    }

    /// <summary>
    /// Adds no members to QtyNameValueLineReportItem; the type alone tells these rows apart.
    /// </summary>
    [DataContract]
    public class SalesByUserReportItem : QtyNameValueLineReportItem
    {

        #region Constructors

        public SalesByUserReportItem() { }

        #endregion

      

    }
}
