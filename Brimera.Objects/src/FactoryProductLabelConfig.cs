/*
 * Holds the caption printed before each value of a factory product label, one string property per
 * value, each serialized as a data member so the captions can be stored and read back together.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Captions printed before each value of a factory product label (MilaNorProductLabelModel).
    /// </summary>
    [DataContract]
    public class FactoryProductLabelConfig
    {
        /// <summary>
        /// No prefix has an initializer, so an unset caption stays null.
        /// </summary>
        [DataMember] public string PrefixDetails { get; set; }
        [DataMember] public string PrefixInformation { get; set; }
        [DataMember] public string PrefixAllergens { get; set; }
        [DataMember] public string PrefixPackagingDate { get; set; }
        [DataMember] public string PrefixExpiryDate { get; set; }
        [DataMember] public string PrefixLotNumber { get; set; }
        [DataMember] public string PrefixNetWeight { get; set; }
        [DataMember] public string PrefixPrice { get; set; }
    }
}
