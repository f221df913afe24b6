/*
 * Registers the back office services in a dependency-injection container in one call. Defaults
 * added with TryAdd are skipped when the host has already registered that service type, so a host
 * overrides them by registering its own first. The navigation service is replaced outright, while
 * the remaining services and the per-area JSON localizers go in through plain Add calls.
 */
using Brimera.CarreWebComponents.BackOffice.Accounting.Resources;
using Brimera.CarreWebComponents.BackOffice.Accounts.Resources;
using Brimera.CarreWebComponents.BackOffice.Administration.Resources;
using Brimera.CarreWebComponents.BackOffice.Anomalies.Resources;
using Brimera.CarreWebComponents.BackOffice.Referentials.Resources;
using Brimera.CarreWebComponents.BackOffice.Bills;
using Brimera.CarreWebComponents.BackOffice.Bills.Resources;
using Brimera.CarreWebComponents.BackOffice.CashBook.Resources;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.CarreWebComponents.BackOffice.Customers;
using Brimera.CarreWebComponents.BackOffice.Customers.Resources;
using Brimera.CarreWebComponents.BackOffice.Devices.Resources;
using Brimera.CarreWebComponents.BackOffice.Factory.Resources;
using Brimera.CarreWebComponents.BackOffice.Fidelity.Resources;
using Brimera.CarreWebComponents.BackOffice.Health.Resources;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.CarreWebComponents.BackOffice.Mail.Resources;
using Brimera.CarreWebComponents.BackOffice.MonthlyBills.Resources;
using Brimera.CarreWebComponents.BackOffice.Quotations;
using Brimera.CarreWebComponents.BackOffice.Quotations.Resources;
using Brimera.CarreWebComponents.BackOffice.Reports.Resources;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.CarreWebComponents.BackOffice.Stats.Resources;
using Brimera.CarreWebComponents.BackOffice.Stock.Resources;
using Brimera.CarreWebComponents.BackOffice.Stores.Resources;
using Brimera.CarreWebComponents.BackOffice.Products;
using Brimera.CarreWebComponents.BackOffice.Products.Form;
using Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Images;
using Brimera.CarreWebComponents.BackOffice.Products.MenuImport;
using Brimera.CarreWebComponents.BackOffice.Products.MenuImport.Resources;
using Brimera.CarreWebComponents.BackOffice.Products.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell.Resources;
using Brimera.CarreWebComponents.BackOffice.Shell;
using Brimera.CarreWebComponents.BackOffice.TimeTracking;
using Brimera.CarreWebComponents.BackOffice.TimeTracking.Resources;
using Brimera.CarreWebComponents.BackOffice.ZReports;
using Brimera.CarreWebComponents.BackOffice.ZReports.Resources;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Services.ApiServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Brimera.CarreWebComponents.BackOffice;

