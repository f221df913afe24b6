/*
 * Builds the automatic product menu and holds what point-of-sale page view models share.
 * AutomaticProductMenu.Build keeps only visible products, groups them by category name, and
 * returns the categories sorted by name with the catch-all "Autres" group last, each with a stable
 * id. BasePosPageViewModel loads the app and appearance configuration when it is built, pushes the
 * palette to AppPalette whenever the appearance config is replaced, and gives subclasses empty
 * hooks for context changes and UI refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using Microsoft.Maui.Dispatching;
using SelvoLio.Services;
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Pos;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging;
using SelvoLio.Models;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public record UserSelectResult(bool? DialogResult, User? User)
{
    /// <summary>
    /// A null or false DialogResult, or a true one with no User, counts as not confirmed.
    /// </summary>
    public bool IsConfirmed => DialogResult == true && User != null;
}

public sealed class AutomaticMenuCategory(Guid id, string name, IReadOnlyList<Product> products)
{
    public Guid Id { get; } = id;
    public string Name { get; } = name;
    public IReadOnlyList<Product> Products { get; } = products;
}

public static class AutomaticProductMenu
{
    public static readonly Guid OthersId = new("0e6a6d1a-6c35-4f0e-9c3b-e9a9f4a8c001");
    public const string OthersName = "Autres";

    public static IReadOnlyList<AutomaticMenuCategory> Build(
        IEnumerable<Product> products,
        Func<Product, string> displayName,
        System.Globalization.CultureInfo? culture = null)
    {
        // Sorting uses the given culture or the current one and ignores case and accents, so
        // "Éclair" and "eclair" compare equal.
        culture ??= System.Globalization.CultureInfo.CurrentCulture;
        var compare = culture.CompareInfo;
        var options = System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreNonSpace;
        var comparer = Comparer<string>.Create((a, b) => compare.Compare(a, b, options));

        // Products whose category is the taxes one or "AVEC / SANS" are dropped entirely, not
        // moved to Autres.
        var visible = products.Where(product => product.ProductType == EProductType.Product &&
                                                product.ProductStatus != EProductStatus.Hidden &&
                                                product.IsActive == true)
                              .Where(product => !IsTechnical(product.ProductCategoryName));
        // Grouping ignores case but not accents, and each group's key is the spelling of the first
        // product met. Products inside a group are sorted by display name, with ProductId breaking
        // ties. A real category named "Autres", in any case, takes the catch-all id and name.
        // Example: categories "Desserts", none and "boissons" give the order boissons, Desserts,
        // Autres.
        var groups = visible.GroupBy(CategoryName, StringComparer.Create(culture, true))
                            .Select(group =>
                            {
                                var orderedProducts = group.OrderBy(displayName, comparer)
                                                          .ThenBy(product => product.ProductId)
                                                          .ToList();
                                bool isOthers = string.Equals(group.Key, OthersName, StringComparison.OrdinalIgnoreCase);
                                return new AutomaticMenuCategory(isOthers ? OthersId : StableId(group.Key),
                                                                 isOthers ? OthersName : group.Key,
                                                                 orderedProducts);
                            })
                            .OrderBy(category => category.Id == OthersId ? 1 : 0)
                            .ThenBy(category => category.Name, comparer)
                            .ToList();
        return groups;
    }

    /// <summary>
    /// Blank names and the no-category name map to Autres, and other names are trimmed, so " Pizzas
    /// " and "Pizzas" share a group.
    /// </summary>
    private static string CategoryName(Product product) => IsUnset(product.ProductCategoryName) ? OthersName : product.ProductCategoryName!.Trim();
    private static bool IsUnset(string? categoryName) => string.IsNullOrWhiteSpace(categoryName) ||
                                                         string.Equals(categoryName.Trim(), ProductCategory.NoProductCategoryName, StringComparison.OrdinalIgnoreCase);
    private static bool IsTechnical(string? categoryName) => !string.IsNullOrWhiteSpace(categoryName) &&
        (string.Equals(categoryName.Trim(), ProductCategory.TaxesProductCategoryName, StringComparison.OrdinalIgnoreCase) ||
         string.Equals(categoryName.Trim(), "AVEC / SANS", StringComparison.OrdinalIgnoreCase));

    private static Guid StableId(string name)
    {
        using var md5 = MD5.Create();
        // MD5 of the lowercased name gives 16 bytes, which fill the Guid exactly, so the same name
        // in any case gets the same id on every run.
        return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name.ToLowerInvariant())));
    }
}

public abstract partial class BasePosPageViewModel : BaseBusinessPageViewModel
{
    [ObservableProperty]
    private PosContext? _PosContext;

    [ObservableProperty]
    private PosAppearanceConfig _PosAppearanceConfig;

    [ObservableProperty]
    private PosAppConfig _PosAppConfig;

    protected SelvoLio.Services.ConfigChangeTracker ConfigChangeTracker { get; init; }
    protected IDispatcher Dispatcher { get; init; }

    protected IDispatcherTimer? ConfigChangeTrackerTimer { get; set; }

    public BasePosPageViewModel(ViewModelService viewModelService, SelvoLio.Services.ConfigChangeTracker configChangeTracker, IDispatcher dispatcher)
        : base(viewModelService)
    {
        this.Dispatcher = dispatcher;
        this.ConfigChangeTracker = configChangeTracker;
        // The backing fields are set directly, so the generated change handlers, and with them
        // AppPalette.Set, don't run during construction.
        _PosAppConfig = viewModelService.PosConfigBlobService.GetPosAppConfig();
        _PosAppearanceConfig = viewModelService.PosConfigBlobService.GetPosAppearanceConfig(PosLaunchContext.Instance.AppearanceMode);
    }

    public PosLaunchContext PosLaunchContext => PosLaunchContext.Instance;

    partial void OnPosContextChanged(PosContext? value) => InternalOnPosContextChanged(value);

    /// <summary>
    /// Each new appearance config passes its palette to AppPalette, or null when General or Palette
    /// is missing.
    /// </summary>
    partial void OnPosAppearanceConfigChanged(PosAppearanceConfig value) => SelvoLio.Services.AppPalette.Set(value?.General?.Palette);

    /// <summary>
    /// Runs only when PosContext is set to a different value. The base does nothing.
    /// </summary>
    protected virtual void InternalOnPosContextChanged(PosContext? value)
    {
    }

    public override void OnAppearing()
    {
        base.OnAppearing();
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    public override void Loaded()
    {
        base.Loaded();
        if (PosLaunchContext.AppearanceMode != PosAppConfig.DefaultAppearanceMode)
        {
            // Ici on veut mettre à jour l'UI seulement si le bouton du menu avancé "Mode" ne va pas modifier la palette graphique
            RefreshUI();
        }
    }

    protected virtual void RefreshUI()
    {
    }
}
