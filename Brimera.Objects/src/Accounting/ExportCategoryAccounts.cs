using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Accounting
{
    /// <summary>
    /// Comptes de TVA par catégorie TVA de l'export (TLB1, TPS1, TMA1) et par taux,
    /// et comptes de produit du régime de la marge par taux.
    /// Chaque compte est décrit par son code, son libellé, sa nature, le compte
    /// générique qu'il décline et la catégorie TVA qu'il matérialise.
    /// </summary>
    public static class ExportCategoryAccounts
    {
        /// <summary>
        /// One account declared by the export category table: for example tvaBiens20 declines tva20
        /// under TLB1.
        /// </summary>
        public sealed class Definition
        {
            public string Code { get; set; }
            public string Libelle { get; set; }
            public string Nature { get; set; }
            /// <summary>Compte générique dont ce compte est la déclinaison.</summary>
            public string BaseCode { get; set; }
            /// <summary>Catégorie TVA de l'export que le compte matérialise.</summary>
            public string Category { get; set; }
        }

        /// <summary>
        /// Each entry holds a code token and a label percent: { "55", "5,5" } gives the code suffix
        /// 55 and the label "5,5 %".
        /// </summary>
        private static readonly string[][] Rates =
        {
            new[] { "20", "20" }, new[] { "10", "10" }, new[] { "55", "5,5" }, new[] { "21", "2,1" }, new[] { "0", "0" }
        };

        /// <remarks>
        /// Pour chaque nature de TVA : suffixe du code, catégorie TVA de l'export et libellé.
        /// </remarks>
        private static readonly string[][] VatKinds =
        {
            new[] { "Biens", "TLB1", "livraisons de biens" },
            new[] { "Services", "TPS1", "prestations de services" },
            new[] { "Marge", "TMA1", "régime de la marge" }
        };

        /// <summary>
        /// The list is built once, when the class is first used. With 3 VAT kinds × 5 rates plus 5
        /// margin accounts, it holds 20 definitions.
        /// </summary>
        public static IReadOnlyList<Definition> All { get; } = Build();

        /// <summary>
        /// The match is exact and case-sensitive. An unknown code returns null.
        /// </summary>
        public static Definition Find(string code) => All.FirstOrDefault(d => d.Code == code);

        private static IReadOnlyList<Definition> Build()
        {
            var result = new List<Definition>();
            foreach (string[] vatKind in VatKinds)
            {
                foreach (string[] rate in Rates)
                {
                    // Example: Services with rate 55 gives code tvaServices55, base tva55,
                    // category TPS1 and label "TVA collectée 5,5 % - prestations de services
                    // (TPS1)".
                    result.Add(new Definition
                    {
                        Code = "tva" + vatKind[0] + rate[0],
                        BaseCode = "tva" + rate[0],
                        Category = vatKind[1],
                        Nature = "tva",
                        Libelle = "TVA collectée " + rate[1] + " % - " + vatKind[2] + " (" + vatKind[1] + ")"
                    });
                }
            }
            // Comptes de produit du régime de la marge, déclinés des ventes de biens.
            foreach (string[] rate in Rates)
            {
                // Example: rate 10 gives produitMarge10, declining produitBiens10. Its base is
                // therefore a sales code, not a VAT code.
                result.Add(new Definition
                {
                    Code = "produitMarge" + rate[0],
                    BaseCode = "produitBiens" + rate[0],
                    Category = "TMA1",
                    Nature = "produit",
                    Libelle = "Ventes en régime de la marge " + rate[1] + " % (TMA1)"
                });
            }
            return result;
        }
    }
}
