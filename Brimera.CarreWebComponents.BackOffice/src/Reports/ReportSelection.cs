using Brimera.Objects.api.DTO;

namespace Brimera.CarreWebComponents.BackOffice.Reports;

/// <summary>
/// Pure logic behind the report screens' restaurant picker search box and group check-boxes.
/// </summary>
public static class ReportSelection
{
    /// <summary>The group key of a restaurant with no group of its own.</summary>
    public const string NoGroup = "";

    /// <summary>
    /// Restaurants filed under this literal name are treated as ungrouped.
    /// </summary>
    private const string UndefinedGroup = "Non défini";

    /// <summary>
    /// Picks the group key a restaurant is filed under: its <see cref="RestaurantInfo.GroupName"/>,
    /// with "Non défini" (in any casing) folded into <see cref="NoGroup"/> so a restaurant
    /// nobody grouped sorts last under a blank heading.
    /// </summary>
    public static string GroupOf(UserStore store)
    {
        // A missing Info or GroupName gives an empty key, which is the same as NoGroup, so these
        // restaurants file under the blank heading.
        string name = store.Info?.GroupName?.Trim() ?? string.Empty;
        // The comparison uses the current culture, so how "Non défini" folds can vary with the
        // user's culture settings.
        return name.Equals(UndefinedGroup, StringComparison.CurrentCultureIgnoreCase)
            ? NoGroup
            : name;
    }

    /// <summary>
    /// The restaurants a report actually consults: the chosen ones, in list order, or all of
    /// them when none is chosen. A selection naming no known restaurant falls back to all of
    /// them rather than querying an empty filter.
    /// </summary>
    public static IReadOnlyList<UserStore> Effective(IReadOnlyList<UserStore> all, IReadOnlyCollection<string> selected)
    {
        UserStore[] picked = all.Where(store => Contains(selected, store.PosId)).ToArray();
        // An empty selection, or one naming only unknown ids, yields the full list itself rather
        // than a copy, so the report never runs with an empty filter.
        return picked.Length == 0 ? all : picked;
    }

    /// <summary>True when the selection names no known restaurant, so every restaurant is consulted.</summary>
    public static bool IsAll(IReadOnlyList<UserStore> all, IReadOnlyCollection<string> selected)
        => !all.Any(store => Contains(selected, store.PosId));

    /// <summary>
    /// Drops stored selections naming a restaurant no longer in the list, keeping the rest in
    /// list order. Used to restore a remembered choice without reviving ids of restaurants
    /// that are gone.
    /// </summary>
    public static IReadOnlyList<string> Prune(IReadOnlyList<UserStore> all, IEnumerable<string> selected)
    {
        List<string> kept = [];
        // Output follows list order, not stored order, and repeated stored ids collapse to one
        // entry per listed restaurant.
        kept.AddRange(all.Where(store => Contains([.. selected], store.PosId)).Select(store => store.PosId));
        return kept;
    }

    /// <summary>
    /// Flips one restaurant: off if it is chosen, appended last if it is not, keeping the
    /// existing selections otherwise.
    /// </summary>
    public static IReadOnlyList<string> Toggle(IReadOnlyList<string> selected, string posId)
        => Contains(selected, posId)
            ? [.. selected.Where(id => !id.Equals(posId, StringComparison.OrdinalIgnoreCase))]
            : [.. selected, posId];

    /// <summary>Every restaurant chosen.</summary>
    public static IReadOnlyList<string> SelectAll(IReadOnlyList<UserStore> all)
    {
        List<string> ids = [];
        ids.AddRange(all.Select(store => store.PosId));
        return ids;
    }

    /// <summary>
    /// Switches a whole group on (appending its restaurants in list order) or off (dropping
    /// them) in one go, keeping every other selection.
    /// </summary>
    public static IReadOnlyList<string> SelectGroup(IReadOnlyList<string> selected, IReadOnlyList<UserStore> all, string group, bool on)
    {
        // Group keys compare with the current culture and no case, the same way as GroupOf and
        // Groups, so a heading picked from Groups matches its restaurants.
        string[] members = all.Where(store => GroupOf(store).Equals(group, StringComparison.CurrentCultureIgnoreCase))
                              .Select(store => store.PosId)
                              .ToArray();
        // Members are removed from the kept selection first, so switching a group on never lists a
        // restaurant twice and always moves its restaurants to the end, in list order.
        IEnumerable<string> rest = selected.Where(id => !Contains(members, id));

        if (on)
        {
            List<string> joined = [];
            joined.AddRange(rest);
            joined.AddRange(members);
            return joined;
        }
        else
        {
            List<string> noMembers = [];
            noMembers.AddRange(rest);
            return noMembers;
        }        
    }

    /// <summary>How chosen a group's restaurants are: none, some or all.</summary>
    public static GroupCheckState StateOf(IReadOnlyList<UserStore> all, IReadOnlyCollection<string> selected, string group)
    {
        UserStore[] members = all.Where(store => GroupOf(store).Equals(group, StringComparison.CurrentCultureIgnoreCase)).ToArray();
        int chosen = members.Count(store => Contains(selected, store.PosId));
        // A group with no members counts as None, because zero chosen is tested before the All
        // comparison.
        return chosen == 0 ? GroupCheckState.None
             : chosen == members.Length ? GroupCheckState.All
             : GroupCheckState.Some;
    }

    /// <summary>
    /// The groups present in the list: named groups first, alphabetical, then the unnamed ones
    /// gathered under one blank heading.
    /// </summary>
    public static IReadOnlyList<string> Groups(IReadOnlyList<UserStore> all)
    {
        List<string> sorted = [];
        // OrderBy on false before true places the blank NoGroup heading after every named group.
        // Distinct ignoring case merges "Nord" and "nord" into one heading, keeping the first
        // spelling met.
        sorted.AddRange(all.Select(GroupOf).Distinct(StringComparer.CurrentCultureIgnoreCase)
                           .OrderBy(group => group.Length == 0).ThenBy(group => group, StringComparer.CurrentCultureIgnoreCase));
        return sorted;
    }

    /// <summary>
    /// True when a restaurant matches the picker filter text: its display name, name, address
    /// line, city, postal code or group, case-insensitively.
    /// </summary>
    public static bool Matches(UserStore store, string text)
        => new[]
        {
            store.Info?.DisplayName,
            store.Info?.Name,
            store.Info?.AddressLine1,
            store.Info?.City,
            store.Info?.PostalCode,
            store.Info?.GroupName,
        }.Any(value => value?.Contains(text, StringComparison.CurrentCultureIgnoreCase) == true);

    /// <summary>
    /// Restaurant ids compare ordinally and without case, so "ab1" and "AB1" count as the same
    /// restaurant in every selection check.
    /// </summary>
    private static bool Contains(IReadOnlyCollection<string> ids, string posId)
        => ids.Contains(posId, StringComparer.OrdinalIgnoreCase);
}
