/*
 * Places one button on a ProductPage, with its grid cell and spans, label, colours, images, an
 * optional price and a price type. It can point to a product through LinkedProductId or
 * ProductCode, or to another page through LinkedProductPageId. Nothing here enforces which of
 * these is set.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductItem
    {
        [DataMember]
        public Guid ProductItemId
        {
            get;
            set;
        }

        /// <summary>
        /// The page holding this item, as opposed to LinkedProductPageId, which names a page the
        /// item points to.
        /// </summary>
        [DataMember]
        public Guid ProductPageId
        {
            get;
            set;
        }
        [DataMember]
        public Nullable<Guid> LinkedProductId
        {
            get;
            set;
        }

        [DataMember]
        public Nullable<Guid> LinkedProductPageId
        {
            get;
            set;
        }

        [DataMember]
        public string ProductCode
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
        public string BackColor
        {
            get;
            set;
        }

        [DataMember]
        public string ForeColor
        {
            get;
            set;
        }

        [DataMember]
        public string ImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so "no price on the button" (null) stays distinct from a price of 0.
        /// </summary>
        [DataMember]
        public Nullable<decimal> UnitPrice
        {
            get;
            set;
        }

        /// <summary>
        /// A bare int with no enum shown; 0 when unset.
        /// </summary>
        [DataMember]
        public int PriceType
        {
            get;
            set;
        }

        /// <summary>
        /// Row, Column and both spans are unchecked ints, and an unset span reads as 0, not 1.
        /// </summary>
        [DataMember]
        public int Row
        {
            get;
            set;
        }

        [DataMember]
        public int RowSpan
        {
            get;
            set;
        }

        [DataMember]
        public int Column
        {
            get;
            set;
        }

        [DataMember]
        public int ColumnSpan
        {
            get;
            set;
        }

        [DataMember]
        public string CatalogDescription
        {
            get;
            set;
        }
        /// <summary>
        /// Two image fields sit side by side: ImageSource and ImageUrl. Nothing here says which one
        /// takes precedence.
        /// </summary>
        [DataMember]
        public string ImageUrl
        {
            get;
            set;
        }

        [DataMember]
        public string LongName
        {
            get;
            set;
        }
    }
}
