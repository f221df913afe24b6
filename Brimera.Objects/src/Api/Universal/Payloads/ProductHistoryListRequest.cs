using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductHistoryListRequest
    {
        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public string Keyword { get; set; }

        [DataMember]
        public int Page { get; set; }

        [DataMember]
        public int PageSize { get; set; }

        /// <summary>
        /// If true, the LinesCount of each item is computed ; otherwise -1.
        /// </summary>
        [DataMember]
        public bool WithLinesCount { get; set; }
    }
}
