/*
 * Describes a set of choices attached to a product. It holds G- and I-prefixed minimum and maximum
 * selection counts, a default quantity, an extra unit price, an included quantity, a page id and
 * the products offered. No count is checked against another, so a minimum above its maximum is not
 * rejected here.
 */
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductModifier
    {

        #region Retail

        [DataMember]
        public int GMinSelCount
        {
            get;
            set;
        }

        [DataMember]
        public int GMaxSelCount
        {
            get;
            set;
        }

        [DataMember]
        public int IDefQty
        {
            get;
            set;
        }

        [DataMember]
        public int IMinSelCount
        {
            get;
            set;
        }

        [DataMember]
        public int IMaxSelCount
        {
            get;
            set;
        }

        [DataMember]
        public decimal ExtraUnitPrice
        {
            get;
            set;
        }

        [DataMember]
        public int IncludingQty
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
        public Guid PageId
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as IEnumerable&lt;Product&gt;, so a lazily built sequence is enumerated only when
        /// serialized and must still be valid then.
        /// </summary>
        [DataMember]
        public IEnumerable<Product> Products
        {
            get;
            set;
        }

        #endregion Retail

    }
}
