namespace Brimera.Objects
{
    /// <summary>
    /// Qualification des lignes d'une demande de licence d'un poste supplémentaire :
    /// type de poste, codes et libellés de facturation.
    /// </summary>
    public static class LicenceRequestMachine
    {
        /// <summary>DeviceCategory ↔ type côté backoffice/facturation.</summary>
        public static ELicenceRequestMachine Of(PosMachine machine, bool isConnectedMachine)
        {
            // Order matters: a smartphone also flagged as mobile is billed as Pad, and device
            // flags win over the connected-machine flag.
            if (machine.IsSmartphone)
            {
                return ELicenceRequestMachine.Pad;
            }

            if (machine.IsMobile)
            {
                return ELicenceRequestMachine.Mobile;
            }

            if (machine.IsTab)
            {
                return ELicenceRequestMachine.Tab;
            }

            if (machine.IsKiosk)
            {
                return ELicenceRequestMachine.Kiosk;
            }

            if (!isConnectedMachine)
            {
                return ELicenceRequestMachine.MainMachine;
            }

            return ELicenceRequestMachine.ConnectedMachine;
        }

        /// <summary>Code de facturation copié dans le contrat et sur la session MAJ.</summary>
        public static string BillingCode(string levelCode, ELicenceRequestMachine kind)
        {
            // Pad and Mobile share the PAD billing code; main machines keep the level code passed
            // in.
            switch (kind)
            {
                case ELicenceRequestMachine.ConnectedMachine:
                    return "SAT";
                case ELicenceRequestMachine.Pad:
                case ELicenceRequestMachine.Mobile:
                    return "PAD";
                case ELicenceRequestMachine.Kiosk:
                    return "BORNE";
                case ELicenceRequestMachine.Tab:
                    return "TABLETTE";
                default:
                    return levelCode;
            }
        }

        /// <summary>Libellé de l'option de facturation (MOBILE distinct du PAD).</summary>
        public static string BillingLabel(string levelCode, ELicenceRequestMachine kind)
        {
            // Mobile differs from Pad only in its label; its billing code stays PAD.
            if (kind == ELicenceRequestMachine.Mobile)
            {
                return "MOBILE";
            }

            return BillingCode(levelCode, kind);
        }

        /// <summary>Qualifiant humain du type de poste.</summary>
        public static string SubType(PosMachine machine, bool isMainMachine)
        {
            if (machine.IsSmartphone || machine.IsMobile)
            {
                return "Smartphone";
            }

            if (machine.IsTab)
            {
                return "Tablette";
            }

            if (machine.IsKiosk)
            {
                return "Kiosk";
            }

            if (!isMainMachine)
            {
                return "Secondaire";
            }

            return "Principale";
        }

        /// <summary>Code d'article d'abonnement d'un poste additionnel actif.</summary>
        public static string SubscriptionCode(string billingCode)
        {
            return "ABT-" + billingCode;
        }

        /// <summary>Code d'article de prolongation (période incluse dans le code).</summary>
        public static string ExtendSubscriptionCode(string billingCode, int months)
        {
            // For example billing code PAD and 12 months give "MPAD12".
            return "M" + billingCode + months.ToString();
        }

        /// <summary>Code d'article de mise à jour de contrat (durée pratiquée sur la ligne).</summary>
        public static string UpdateContractCode(string billingCode, int months)
        {
            // For example SAT and 6 months give "MJSAT6".
            return "MJ" + billingCode + months.ToString();
        }

        /// <summary>Code d'option permanente : préfixe, puis durée éventuelle de MAJ.</summary>
        public static string PermanentCode(string billingCode, int updateMonths)
        {
            // No separator: SAT and 0 months give "SAT0".
            return billingCode + updateMonths.ToString();
        }
    }
}
