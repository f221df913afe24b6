/*
 * Result and month-state contracts for accounting exports. SendAccountingExportResult reports a
 * sent export's file name, recipients and line count. RunAccountingExportResult carries the
 * generated file as bytes with its encoding name, profile, version, control messages, an optional
 * sidecar file and a balance flag. AccountingExportMonthState reports whether the requested model
 * and month is to do, sent or not available.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SendAccountingExportResult
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public string[] To { get; set; }
        [DataMember]
        public int LineCount { get; set; }
    }

    [DataContract]
    public class RunAccountingExportResult
    {
        [DataMember]
        public string FileName { get; set; }
        /// <summary>
        /// Raw bytes; the Encoding string travels with them and names their text encoding.
        /// </summary>
        [DataMember]
        public byte[] Content { get; set; }
        [DataMember]
        public string Encoding { get; set; }
        [DataMember]
        public string Profil { get; set; }
        [DataMember]
        public int Version { get; set; }
        [DataMember]
        public string Empreinte { get; set; }
        [DataMember]
        public int LineCount { get; set; }
        [DataMember]
        public List<string> Controls { get; set; } = new List<string>();
        [DataMember]
        public string SidecarFileName { get; set; }
        [DataMember]
        public string SidecarContent { get; set; }
        [DataMember]
        public bool Balanced { get; set; }
    }

    // État d'envoi d'un (modèle, mois) - nomenclature écran Exports.
    [DataContract]
    public class AccountingExportMonthStateRequest
    {
        [DataMember]
        public string Modele { get; set; }
        [DataMember]
        public System.DateTime Mois { get; set; }
    }

    [DataContract]
    public class AccountingExportMonthState
    {
        /// <summary>
        /// These are the values for Etat, but Etat is a plain string, so nothing in the type limits
        /// it to these three.
        /// </summary>
        public const string ToDo = "A_FAIRE";
        public const string Sent = "ENVOYE";
        public const string NotAvailable = "NA";

        [DataMember]
        public string Etat { get; set; }
        /// <summary>
        /// With EmitDefaultValue set to false, these members are left out of the serialized output
        /// while they are null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public System.DateTime? EnvoyeLe { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public System.DateTime? DernierEnvoiLe { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public System.DateTime? DernierEnvoiDebut { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Destination { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CabinetMails { get; set; }
    }
}
