/*
 * Names a set of document ids and the print locations that an archive transaction applies to, with
 * the locations kept as an int so they serialise as a number.
 */
using Brimera.Objects.Extensions;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class OrderPreparationPrinterDocumentArchiveTransaction
    {
        [DataMember]
        public string[] DocumentIds { get; set; }
        [DataMember]
        public int PrintLocationValues { get; set; }
        public EPrintLocation PrintLocations
        {
            // Casts the stored int to and from EPrintLocation with no check that it matches a
            // defined value.
            get => (EPrintLocation)PrintLocationValues;
            set => PrintLocationValues = (int)value;
        }
    }
}
