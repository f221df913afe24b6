/*
 * Query parameters for one page of account rows: filter, free-text search, sort field and
 * direction, page number and size. It also carries an optional snapshot token and a refresh flag.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class CustomerAccountRowsRequest
    {
        [DataMember]
        public ECustomerAccountFilter Filter { get; set; }
        [DataMember]
        public string Search { get; set; }
        [DataMember]
        public ECustomerAccountSort SortBy { get; set; }
        [DataMember]
        public bool SortDescending { get; set; }
        [DataMember]
        public int Page { get; set; }
        [DataMember]
        public int PageSize { get; set; }
        [DataMember]
        public Guid? SnapshotToken { get; set; }
        [DataMember]
        public bool Refresh { get; set; }
    }
}
