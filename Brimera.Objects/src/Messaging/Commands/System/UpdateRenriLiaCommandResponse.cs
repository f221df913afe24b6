using Brimera.Objects.Updates;

namespace Brimera.Objects.Messaging.Commands.System
{
    /// <summary>
    /// Réponse de la mise à jour POS du logiciel.
    /// Accepted, la commande a été acceptée, sinon refusé.
    /// Outcome, précise si mise à jour ou pas.
    /// La version installée actuellement,
    /// Disponible pour être installé.
    /// Le message associé à la commande.
    /// Si la mise a jour est déjà en télécharment, sinon null
    /// Le message d'une déconnexion si la mise à jour la nécessite, sinon false.
    /// </summary>
    public sealed class UpdateRenriLiaCommandResponse
    {
        public bool Accepted { get; set; }
        public RenriLiaUpdateOutcome? Outcome { get; set; }
        public string InstalledVersion { get; set; }
        public string AvailableVersion { get; set; }
        public string Message { get; set; }
        public string BusyReason { get; set; }
        public bool Disconnected { get; set; }

        /// <summary>Une demande refusée<p/>Le canal est invalide ou l'opérateur non reconnu, rien en licence.</summary>
        public static UpdateRenriLiaCommandResponse Refused(string message, string installedVersion)
        {
            return new UpdateRenriLiaCommandResponse
            {
                Accepted = false,
                InstalledVersion = installedVersion,
                Message = message
            };
        }

        /// <summary>
        /// La demande acceptée donne accept, autrement un message avec le CANAL
        /// </summary>
        public static UpdateRenriLiaCommandResponse FromDecision(RenriLiaUpdateDecision decision, string installedVersion, string channel)
        {
            // Stays null when the decision carries no release.
            var available = decision.Release?.Version;

            // A null channel gives an empty name in the message rather than an exception.
            var canalUpper = (channel ?? string.Empty).Trim().ToUpperInvariant();
            string message;
            switch (decision.Outcome)
            {
                case RenriLiaUpdateOutcome.Proceed:
                    message = $"MISE A JOUR VERS {available} ACCEPTEE (CANAL {canalUpper}). ELLE EST PROPOSÉE SUR LA CAISSE.";
                    break;
                case RenriLiaUpdateOutcome.UpToDate:
                    message = $"DEJA A JOUR ({installedVersion}, CANAL {canalUpper}).";
                    break;
                case RenriLiaUpdateOutcome.NoPackage:
                    message = $"AUCUNE VERSION A INSTALLER SUR LE CANAL {canalUpper}.";
                    break;
                case RenriLiaUpdateOutcome.NotCompatible:
                    message = "MISE A JOUR NON AUTORISEE DEPUIS CETTE VERSION. LA CAISSE N'EST PAS MODIFIEE.";
                    break;
                // Every outcome not listed above, including any added later, gets the licence
                // message.
                default:
                    message = $"LA LICENCE NE COUVRE PAS LA VERSION {available}. LA CAISSE N'EST PAS MODIFIEE.";
                    break;
            }

            return new UpdateRenriLiaCommandResponse
            {
                Accepted = decision.Outcome == RenriLiaUpdateOutcome.Proceed,
                Outcome = decision.Outcome,
                InstalledVersion = installedVersion,
                AvailableVersion = available,
                Message = message
            };
        }
    }
}
