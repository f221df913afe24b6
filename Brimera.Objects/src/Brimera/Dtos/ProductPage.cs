/*
 * One page of a ProductKeyboard: id, name, colours, image, its position PageIndex, a visibility
 * flag, an int page type and the ProductItem buttons it holds.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductPage
    {
        #region Retail

        [DataMember]
        public Guid ProductPageId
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
        public int PageIndex
        {
            get;
            set;
        }

        [DataMember]
        public bool IsVisible
        {
            get;
            set;
        }

        /// <summary>
        /// A bare int with no enum shown; 0 when unset.
        /// </summary>
        [DataMember]
        public int PageType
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
        /// Each item carries its own ProductPageId, which nothing here ties to this page's
        /// ProductPageId. The sequence can be null or empty.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.IEnumerable<ProductItem> ProductItems
        {
            get;
            set;
        }

        #endregion Retail
    }
}
