using Brimera.ApplicationObjects;
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    /// <summary>
    /// Catalog product save request from the register.
    /// </summary>
    [DataContract]
    public class CreateProductRequest
    {
        /// <summary>
        /// Product to save.
        /// </summary>
        [DataMember]
        public Product ProductToCreate { get; set; }

        /// <summary>
        /// Component copy source identifier.
        /// </summary>
        [DataMember]
        public Guid? OriginalProductId { get; set; }

        /// <summary>
        /// Indicates whether the product should be saved with its product set.
        /// </summary>
        [DataMember]
        public bool WithProductSet { get; set; }

        /// <summary>
        /// Indicates whether the product should be saved with its recipe.
        /// </summary>
        [DataMember]
        public bool WithRecipe { get; set; }
    }
}
