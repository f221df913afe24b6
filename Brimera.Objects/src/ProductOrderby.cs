/*
 * Carries a requested product ordering as a data contract and converts it to and from JSON through
 * ObjectHelper, passing the same flag that ProductFilters passes. Deserialize turns empty text
 * into null before the helper is reached, and Serialize passes the object straight through.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Brimera.ApplicationObjects;

namespace Brimera.Objects
{
    [DataContract]
    public class ProductOrderby
    {
        /// <summary>
        /// Empty or null input gives null, meaning no ordering was requested.
        /// </summary>
        public static ProductOrderby Deserialize(string productOrderbyInJson)
        {
            if (!String.IsNullOrEmpty(productOrderbyInJson))
            {
                return ObjectHelper.DeserializeObject<ProductOrderby>(productOrderbyInJson, true);
            }
            else
            {
                return null;
            }
        }

        public static string Serialize(ProductOrderby productOrderby)
        {
            return ObjectHelper.SerializeObject(productOrderby, true);
        }

        /// <summary>
        /// The only member; the type holds no sort direction.
        /// </summary>
        [DataMember]
        public string Name
        { get; set; }
    }
}
