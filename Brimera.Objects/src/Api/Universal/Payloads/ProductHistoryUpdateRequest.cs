/*
 * Changes the category and sub-category names of one product history version, found by
 * ProductHistoryId, on behalf of UserLogin.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductHistoryUpdateRequest
    {
        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public Guid ProductHistoryId { get; set; }

        [DataMember]
        public string ProductCategoryName { get; set; }

        [DataMember]
        public string ProductSubCategoryName { get; set; }
    }
}
