/*
 * Filters timeline items by category, user, machine and free text, and lists the categories, users
 * and machines found in a set of items. Matches applies the criteria together: a blank criterion
 * is ignored, and an item must pass every non-blank one. The categories class holds the category
 * codes with their display labels and singular badges, and the text search also reads those
 * labels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects
{
    public class SalesOrderTimelineFilter
    {
        public string Category { get; set; }
        public string UserLogin { get; set; }
        public string PosMachineName { get; set; }
        public string Text { get; set; }

        public List<SalesOrderTimelineItem> Apply(IEnumerable<SalesOrderTimelineItem> items)
        {
            // Null input gives an empty list.
            return (items ?? Enumerable.Empty<SalesOrderTimelineItem>()).Where(Matches).ToList();
        }

        public bool Matches(SalesOrderTimelineItem item)
        {
            // Category is compared exactly, while user and machine ignore case; an item with a
            // null value fails any criterion that is set.
            if (!string.IsNullOrEmpty(Category) && !string.Equals(item.Category, Category, StringComparison.Ordinal))
                return false;
            if (!string.IsNullOrEmpty(UserLogin) && !string.Equals(item.UserLogin, UserLogin, StringComparison.OrdinalIgnoreCase))
                return false;
            if (!string.IsNullOrEmpty(PosMachineName) && !string.Equals(item.PosMachineName, PosMachineName, StringComparison.OrdinalIgnoreCase))
                return false;
            // Blank text matches every item that passed the other criteria.
            if (string.IsNullOrWhiteSpace(Text))
                return true;
            // Text is searched in the type, detail, user, machine, category label and amount;
            // empty parts are dropped before joining with spaces.
            var haystack = string.Join(" ", new[] { item.Type, item.Detail, item.UserLogin, item.PosMachineName, SalesOrderTimelineCategories.Label(item.Category),
                item.Amount == null ? null : item.Amount.Value.ToString("0.00", CultureInfo.CurrentCulture) + " " + item.Amount.Value.ToString("0.00", CultureInfo.InvariantCulture) }
                .Where(part => !string.IsNullOrEmpty(part)));
            // Case and accents are ignored and the search text is trimmed, so "reglement" finds
            // the "RÈGLEMENTS" label.
            return CultureInfo.InvariantCulture.CompareInfo.IndexOf(haystack, Text.Trim(), CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0;
        }

        /// <summary>Compte par catégorie, avec une clé vide pour le total.</summary>
        public static Dictionary<string, int> CountByCategory(IEnumerable<SalesOrderTimelineItem> items)
        {
            var list = (items ?? Enumerable.Empty<SalesOrderTimelineItem>()).ToList();
            // Every known category gets a key, with 0 when it is absent; items with any other
            // category count only in the total.
            var result = SalesOrderTimelineCategories.All.ToDictionary(category => category, category => list.Count(item => item.Category == category));
            result[string.Empty] = list.Count;
            return result;
        }

        public static List<string> Users(IEnumerable<SalesOrderTimelineItem> items)
        {
            return Distinct(items, item => item.UserLogin);
        }

        public static List<string> Machines(IEnumerable<SalesOrderTimelineItem> items)
        {
            return Distinct(items, item => item.PosMachineName);
        }

        private static List<string> Distinct(IEnumerable<SalesOrderTimelineItem> items, Func<SalesOrderTimelineItem, string> select)
        {
            // Blank values are dropped, and values that differ only in case are merged, keeping
            // the first spelling seen. The result is then sorted without regard to case.
            return (items ?? Enumerable.Empty<SalesOrderTimelineItem>()).Select(select).Where(value => !string.IsNullOrWhiteSpace(value)).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(value => value, StringComparer.OrdinalIgnoreCase).ToList();
        }
    }

    /// <summary>Les catégories d'affichage, leurs libellés et leurs badges.</summary>
    public static class SalesOrderTimelineCategories
    {
        public const string Ticket = "TICKET";
        public const string Articles = "ARTICLES";
        public const string Corrections = "CORRECTIONS";
        public const string Kitchen = "CUISINE";
        public const string Payments = "REGLEMENTS";
        public const string Prints = "IMPRESSIONS";
        public const string Documents = "DOCUMENTS";

        /// <summary>
        /// The fixed list of known codes; CountByCategory creates one key per entry.
        /// </summary>
        public static readonly string[] All = { Ticket, Articles, Corrections, Kitchen, Payments, Prints, Documents };

        public static string Label(string category)
        {
            // Only the payments code differs from its label, which adds the accent the code lacks.
            return category == Payments ? "RÈGLEMENTS" : category;
        }

        public static string Badge(string category)
        {
            // Ticket, kitchen and unknown codes are returned unchanged.
            switch (category)
            {
                case Articles:
                    return "ARTICLE";
                case Corrections:
                    return "CORRECTION";
                case Payments:
                    return "RÈGLEMENT";
                case Prints:
                    return "IMPRESSION";
                case Documents:
                    return "DOCUMENT";
                default:
                    return category;
            }
        }
    }
}
