/*
 * A flat product row with identity, prices, tax, type, stock levels and two modification dates. It
 * has the same six-price layout as Product and adds LowLevelStock, MaxLevelStock and a separate
 * stock date. Unlike Product, ProductId is nullable and ProductType is a plain int, so converting
 * between the two needs a null check and a cast.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductLine
    {
        #region Retail

        [DataMember]
        public string ProductCategoryName
        {
            get;
            set;
        }

        [DataMember]
        public string ProductSubCategoryName
        {
            get;
            set;
        }

        /// <summary>
        /// Can be null, whereas Product.ProductId is a non-nullable Guid.
        /// </summary>
        [DataMember]
        public System.Nullable<System.Guid> ProductId
        {
            get;
            set;
        }

        [DataMember]
        public string Code
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice1
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice2
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice3
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice4
        {
            get;
            set;
        }

        [DataMember]
        public decimal UnitPrice5
        {
            get;
            set;
        }

        [DataMember]
        public System.Nullable<double> TaxRate
        {
            get;
            set;
        }

        [DataMember]
        public string TaxCode
        {
            get;
            set;
        }

        [DataMember]
        public decimal SetUnitPrice
        {
            get;
            set;
        }

        [DataMember]
        public System.Nullable<bool> IsActive
        {
            get;
            set;
        }

        [DataMember]
        public string Family
        {
            get;
            set;
        }

        /// <summary>
        /// Plain int here, while Product uses EProductType.
        /// </summary>
        [DataMember]
        public int ProductType
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        //stock
        [DataMember]
        public System.Nullable<decimal> QtyInStock
        {
            get;
            set;
        }

        [DataMember]
        public System.Nullable<decimal> PendingOrderQty
        {
            get;
            set;
        }

        /// <summary>
        /// LowLevelStock and MaxLevelStock are both nullable, and nothing checks that low does not
        /// exceed max.
        /// </summary>
        [DataMember]
        public System.Nullable<decimal> LowLevelStock
        {
            get;
            set;
        }

        [DataMember]
        public System.Nullable<decimal> MaxLevelStock
        {
            get;
            set;
        }

        [DataMember]
        public System.Nullable<System.DateTime> xModifiedDate
        {
            get;
            set;
        }

        /// <summary>
        /// Kept apart from xModifiedDate, so a stock change can carry its own date.
        /// </summary>
        [DataMember]
        public System.Nullable<System.DateTime> xStockModifiedDate
        {
            get;
            set;
        }

        #endregion Retail


    }
}
