/*
 * Holds string constants that name the log categories as uppercase French labels. CASHDRAWER and
 * CANCELLATION are the same strings that EventLog.TypeName returns for the cash-drawer and
 * cancellation types.
 */
namespace Brimera.Objects
{
    public class EventLogCategory
    {
        #region constructors

        public EventLogCategory()
        { 
        }
        #endregion

        #region members
        public const string APPLICATION = "APPLICATION";
        public const string CONNECTION = "CONNEXION";
        public const string SALESORDER = "COMMANDE";
        public const string CASHIN = "ENCAISSEMENT";
        public const string CASHDRAWER = "TIROIR";
        public const string CANCELLATION = "ANNULATION";
        public const string CASHAUTOMATE = "MONNAYEUR";
        public const string CUSTOMERACCOUNT = "COMPTE CLIENT";
        #endregion
    }
}
