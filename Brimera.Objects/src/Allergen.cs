/*
 * Holds a fixed catalogue of fourteen allergens with display names in French, English, Spanish and
 * German, and turns a free-form allergen field into codes, catalogue entries or a display string.
 * GetAllergensNum is the single parsing step: a comma list made entirely of integers is returned
 * as-is; anything else is uppercased, stripped of accents and tested against one keyword regex per
 * allergen in S_Names. GetAllergens maps those numbers back onto entries from GetAll.
 * GetAllergensString then joins the entries' names in the current application language.
 */
using Brimera.ApplicationObjects;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Brimera.Objects
{
    /// <summary>
    /// An allergen entry; static members parse stored allergen fields, instance members carry the
    /// localised names and the picture used to show the allergen.
    /// </summary>
    public class Allergen
    {
        /// <summary>
        /// Builds a new list on every call, so a caller may change or reorder it without affecting
        /// other callers; entries are ordered by their French Name, not by Code.
        /// </summary>
        public static List<Allergen> GetAll()
        {
            return new List<Allergen> {
                new Allergen {
                    Code = EAllergen.Peanut,
                    Name = "ARACHIDES", NameFR = "ARACHIDES", NameEN = "PEANUTS", NameES = "MANÍ", NameDE = "ERDNÜSSE",
                    Description = "Cacahuètes et produits à base d'arachides.",
                    ImagePath = "Allergens/arachide", ImageName = "arachide.png"
                },
                new Allergen {
                    Code = EAllergen.Celery,
                    Name = "CÉLERI", NameFR = "CÉLERI", NameEN = "CELERY", NameES = "APIO", NameDE = "SELLERIE",
                    Description = "Céleri et produits à base de céleri.",
                    ImagePath = "Allergens/celeri", ImageName = "celeri.png"
                },
                new Allergen {
                    Code = EAllergen.Shellfish,
                    Name = "CRUSTACÉ", NameFR = "CRUSTACÉ", NameEN = "SHELLFISH", NameES = "CRUSTÁCEOS", NameDE = "KREBSTIERE",
                    Description = "Tous les crustacés et produits à base de crustacés (crevettes, crabes, homards...).",
                    ImagePath = "Allergens/crustace", ImageName = "crustace.png"
                },
                new Allergen {
                    Code = EAllergen.Treenut,
                    Name = "FRUITS À COQUE", NameFR = "FRUITS À COQUE", NameEN = "TREE NUTS", NameES = "FRUTOS SECOS", NameDE = "SCHALENNÜSSE",
                    Description = "Amandes, noisettes, noix, noix de cajou, noix de pécan, noix du Brésil, pistaches, noix de macadamia.",
                    ImagePath = "Allergens/fruitcoque", ImageName = "fruitcoque.png"
                },
                new Allergen {
                    Code = EAllergen.Gluten,
                    Name = "GLUTEN", NameFR = "GLUTEN", NameEN = "GLUTEN", NameES = "GLUTEN", NameDE = "GLUTEN",
                    Description = "Blé, seigle, orge, avoine, épeautre, kamut ou leurs hybrides.",
                    ImagePath = "Allergens/gluten", ImageName = "gluten.png"
                },
                new Allergen {
                    Code = EAllergen.Milk,
                    Name = "LAIT", NameFR = "LAIT", NameEN = "MILK", NameES = "LECHE", NameDE = "MILCH",
                    Description = "Lait et produits à base de lait (y compris lactose).",
                    ImagePath = "Allergens/lait", ImageName = "lait.png"
                },
                new Allergen {
                    Code = EAllergen.Lupin,
                    Name = "LUPIN", NameFR = "LUPIN", NameEN = "LUPIN", NameES = "ALTRAMUZ", NameDE = "LUPINE",
                    Description = "Lupin et produits à base de lupin.",
                    ImagePath = "Allergens/lupin", ImageName = "lupin.png"
                },
                new Allergen {
                    Code = EAllergen.Mollusk,
                    Name = "MOLLUSQUE", NameFR = "MOLLUSQUE", NameEN = "MOLLUSK", NameES = "MOLUSCO", NameDE = "WEICHTIERE",
                    Description = "Mollusques et produits à base de mollusques (calmars, huîtres, moules...).",
                    ImagePath = "Allergens/mollusque", ImageName = "mollusque.png"
                },
                new Allergen {
                    Code = EAllergen.Mustard,
                    Name = "MOUTARDE", NameFR = "MOUTARDE", NameEN = "MUSTARD", NameES = "MOSTAZA", NameDE = "SENF",
                    Description = "Moutarde et produits à base de moutarde.",
                    ImagePath = "Allergens/moutarde", ImageName = "moutarde.png"
                },
                new Allergen {
                    Code = EAllergen.Egg,
                    Name = "OEUF", NameFR = "OEUF", NameEN = "EGG", NameES = "HUEVO", NameDE = "EI",
                    Description = "Oeufs et produits à base d'œufs.",
                    ImagePath = "Allergens/oeuf", ImageName = "oeuf.png"
                },
                new Allergen {
                    Code = EAllergen.Fish,
                    Name = "POISSON", NameFR = "POISSON", NameEN = "FISH", NameES = "PESCADO", NameDE = "FISCH",
                    Description = "Poissons et produits à base de poissons.",
                    ImagePath = "Allergens/poisson", ImageName = "poisson.png"
                },
                new Allergen {
                    Code = EAllergen.Sesame,
                    Name = "SÉSAME", NameFR = "SÉSAME", NameEN = "SESAME", NameES = "SÉSAMO", NameDE = "SESAM",
                    Description = "Graines de sésame et produits à base de sésame.",
                    ImagePath = "Allergens/sesame", ImageName = "sesame.png"
                },
                new Allergen {
                    Code = EAllergen.Soy,
                    Name = "SOJA", NameFR = "SOJA", NameEN = "SOY", NameES = "SOJA", NameDE = "SOJA",
                    Description = "Soja et produits à base de soja.",
                    ImagePath = "Allergens/soja", ImageName = "soja.png"
                },
                new Allergen {
                    Code = EAllergen.Sulphites,
                    Name = "SULFITE", NameFR = "SULFITE", NameEN = "SULPHITES", NameES = "SULFITOS", NameDE = "SULFITE",
                    Description = "Anhydride sulfureux et sulfites, en concentration de 10 mg/kg ou plus.",
                    ImagePath = "Allergens/sulfite", ImageName = "sulfite.png"
                }
            };
        }

        // Word-bounded matching over the uppercased, accent-free text; a trailing S
        // is accepted so that plurals such as "GLUTENS" still match.
        private static Regex Words(params string[] words)
        {
            // The words are joined unescaped into one alternation, so entries may hold regex
            // fragments. For example "TREE ?NUT" matches "TREENUT" and "TREE NUT", and with the
            // optional S also "TREE NUTS". Patterns must therefore be written in uppercase with no
            // accents, to match the text GetAllergensNum prepares.
            return new Regex(@"\b(" + string.Join("|", words) + @")S?\b", RegexOptions.Compiled);
        }

        /// <summary>
        /// Every code in GetAll needs an entry here, because GetAllergensNum indexes this
        /// dictionary directly and a missing key would throw. The compiled regexes are built once,
        /// when the type is initialised.
        /// </summary>
        private static readonly Dictionary<EAllergen, Regex> S_Names = new Dictionary<EAllergen, Regex>
        {
            { EAllergen.Peanut, Words("ARACHIDE", "CACAHUETE", "PEANUT") },
            { EAllergen.Celery, Words("CELERI", "CELERY") },
            { EAllergen.Shellfish, Words("CRUSTACE", "CREVETTE", "CRABE", "HOMARD", "LANGOUSTINE", "SHELLFISH") },
            { EAllergen.Treenut, Words("FRUITS? A COQUE", "NOIX", "NOISETTE", "AMANDE", "PISTACHE", "CAJOU", "PECAN", "MACADAMIA", "TREE ?NUT") },
            { EAllergen.Gluten, Words("GLUTEN", "BLE", "SEIGLE", "ORGE", "AVOINE", "EPEAUTRE", "KAMUT") },
            { EAllergen.Milk, Words("LAIT", "LACTOSE", "LAITIER", "MILK") },
            { EAllergen.Lupin, Words("LUPIN") },
            { EAllergen.Mollusk, Words("MOLLUSQUE", "MOULE", "HUITRE", "CALMAR", "MOLLUSK") },
            { EAllergen.Mustard, Words("MOUTARDE", "MUSTARD") },
            { EAllergen.Egg, Words("OEUF", "EGG") },
            { EAllergen.Fish, Words("POISSON", "FISH") },
            { EAllergen.Sesame, Words("SESAME") },
            { EAllergen.Soy, Words("SOJA", "SOY") },
            { EAllergen.Sulphites, Words("SULFITE", "SULPHITE", "SO2") },
        };

        public static List<int> GetAllergensNum(string allergensCodes)
        {
            // Null or empty input yields an empty list; a whitespace-only string goes on to
            // keyword matching and also ends up empty.
            if (string.IsNullOrEmpty(allergensCodes))
            {
                return new List<int>();
            }
            // Empty entries are removed before trimming, so " , " leaves one blank item, which
            // fails to parse and sends the whole string to keyword matching; ",,," leaves no items
            // at all, and the numeric branch then returns an empty list.
            List<string> values = allergensCodes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).
                Select(s => s.Trim()).ToList();
            // All-or-nothing: "1, 3" returns [1, 3] in input order with duplicates kept, but
            // "1,LAIT" fails here and is matched only by keywords, so the 1 is ignored.
            if (values.All(s => int.TryParse(s, out _)))
            {
                return values.Select(int.Parse).ToList();
            }

            // Uppercasing comes first so that œ becomes Œ. Œ is then spelled out by hand because
            // it is a ligature that Unicode decomposition does not split. Example: "Œufs, crème"
            // becomes "OEUFS, CREME", and "OEUFS" matches Egg through the optional trailing S.
            string text = WithoutAccents(allergensCodes.ToUpperInvariant().Replace("Œ", "OE"));
            // Each allergen is tested once, so a code appears at most once however often it is
            // mentioned; the result is sorted by the codes' integer values.
            return GetAll().Select(a => a.Code).Where(code => S_Names[code].IsMatch(text)).
                Select(code => (int)code).OrderBy(n => n).ToList();
        }

        /// <summary>
        /// FormD splits a letter such as É into E plus a combining accent, and dropping every
        /// non-spacing mark keeps only the base letter, so "CÉLERI" becomes "CELERI".
        /// </summary>
        private static string WithoutAccents(string text)
        {
            StringBuilder builder = new StringBuilder();
            string decomposed = text.Normalize(NormalizationForm.FormD);
            for (int i = 0; i < decomposed.Length; i++)
            {
                char character = decomposed[i];
                if (CharUnicodeInfo.GetUnicodeCategory(character) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(character);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Names follow the order of GetAllergens; when nothing is recognised the result is an
        /// empty string, not null.
        /// </summary>
        public static string GetAllergensString(string allergensCodes)
        {
            List<Allergen> allergens = GetAllergens(allergensCodes);
            return string.Join(", ", allergens.Select(a => a.TranslatedName));
        }

        /// <summary>
        /// Keeps the order and duplicates of the parsed numbers, so "2,2" gives the same entry
        /// twice; numbers with no catalogue entry are skipped without error.
        /// </summary>
        public static List<Allergen> GetAllergens(string allergensCodes)
        {
            List<Allergen> result = new List<Allergen>();
            List<int> allergensNum = GetAllergensNum(allergensCodes);
            List<Allergen> allAllergens = GetAll();
            foreach (int allergenCode in allergensNum)
            {
                if (allAllergens.Any(a => (int)a.Code == allergenCode))
                {
                    result.Add(allAllergens.First(a => (int)a.Code == allergenCode));
                }
            }
            return result;
        }

        public EAllergen Code { get; set; }
        /// <summary>
        /// French label, used by TranslatedName whenever the language-specific name is null.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Description text exists only in French; it is not translated.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// ImagePath is a resource path without extension, and ImageName is the file name including
        /// ".png".
        /// </summary>
        public string ImagePath { get; set; }
        public string ImageName { get; set; }
        
        public string NameFR { get; set; }
        public string NameEN { get; set; }
        public string NameES { get; set; }
        public string NameDE { get; set; }
        /// <summary>
        /// The language is read from BusinessContext on every get, so the same object returns
        /// different text after a language change; French and any language not listed use NameFR.
        /// </summary>
        public string TranslatedName
        {
            get
            {
                switch (BusinessContext.Current.CurrentLanguage)
                {
                    case EAppLanguage.English:
                        return NameEN ?? Name;
                    case EAppLanguage.Spanish:
                        return NameES ?? Name;
                    case EAppLanguage.German:
                        return NameDE ?? Name;
                    default:
                        return NameFR ?? Name;
                }
            }
        }

    }
}
