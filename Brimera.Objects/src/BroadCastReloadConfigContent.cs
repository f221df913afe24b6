using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// Content of a "BroadCastReloadConfig" message: a configuration reload for every machine but
    /// the excluded ones.
    /// </summary>
    [DataContract]
    public class BroadCastReloadConfigContent : ReloadConfigContent
    {
        [DataMember]
        public List<string> ExcludedMachineNames { get; set; }
    }

    /// <summary>Label shown for a message's Action; an action with no label shows as is.</summary>
    public static class MessageActionLabel
    {
        private static readonly Dictionary<string, string> S_Labels = new Dictionary<string, string>
        {
            ["ImportProductConfig"] = "IMPORT DE LA CONFIGURATION PRODUITS",
            ["ImportProductConfigFromFile"] = "IMPORT DE LA CONFIGURATION PRODUITS (FICHIER)",
            ["SendToPreparation"] = "ENVOI EN PREPARATION",
            ["BroadCastReloadConfig"] = "RECHARGEMENT DE LA CONFIGURATION (TOUS POSTES)",
            ["ReloadConfig"] = "RECHARGEMENT DE LA CONFIGURATION",
            ["SendLicenceRequest"] = "DEMANDE DE LICENCE",
            ["TransferFiscalArchive"] = "TRANSFERT DE L'ARCHIVE FISCALE",
            ["RequestRenriLiaUpdate"] = "DEMANDE DE MISE A JOUR RENRILIA",
        };

        public static string GetFromAction(string action)
            => action != null && S_Labels.TryGetValue(action, out string label) ? label : action;
    }
}
