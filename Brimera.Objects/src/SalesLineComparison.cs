/*
 * A named comparison line with a value, an optional quantity, an optional count and an optional
 * percentage.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class SalesLineComparison : BaseObject
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public decimal Value { get; set; }
        [DataMember]
        public int? Qty { get; set; }
        [DataMember]
        public int? Count { get; set; }
        [DataMember]
        public decimal? ValueP { get; set; }

        /// <summary>
        /// Not a data member; it formats ValueP with "p", which multiplies by 100 in the current
        /// culture, so 0.125 gives "12.50%" under en-US and null gives null.
        /// </summary>
        public string ValuePSTring
        {
            get
            {
                if (ValueP != null)
                    return ValueP.Value.ToString("p");
                else
                    return null;
            }
        }
    }
}
