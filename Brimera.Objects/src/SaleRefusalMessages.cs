/*
 * Holds the uppercase refusal text for a sale whose card payment was already collected.
 */
namespace Brimera.Objects
{
    public static class SaleRefusalMessages
    {
        public const string CardAlreadyCollected = "CARTE DÉJÀ ENCAISSÉE : ANNULEZ-LA AU TERMINAL OU TERMINEZ LA VENTE QUAND LA CAISSE SERA DÉBLOQUÉE";
    }
}
