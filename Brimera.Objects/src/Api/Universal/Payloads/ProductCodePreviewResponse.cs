/*
 * Preview of a product code change: the ProductCodeItem rows, counts of changes, problems,
 * duplicates and photos to create, and free-text warnings.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductCodePreviewResponse
    {
        [DataMember]
        public ProductCodeItem[] Items { get; set; }

        [DataMember]
        public int ChangesCount { get; set; }

        [DataMember]
        public int ProblemsCount { get; set; }

        [DataMember]
        public int DuplicatesCount { get; set; }

        [DataMember]
        public int PhotosToCreate { get; set; }

        [DataMember]
        public string[] Warnings { get; set; }
    }
}
