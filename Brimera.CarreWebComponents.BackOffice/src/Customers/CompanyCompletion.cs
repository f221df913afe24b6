using System.Linq;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Customers;

// Complétion des fiches sociétés à partir des données d'entreprise : logique pure, sans HTTP.
public static class CompanyCompletion
{
   // Forme valide d'un SIREN ou d'un SIRET, sinon null
   public static string? Identifier(string? altId1)
   {
      // Spaces are removed first, so "123 456 789" is accepted as "123456789". A null input gives
      // an empty string, which is then rejected.
      string digits = (altId1 ?? string.Empty).Replace(" ", string.Empty);
      // Only 9 digits (SIREN) or 14 digits (SIRET) pass, using ASCII digits only. Any other length
      // or character returns null.
      return digits.Length is 9 or 14 && digits.All(char.IsAsciiDigit) ? digits : null;
   }

   // Répartition du lot : (SIRET à viser, reste : organismes à partager).
   public static (List<Customer> Siret, List<Customer> Other) Split(IEnumerable<Customer> customers)
   {
      // Inactive or null customers are skipped. A customer lands in at most one list, in input
      // order.
      List<Customer> siret = [];
      List<Customer> other = [];
      foreach (var customer in customers)
      {
         if (customer is not { IsActive: true })
            continue;

         string? sirenSiret = Identifier(customer.AltId1);
         // Non-company customers go into a batch only when they carry a valid SIREN or SIRET.
         if (!customer.IsSociety && sirenSiret is null)
            continue; // ni société ni SIREN/SIRET : pas de lot

         // Complet : SIRET + APE + TVA
         if (sirenSiret is not null
             && !string.IsNullOrWhiteSpace(customer.AltId2)
             && !string.IsNullOrWhiteSpace(customer.AltId3))
            continue;

         (sirenSiret is null ? other : siret).Add(customer);
      }
      // Both lists are always returned, and they may be empty.
      return (siret, other);
   }

   // Complète les champs VIDES de la fiche seulement (pas de remplacement : le bulk est
   // rejouable sans dégât) ; true s'il y a eu au moins une complétion.
   // Que des compléments : pas une ligne d'adresse manquante n'est touchée
   public static bool Apply(Customer customer, CompanyDetails company)
   {
      // Each field is set only when it is blank and the source has a value, so running this again
      // never overwrites anything.
      bool changed = false;
      if (string.IsNullOrWhiteSpace(customer.AltId1)
          && !string.IsNullOrWhiteSpace(company.Siret))
      { customer.AltId1 = company.Siret; changed = true; }

      // Legal code in ExtraI2
      if (customer.ExtraI2 is null && int.TryParse(company.LegalCategory, out int legal))
      { customer.ExtraI2 = legal; changed = true; }

      if (string.IsNullOrWhiteSpace(customer.AltId2)
          && !string.IsNullOrWhiteSpace(company.Ape))
      { customer.AltId2 = company.Ape; changed = true; }

      if (string.IsNullOrWhiteSpace(customer.AltId3)
          && !string.IsNullOrWhiteSpace(company.VatNumber))
      { customer.AltId3 = company.VatNumber; changed = true; }

      if (string.IsNullOrWhiteSpace(customer.Description)
          && !string.IsNullOrWhiteSpace(company.CompanyName))
      { customer.Description = company.CompanyName; changed = true; }

      // La présence de la TVA fait foi : à CHAQUE enrichissement (rejouable)
      if (!customer.IsSociety && !string.IsNullOrWhiteSpace(customer.AltId3))
      { customer.IsSociety = true; changed = true; }

      // Returns false when nothing was filled, for example on a second identical run.
      return changed;
   }
}
