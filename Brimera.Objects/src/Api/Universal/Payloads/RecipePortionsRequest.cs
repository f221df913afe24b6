/*
 * Sets the int number of portions for the recipe of the product named by ProductId.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class RecipePortionsRequest
    {
        [DataMember]
        public Guid ProductId { get; set; }

        [DataMember]
        public int Portions { get; set; }
    }
}
