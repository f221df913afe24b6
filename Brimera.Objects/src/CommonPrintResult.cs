/*
 * Serializable print output carrying a printer command string, an optional list of text items,
 * whether it was printed, and the compact-mode choice.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class CommonPrintResult
    {
        [DataMemberAttribute()]
        public string Commands { get; set; }

        [DataMemberAttribute()]
        public List<TextItem> TextItems { get; set; }

        [DataMemberAttribute()]
        public bool IsPrinted { get; set; }

        [DataMemberAttribute()]
        public bool CompactMode { get; set; }
    }
}
