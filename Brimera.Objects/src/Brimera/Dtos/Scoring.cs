/*
 * Data contract that pairs a scoring type string with an array of nullable decimal values.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class Scoring
    {
        [DataMember]
        public string ScoringType { get; set; }
        [DataMember]
        public decimal?[] ScoringData { get; set; }

        public Scoring()
        {
        }
    }
}
