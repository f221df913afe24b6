/*
 * Builds a fixed list of read-only referential tables, each pairing a URL slug, a title and a
 * description with an async loader. Each loader fetches entities from an ApiReferentialSource,
 * sorts them and maps them to display rows. Find picks a table from that list by slug. Detail and
 * Roles build each row's secondary line, leaving out absent values so that flags such as inactive
 * or admin appear only when set. Loaders share no state and run on every call, so nothing is
 * cached between loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.Objects;

namespace SelvoLio.Views.BlazorShared;

/// <summary>One line displayed by the referential grid.</summary>
public sealed record ReferentialRow(string Name, string? Code, string? Detail, string? BackColor = null, string? ForeColor = null);

/// <summary>One table of the read-only referential screen.</summary>
public sealed record ReferentialDefinition(
  string Slug,
  string Title,
  string Description,
  Func<ApiReferentialSource, Task<ReferentialRow[]>> LoadAsync);

/// <summary>
/// The referential tables surfaced by the read-only screen, each shown as a
/// single grid.
/// </summary>
public static class ReferentialCatalog
{
    /// <summary>
    /// Returns null for a null or empty role collection, so Detail leaves it out of the row;
    /// otherwise each role's string form is joined with ", ".
    /// </summary>
    private static string? Roles(User user)
    {
        var roles = user.UserRoles;
        // The property pattern is false for both a null collection and a zero count, so one test
        // covers both cases.
        return roles is { Count: > 0 } ? string.Join(", ", roles) : null;
    }

    /// <summary>Finds one table by its URL slug, or null when unknown.</summary>
    public static ReferentialDefinition? Find(string? slug)
        => All.FirstOrDefault(definition => definition.Slug == slug);

    /// <summary>Joins the non-empty parts with a middot — a row's secondary line.</summary>
    private static string? Detail(params string?[] parts)
    {
        // Null, empty and whitespace-only parts are dropped before joining; for example
        // Detail("A", null, " ", "B") yields "A · B".
        var joined = string.Join(" · ", parts.Where(part => !string.IsNullOrWhiteSpace(part)));
        // An all-blank input returns null rather than an empty string, so the row shows no
        // secondary line at all.
        return joined.Length == 0 ? null : joined;
    }

    /// <summary>
    /// The array order is the order in which tables are listed. Find returns the first table whose
    /// slug matches, so a duplicated slug would hide any later entry with that slug.
    /// </summary>
    public static readonly ReferentialDefinition[] All =
    [
        new("tva", "TVA", "Taux et comptes comptables",
            async source => (await source.GetTaxesAsync()).OrderBy(t => t.Name)
                .Select(t => new ReferentialRow(t.Name, t.Code,
                    Detail(t.Value.ToString("P2"), t.AccountingAccountGroupCode, t.IsActive ? null : "INACTIF")))
                .ToArray()),
        new("categories", "Catégories", "Premier niveau du catalogue",
            async source => (await source.GetCategoriesAsync()).OrderBy(c => c.Name)
                .Select(c => new ReferentialRow(c.Name, c.Code, Detail(c.Description, c.BarCode), c.BackColor, c.ForeColor))
                .ToArray()),
        new("sous-categories", "Sous-catégories", "Second niveau, avec sa catégorie",
            async source =>
            {
                // Categories are loaded before sub-categories to map each category id to its name.
                // ToDictionary throws if two categories share an id. A sub-category whose category
                // id is not found gets a null name: it sorts ahead of the named ones, and Detail
                // omits the name from its secondary line.
                var categories = (await source.GetCategoriesAsync()).ToDictionary(c => c.ProductCategoryId, c => c.Name);
                return (await source.GetSubCategoriesAsync()).OrderBy(s => categories.GetValueOrDefault(s.ProductCategoryId)).ThenBy(s => s.Name)
                    .Select(s => new ReferentialRow(s.Name, s.Code,
                        Detail(categories.GetValueOrDefault(s.ProductCategoryId), s.Description, s.BarCode), s.BackColor, s.ForeColor))
                    .ToArray();
            }),
        new("marques", "Marques", "Marques de produits",
            async source => (await source.GetBrandsAsync()).OrderBy(b => b.Name)
                .Select(b => new ReferentialRow(b.Name, null, b.Description, b.BackColor, b.ForeColor))
                .ToArray()),
        new("fournisseurs", "Fournisseurs", "Coordonnées et code comptable",
            async source => (await source.GetSuppliersAsync()).OrderBy(s => s.Name)
                .Select(s => new ReferentialRow(s.Name, s.AccountingCode,
                    Detail(s.ContactName, s.Phone, s.Mobile, s.Email), s.BackColor, s.ForeColor))
                .ToArray()),
        new("adjectifs", "Commentaires", "Déclinaisons proposées à la vente",
            async source => (await source.GetAdjectivesAsync()).OrderBy(a => a.Category).ThenBy(a => a.Index)
                .Select(a => new ReferentialRow(a.Name, null, Detail(a.Category, a.Description)))
                .ToArray()),
        new("etiquettes", "Étiquettes", "Libellés libres posés sur les produits",
            async source => (await source.GetLabelsAsync()).OrderBy(l => l.Category).ThenBy(l => l.Name)
                .Select(l => new ReferentialRow(l.Name, l.Code, Detail(l.Category, l.Description)))
                .ToArray()),
        new("utilisateurs", "Utilisateurs", "Comptes de caisse et leurs rôles",
            async source => (await source.GetUsersAsync()).OrderBy(u => u.Login)
                .Select(u => new ReferentialRow(u.Login, u.AlternateId,
                    Detail(u.GroupName, u.Description, Roles(u), u.IsAdmin ? "ADMIN" : null, u.IsActive ? null : "INACTIF")))
                .ToArray()),
        new("roles", "Rôles", "Droits attribuables aux utilisateurs",
            async source => (await source.GetRolesAsync()).OrderBy(r => r.Name)
                .Select(r => new ReferentialRow(r.Name, r.RoleId, Detail(r.Description, r.IsActive ? null : "INACTIF")))
                .ToArray()),
        new("machines", "Machines", "Caisses, tablettes et bornes déclarées",
            async source => (await source.GetMachinesAsync()).OrderBy(m => m.Name)
                .Select(m => new ReferentialRow(m.Name, m.BusinessDeviceId,
                    Detail(m.DeviceName, m.DeviceType, m.Area, m.LocalIp, m.IsActive ? null : "INACTIVE"), m.BackColor, m.ForeColor))
                .ToArray()),
        new("pages", "Pads de vente", "Pages standard et leurs boutons",
            async source => (await source.GetProductPagesAsync()).OrderBy(p => p.PageIndex)
                .Select(p => new ReferentialRow(p.Name, p.PageIndex.ToString(),
                    Detail(p.Description, p.NameAlias1, p.IsVisible ? null : "MASQUÉE"), p.BackColor, p.ForeColor))
                .ToArray()),
    ];
}
