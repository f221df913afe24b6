/*
 * Serializable record tying a set id to a catalog page id, with an index and a maximum selection
 * count. The catalog page id, index and count notify on change, while both own ids and
 * xModifiedDate are plain auto-properties.
 */
#nullable enable
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductSetCatalogPage : BaseObject
    {
        private Guid _ProductCatalogPageId;
        private int _Index;
        private int _MaxSelectionCount;

        public ProductSetCatalogPage()
        {
        }
        [DataMember]
        public DateTime xModifiedDate { get; set; }
        [DataMember]
        public Guid ProductSetCatalogPageId { get; set; }
        [DataMember]
        public Guid ProductSetId { get; set; }
        [DataMember]
        public Guid ProductCatalogPageId
        {
            get { return _ProductCatalogPageId; }
            set
            {
                if (_ProductCatalogPageId != value)
                {
                    _ProductCatalogPageId = value;
                    NotifyPropertyChanged("ProductCatalogPageId");
                }
            }
        }
        /// <summary>
        /// Index accepts any int, including negatives; nothing here checks its range or uniqueness
        /// within a set.
        /// </summary>
        [DataMember]
        public int Index
        {
            get { return _Index; }
            set
            {
                if (_Index != value)
                {
                    _Index = value;
                    NotifyPropertyChanged("Index");
                }
            }
        }
        /// <summary>
        /// Any int is stored as given, with no check against the number of items on the page.
        /// </summary>
        [DataMember]
        public int MaxSelectionCount
        {
            get { return _MaxSelectionCount; }
            set
            {
                if (_MaxSelectionCount != value)
                {
                    _MaxSelectionCount = value;
                    NotifyPropertyChanged("MaxSelectionCount");
                }
            }
        }
     }
}
