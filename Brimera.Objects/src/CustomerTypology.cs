namespace Brimera.Objects
{
  // Typologie client, derivee de l'identifiant societe et du code juridique.
  public static class CustomerTypology
  {
    public const string B2C = "B2C";
    public const string B2B = "B2B";
    public const string B2G = "B2G";

    // Regle B2G = code juridique commencant par "7" ; sinon B2B.
    public static string FromLegalCategory(string legalCategory)
    {
      return (legalCategory != null && legalCategory.Trim().StartsWith("7")) ? CustomerTypology.B2G : CustomerTypology.B2B;
    }

    // Sans identifiant societe = B2C.
    public static string Get(string companyId, int? legalCategory)
    {
      if (string.IsNullOrWhiteSpace(companyId)) return CustomerTypology.B2C;
      return CustomerTypology.FromLegalCategory(legalCategory.HasValue ? legalCategory.Value.ToString() : null);
    }
  }
}
