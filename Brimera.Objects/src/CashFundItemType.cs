namespace Brimera.Objects
{
    /// <summary>
    /// Vocabulaire normatif des types de transaction de fond de caisse transmis a
    /// /fund/items et relus par les rapports (CashFund). Ces valeurs vivaient en
    /// litteraux dans les deux sens (client et serveur) : les nommer dans un module
    /// transverse garde le contrat client <-> serveur en un seul endroit.
    /// </summary>
    public class CashFundItemType
    {
        public const string INIT = "INIT";
        public const string ENCAISSEMENT = "ENCAISSEMENT";
        public const string PRELEVEMENT = "PRELEVEMENT";
        public const string APPORT = "APPORT";
    }
}
