namespace Brimera.CarreWebComponents.BackOffice.Customers;

// Signe intuitif du compte client (convention du backoffice) face à la valeur brute du
// champ Balance ou Money (convention de la caisse) : un montant jamais saisi posé à 0 par
// la caisse, négatif = le client nous doit, positif = il lui est dû
public static class AccountSign
{
   /// <summary>
   /// This flips the sign: stored -12.50 gives 12.50, and stored 20 gives -20. Zero is returned as
   /// a plain 0.
   /// </summary>
   public static decimal Due(decimal stored)
      => stored == 0 ? 0 : -stored;

   /// <summary>
   /// A null stored value stays null and is not treated as zero.
   /// </summary>
   public static decimal? Due(decimal? stored)
      => stored is { } value ? Due(value) : null;

   // Couleur d'une facture : orange si le client nous doit, le style courant sinon
   public static string? ToBillClass(decimal? stored)
      => stored < 0 ? "mud-warning-text" : null;
}
