/*
 * Data-contract message asking for a command string to be printed at a given location, with a
 * printed flag and the ProfilId and SharedPrinterId strings.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class PrintRequest
    {
        [DataMemberAttribute()]
        public string Commands { get; set; }

        [DataMemberAttribute()]
        public EPrintLocation PrinterLocation { get; set; }

        [DataMemberAttribute()]
        public bool IsPrinted { get; set; }

        [DataMemberAttribute()]
        public string ProfilId { get; set; }

        [DataMemberAttribute()]
        public string SharedPrinterId { get; set; }
    }
}
