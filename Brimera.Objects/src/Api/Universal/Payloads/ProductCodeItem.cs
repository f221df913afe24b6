/*
 * One product row in the product code flow, used by both the preview and the apply payloads. It
 * holds the product's id, name and category names, the old and new code, the prefix and digit
 * count, an int State, a Message and a duplicate flag.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductCodeItem
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string CategoryName { get; set; }

        [DataMember]
        public string SubCategoryName { get; set; }

        [DataMember]
        public string OldCode { get; set; }

        [DataMember]
        public string NewCode { get; set; }

        [DataMember]
        public string Prefix { get; set; }

        [DataMember]
        public int Digits { get; set; }

        [DataMember]
        public int State { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool IsDuplicate { get; set; }
    }
}
