using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.Accounting
{
    /// <summary>
    /// Profils métier du plan comptable : pour chaque métier, la liste des comptes
    /// de produit qu'il utilise, chacun avec son code, son libellé et son numéro.
    ///
    /// Quatre profils : RESTAURANT, BOULANGERIE, EPICERIE et COIFFURE.
    /// Les numéros d'un profil ne tombent pas forcément sur un compte déjà
    /// connu : il peut falloir ajouter des comptes, Apply s'en charge.
    ///
    /// Un fichier dont les comptes de produit ne correspondent à aucun profil
    /// n'est pas reconnu par Detect.
    /// </summary>
    public static class BusinessAccountProfiles
    {
        /// <summary>
        /// Profile order matters: Detect returns the first profile whose expected sales accounts
        /// match, so two profiles that resolve to the same set would always report the earlier one.
        /// </summary>
        public static readonly IReadOnlyList<BusinessAccountProfile> All =
            new List<BusinessAccountProfile>
            {
                new BusinessAccountProfile("RESTAURANT", "RESTAURANT, BAR, CAFÉ", new BusinessAccount[]
                {
                    Services("10", "10", "706110"),
                    Services("20", "20", "706120"),
                    Fabricated("55", "5,5", "701205"),
                    Fabricated("10", "10", "701210"),
                    Resold("55", "5,5", "707105"),
                    Resold("10", "10", "707110"),
                    Resold("20", "20", "707120")
                }),
                new BusinessAccountProfile("BOULANGERIE", "BOULANGERIE", new BusinessAccount[]
                {
                    Fabricated("55", "5,5", "701105"),
                    Fabricated("10", "10", "701210"),
                    Resold("55", "5,5", "707105"),
                    Resold("10", "10", "707110"),
                    Resold("20", "20", "707120")
                }),
                new BusinessAccountProfile("EPICERIE", "ÉPICERIE", new BusinessAccount[]
                {
                    Goods("55", "5,5", "707105"),
                    Goods("10", "10", "707110"),
                    Goods("20", "20", "707120")
                }),
                new BusinessAccountProfile("COIFFURE", "COIFFURE", new BusinessAccount[]
                {
                    Services("20", "20", "706220"),
                    Goods("20", "20", "707320")
                })
            };

        /// <summary>
        /// These prefixes form the start of the generated codes. Changing one renames every
        /// fabricated or resold account code, and stored files then no longer match any profile.
        /// </summary>
        public const string FabricatedPrefix = "produitFabrique";
        public const string ResoldPrefix = "produitRevendu";

        /// <summary>
        /// The code joins the prefix to the rate token, so "10" gives produitServices10. The label
        /// uses the percent text instead, so "5,5" gives "5,5 %" while the code carries "55".
        /// </summary>
        private static BusinessAccount Services(string rate, string percent, string number) =>
            new BusinessAccount("produitServices" + rate, number, "Prestations de services " + percent + " %");

        /// Ventes de marchandises.
        private static BusinessAccount Goods(string rate, string percent, string number) =>
            new BusinessAccount("produitBiens" + rate, number, "Ventes de marchandises " + percent + " %");

        /// <summary>
        /// The same rate can map to different numbers across profiles: the restaurant's 5,5
        /// fabricated account is 701205, the bakery's is 701105.
        /// </summary>
        private static BusinessAccount Fabricated(string rate, string percent, string number) =>
            new BusinessAccount(FabricatedPrefix + rate, number, "Produits fabriqués " + percent + " %");

        private static BusinessAccount Resold(string rate, string percent, string number) =>
            new BusinessAccount(ResoldPrefix + rate, number, "Marchandises revendues en l'état " + percent + " %");

        /// <summary>
        /// The lookup ignores case, so "restaurant" finds RESTAURANT. An unknown code returns null,
        /// and Apply turns that into an ArgumentException.
        /// </summary>
        public static BusinessAccountProfile Find(string code) =>
            All.FirstOrDefault(p => string.Equals(p.Code, code, System.StringComparison.OrdinalIgnoreCase));

        /// <summary>Indique si le code désigne un compte de produit.</summary>
        public static bool IsSalesAccount(string code) => AccountingMappingEngine.IsSalesCode(code);

        /// <summary>
        /// Keeps only the account entries that are JSON objects and whose code counts as a sales
        /// code. Any other entry in the accounts array is ignored here.
        /// </summary>
        private static List<JObject> SalesAccounts(JObject root) =>
            ExportMappingAccountsEditor.AccountsOf(root)
                .OfType<JObject>()
                .Where(a => IsSalesAccount((string)a["code"]))
                .ToList();

        /// <summary>Comptes de produit attendus après application du profil : ceux
        /// du fichier expédié, surchargés par ceux du profil (numéro substitué).</summary>
        private static Dictionary<string, string> ExpectedSales(JObject shipped, BusinessAccountProfile profile)
        {
            // ToDictionary throws if the shipped file holds the same sales code twice. Detect and
            // Apply rely on codes being unique.
            Dictionary<string, string> map = SalesAccounts(shipped).ToDictionary(a => (string)a["code"], a => (string)a["numero"]);
            foreach (BusinessAccount account in profile.Accounts)
            {
                // Profile numbers override the shipped ones, and profile codes missing from the
                // shipped file are added. So expected = shipped sales codes plus profile codes.
                map[account.Code] = account.Number;
            }
            return map;
        }

        /// Profil du fichier mémorisé : celui dont les comptes de produit attendus
        /// (ceux de l'expédié, surchargés par le profil) sont exactement les comptes
        /// de produit du fichier, mêmes codes et mêmes numéros, sans compte en plus.
        /// Aucun profil ne correspond : null.
        public static BusinessAccountProfile Detect(string json, string shippedJson)
        {
            // A duplicate sales code in the stored file makes ToDictionary throw rather than fail
            // detection.
            Dictionary<string, string> actual = SalesAccounts(JObject.Parse(json))
                .ToDictionary(a => (string)a["code"], a => (string)a["numero"]);
            // The shipped file is parsed once and reused for every profile tried.
            JObject shipped = JObject.Parse(shippedJson);
            return All.FirstOrDefault(profile =>
            {
                Dictionary<string, string> expected = ExpectedSales(shipped, profile);
                // Comparing counts as well as keys rejects a stored file that has extra sales
                // accounts. Numbers are compared as exact strings.
                return expected.Count == actual.Count && expected.All(e => actual.ContainsKey(e.Key) && actual[e.Key] == e.Value);
            });
        }

        /// <summary>
        /// Apply returns the stored file re-serialised with indentation. Accounts that are not
        /// sales accounts are left as they were.
        /// </summary>
        public static string Apply(string json, string shippedJson, string profileCode)
        {
            // The profile is checked before anything is parsed, so an unknown code fails without
            // touching the JSON.
            BusinessAccountProfile profile = Find(profileCode) ?? throw new System.ArgumentException("profil métier inconnu : " + profileCode);
            JObject root = JObject.Parse(json);
            JArray accounts = ExportMappingAccountsEditor.AccountsOf(root);
            JObject shipped = JObject.Parse(shippedJson);

            // Tout compte de produit du fichier mémorisé absent de l'expédié disparaît ;
            // les autres reprennent leur version expédiée, et les comptes de produit
            // de l'expédié absents du fichier sont ajoutés.
            Dictionary<string, JObject> expected = SalesAccounts(shipped).ToDictionary(a => (string)a["code"]);
            // ToList takes a snapshot first, because Remove and Replace change the array while it
            // is being walked.
            foreach (JObject account in SalesAccounts(root).ToList())
            {
                string code = (string)account["code"];
                if (!expected.ContainsKey(code))
                {
                    account.Remove();
                    continue;
                }
                // DeepClone keeps the shipped tree unchanged and avoids putting one token under
                // two parents.
                account.Replace(expected[code].DeepClone());
            }
            // The query runs against the array after the removals and replacements above, so only
            // shipped codes still absent get added. ToList is needed because Add changes the
            // array.
            foreach (System.Collections.Generic.KeyValuePair<string, JObject> attendu in expected.Where(e => accounts.OfType<JObject>().All(a => (string)a["code"] != e.Key)).ToList())
            {
                accounts.Add(attendu.Value.DeepClone());
            }

            // This step must come after the shipped resync. Otherwise the shipped version would
            // overwrite the profile numbers again.
            foreach (BusinessAccount account in profile.Accounts)
            {
                JObject existing = accounts.OfType<JObject>().FirstOrDefault(a => (string)a["code"] == account.Code);
                if (existing == null)
                {
                    // A profile account missing from both files is created with the profile label
                    // and nature "produit".
                    accounts.Add(new JObject
                    {
                        ["code"] = account.Code,
                        ["numero"] = account.Number,
                        ["libelle"] = account.Label,
                        ["nature"] = "produit"
                    });
                }
                else
                {
                    // Ne change que le numéro : le libellé et les autres propriétés
                    // du compte restent en place.
                    existing["numero"] = account.Number;
                }
            }
            return root.ToString(Formatting.Indented);
        }
    }
}
