/*
 * Carries the output of printing a sales order: the main command string or text items, the target
 * location, body, printed and device-error flags, and separate command and text-item lists for
 * card transactions and product vouchers.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Brimera.Objects
{
    [DataContractAttribute()]
    public class SalesOrderPrintResult
    {
        [DataMemberAttribute()]
        public SalesOrder SalesOrder { get; set; }


        [DataMemberAttribute()]
        public string Commands { get; set; }

        [DataMemberAttribute()]
        public EPrintLocation PrinterLocation { get; set; }

        [DataMemberAttribute()]
        public bool HasBody { get; set; }

        [DataMemberAttribute()]
        public bool IsPrinted { get; set; }

        [DataMemberAttribute()]
        public bool HasDeviceError { get; set; }

        /// <summary>
        /// PosComPeripheric and FinalPrinterPosMachineId lack DataMember, so DataContractSerializer
        /// leaves them out and they arrive as null and Guid.Empty.
        /// </summary>
        public PosComPeripheric PosComPeripheric { get; set; }

        public Guid FinalPrinterPosMachineId { get; set; }

        [DataMemberAttribute()]
        public List<TextItem> TextItems { get; set; }
        
        /// <summary>
        /// These lists start empty on new objects so callers can add to them without null checks;
        /// after deserialization a list missing from the payload is null, since initializers don't
        /// run.
        /// </summary>
        [DataMemberAttribute()]
        public List<string> CBTransactionsCommands { get; set; } = new List<string>();

        [DataMemberAttribute()]
        public List<List<TextItem>> CBTransactionsTextItems { get; set; } = new List<List<TextItem>>();

        [DataMemberAttribute()]
        public List<string> ProductVouchersCommands { get; set; } = new List<string>();

        [DataMemberAttribute()]
        public List<List<TextItem>> ProductVouchersTextItems { get; set; } = new List<List<TextItem>>();

        [DataMemberAttribute()]
        public bool CompactMode { get; set; }

    }
}
