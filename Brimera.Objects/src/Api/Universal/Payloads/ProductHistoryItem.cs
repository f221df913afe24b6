/*
 * One product history version row for listing: ids, name and category names, creation date, and
 * migration, current and catalog-conformity flags.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductHistoryItem
    {
        [DataMember]
        public Guid ProductHistoryId { get; set; }

        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ProductCategoryName { get; set; }

        [DataMember]
        public string ProductSubCategoryName { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        [DataMember]
        public bool IsMigration { get; set; }

        /// <summary>
        /// Defaults to -1, the value for a count that was not computed;
        /// ProductHistoryListRequest.WithLinesCount controls whether it is filled.
        /// </summary>
        [DataMember]
        public int LinesCount { get; set; } = -1;

        [DataMember]
        public bool IsCurrent { get; set; }

        [DataMember]
        public bool IsCatalogConform { get; set; }
    }
}