/// <summary>
/// Registration of the per-point-of-sale BackOffice object services.
/// </summary>
public static class BackOfficeServiceCollectionExtensions
{
    public static IServiceCollection AddCarreWebBackOffice(this IServiceCollection services)
    {
        // Scoped gives each scope, such as a Blazor circuit, its own instance, which matters here
        // because the instance caches a JS module tied to that circuit's IJSRuntime.
        services.TryAddScoped<IFileDelivery, BrowserFileDelivery>();
        services.TryAddScoped<ApplicationObjects.EstablishmentCurrency>();
        services.TryAddTransient<MudBlazor.MudLocalizer, BoMudLocalizer>();
        // Singleton: one set of pivot limits is shared by every scope, unlike the scoped defaults
        // around it.
        services.TryAddSingleton<IStatsPivotLimits, DefaultStatsPivotLimits>();
        // These fallback implementations apply only when the host registers no invoice licence,
        // point-of-sale feature set or quotation host of its own.
        services.TryAddScoped<Bills.IInvoiceSystemLicence, NoInvoiceSystemLicence>();
        services.TryAddScoped<Shell.IPosFeatures, AllPosFeatures>();
        services.TryAddScoped<IQuotationHost, NoQuotationHost>();
        services.TryAddScoped<IStatsColumnStore, BrowserStatsColumnStore>();
        services.TryAddScoped<Stats.IStatsBoardLayoutStore, PosStatsBoardLayoutStore>();
        services.TryAddScoped<Stats.IManagerInputsStore, PosManagerInputsStore>();
        services.TryAddScoped<Stores.StoreSession>();
        // The catalog comes from a host-registered IBackOfficeAppCatalogProvider when one exists
        // and its Catalog is not null; otherwise BackOfficeApps.Default is used. GetService
        // returns null instead of throwing when no provider is registered. The service type comes
        // from the lambda's return type.
        services.TryAddScoped( sp => sp.GetService<Shell.IBackOfficeAppCatalogProvider>()?.Catalog
                                  ?? BackOfficeApps.Default );
        services.TryAddScoped<Shell.BackOfficeProfileService>();
        services.TryAddScoped<ZCurrentCache>();
        services.TryAddScoped<ZReportListState>();
        services.TryAddScoped<CashFundApiService>();
        // Replace removes an existing NavigationOrchestratorService registration and adds this
        // one, so the back office navigation wins even when the host registered its own
        // implementation earlier.
        services.Replace( ServiceDescriptor.Scoped<NavigationOrchestratorService, BackOfficeNavigationService>() );

        // Annuaire des entreprises (API publique officielle).
        services.AddHttpClient<CompanySearch>( client =>
                                               {
                                                   // Typed client: the HttpClient configured here is
                                                   // injected into CompanySearch, and the relative
                                                   // paths it requests resolve against this base
                                                   // address.
                                                   client.BaseAddress = new Uri( "https://recherche-entreprises.api.gouv.fr/" );
                                                   // A request that runs longer than eight seconds is
                                                   // cancelled, and the caller sees a
                                                   // TaskCanceledException.
                                                   client.Timeout = TimeSpan.FromSeconds( 8 );
                                               } );

        // From here on, each Add call appends a registration even if the host already has one, and
        // the last registration wins when a single instance is resolved. BackOfficeFeatures is a
        // singleton read from IConfiguration once, on first resolution, so later configuration
        // changes are not picked up. Without an IConfiguration, every flag it reads is false,
        // while Preparation stays true.
        return services
               .AddScoped<BackOfficeChanges>()
               .AddScoped<GuestCountVisibility>()
               .AddScoped<BackOfficeVerdictMemory>()
               .AddSingleton<BackOfficeFeatures>( sp => new BackOfficeFeatures( sp.GetService<Microsoft.Extensions.Configuration.IConfiguration>() ) )
               .AddScoped<PrintLocationNames>()
               .AddScoped<ProductCreation>()
               .AddScoped<MenuImportWriter>()
               .AddScoped<CustomerCreation>()
               .AddSingleton<IImageResizer, SkiaImageResizer>()
               .AddScoped<ImageJobService>()
               .AddScoped<IProductFormSource, ApiProductFormSource>()
               .AddScoped<TimeTrackingPdf>()
               .AddScoped<StatsSource>()
               .AddScoped<LiveStatsSource>()
               .AddScoped<PivotLoader>()

               .AddEmbeddedJsonLocalizer<ProductsText>()
               .AddEmbeddedJsonLocalizer<ProductFormText>()
               .AddEmbeddedJsonLocalizer<MenuImportText>()
               .AddEmbeddedJsonLocalizer<MachinesText>()
               .AddEmbeddedJsonLocalizer<DevicesText>()
               .AddEmbeddedJsonLocalizer<ReferentialsText>()
               .AddEmbeddedJsonLocalizer<TimeTrackingText>()
               .AddEmbeddedJsonLocalizer<AdministrationText>()
               .AddEmbeddedJsonLocalizer<StatsText>()
               .AddEmbeddedJsonLocalizer<MailText>()
               .AddEmbeddedJsonLocalizer<ShellText>()
               .AddEmbeddedJsonLocalizer<ZReportsText>()
               .AddEmbeddedJsonLocalizer<HealthText>()
               .AddEmbeddedJsonLocalizer<BillsText>()
               .AddEmbeddedJsonLocalizer<CashBookText>()
               .AddEmbeddedJsonLocalizer<FactoryText>()
               .AddEmbeddedJsonLocalizer<AnomaliesText>()
               .AddEmbeddedJsonLocalizer<QuotationsText>()
               .AddEmbeddedJsonLocalizer<AccountsText>()
               .AddEmbeddedJsonLocalizer<MonthlyBillsText>()
               .AddEmbeddedJsonLocalizer<FidelityText>()
               .AddEmbeddedJsonLocalizer<AccountingText>()
               .AddEmbeddedJsonLocalizer<CustomersText>()
               .AddEmbeddedJsonLocalizer<StockText>()
               .AddEmbeddedJsonLocalizer<StoresText>()
               .AddEmbeddedJsonLocalizer<ReportsText>();
    }
}
