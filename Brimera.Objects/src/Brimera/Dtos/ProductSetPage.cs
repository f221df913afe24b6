/*
 * Places a ProductPage in a set, with its own identifier, an index and minimum and maximum
 * selection counts; all of these are serialized data members.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class ProductSetPage
    {
        [DataMember]
        public Guid ProductSetPageId { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public int MinSelectionCount { get; set; }

        [DataMember]
        public int MaxSelectionCount { get; set; }

        [DataMember]
        public ProductPage ProductPage { get; set; }
    }
}
