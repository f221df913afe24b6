/*
 * Data contract that names a sales area and carries an array of POS machine strings.
 */
using System.Runtime.Serialization;

namespace Brimera.Dtos
{
    [DataContract]
    public class SalesArea
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string[] PosMachines { get; set; }
    }
}
