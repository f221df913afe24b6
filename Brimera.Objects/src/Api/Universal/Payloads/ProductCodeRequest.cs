/*
 * Request that drives product code generation: the user login, int Target, Field, Mode and
 * PrefixKind selectors, the product Ids, free text, digit count, first number and a list-only
 * flag.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class ProductCodeRequest
    {
        [DataMember]
        public string UserLogin { get; set; }

        [DataMember]
        public int Target { get; set; }

        [DataMember]
        public int Field { get; set; }

        [DataMember]
        public int Mode { get; set; }

        [DataMember]
        public Guid[] Ids { get; set; }

        [DataMember]
        public int PrefixKind { get; set; }

        [DataMember]
        public string FreeText { get; set; }

        [DataMember]
        public int Digits { get; set; }

        [DataMember]
        public int FirstNumber { get; set; }

        [DataMember]
        public bool ListOnly { get; set; }

        /// <summary>
        /// Nullable, so a request can leave the sub-category unset.
        /// </summary>
        [DataMember]
        public Guid? SubCategoryId { get; set; }
    }
}
