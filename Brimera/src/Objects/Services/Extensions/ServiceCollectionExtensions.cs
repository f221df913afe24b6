/*
 * Registers the application's API client classes and business service classes with the Microsoft
 * dependency injection container, in a scoped variant and a singleton variant. Each business
 * method first calls the API method of the same lifetime, so API and business services end up with
 * one shared lifetime. Types are registered by their concrete class, so consumers must ask for the
 * class itself. The one exception is IUniversalApiService, which is forwarded to the
 * UniversalApiService instance. Every method returns the same collection, so calls can be chained.
 */
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;

namespace Brimera.Objects.Services.Extensions;

/// <summary>
/// Extension methods for registering Business and API services in the service collection
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers all API services to the service collection with Scoped lifetime.
    /// Scoped lifetime means one instance per user session - required for multi-user MAUI applications.
    /// Each user gets their own service instance with their own connection parameters and auth headers.
    /// </summary>
    /// <param name="services">The service collection to add services to</param>
    /// <returns>The service collection for method chaining</returns>
    public static IServiceCollection AddApiServicesScoped(this IServiceCollection services)
    {
        // The concrete UniversalApiService is registered first so the forwarding factory on the
        // next line has an instance to return. Scoped instances are separate only per
        // IServiceScope. Resolving from the root provider gives one root-level instance for that
        // provider, or an exception when scope validation is on.
        services.AddScoped<UniversalApiService>();
        // The factory forwards the interface to the concrete registration. Within one scope,
        // asking for IUniversalApiService or UniversalApiService yields the same object and shares
        // its state. AddScoped<IUniversalApiService, UniversalApiService>() would instead build a
        // second, independent instance for interface consumers.
        services.AddScoped<IUniversalApiService>(sp => sp.GetRequiredService<UniversalApiService>());
        // From here down, each API client is registered only under its own class name, with no
        // interface. Code that depends on an interface other than IUniversalApiService cannot
        // resolve these services.
        services.AddScoped<AdvanceSettingsApiService>();
        services.AddScoped<AiApiService>();
        services.AddScoped<BillGroupApiService>();
        services.AddScoped<BlobDataApiService>();
        services.AddScoped<BrandApiService>();
        services.AddScoped<BusinessEntityApiService>();
        services.AddScoped<RenriLiaPlusConfigApiService>();
        services.AddScoped<CashBookApiService>();
        services.AddScoped<SalesOrderIssuesApiService>();
        services.AddScoped<FactoryApiService>();
        services.AddScoped<ConfigApiService>();
        services.AddScoped<ProductConfigurationApiService>();
        services.AddScoped<RecipeApiService>();
        services.AddScoped<ReferenceDataApiService>();
        services.AddScoped<CustomerAccountApiService>();
        services.AddScoped<CustomerApiService>();
        services.AddScoped<CustomerDisplayApiService>();
        services.AddScoped<CustomerOptionApiService>();
        services.AddScoped<DbSplitApiService>();
        services.AddScoped<HealthApiService>();
        services.AddScoped<StockApiService>();
        services.AddScoped<DocumentApiService>();
        services.AddScoped<ExportApiService>();
        services.AddScoped<ExternalEditionApiService>();
        services.AddScoped<FiscalArchiveApiService>();
        services.AddScoped<GiftCardApiService>();
        services.AddScoped<GroupDataApiService>();
        services.AddScoped<ImageProcessingApiService>();
        services.AddScoped<LabelApiService>();
        services.AddScoped<LittleBillApiService>();
        services.AddScoped<LogApiService>();
        services.AddScoped<MailApiService>();
        services.AddScoped<MessageApiService>();
        services.AddScoped<OrderPreparationPrinterDocumentApiService>();
        services.AddScoped<PaymentTypeApiService>();
        services.AddScoped<SalesLockApiService>();
        services.AddScoped<CloudBackupApiService>();
        services.AddScoped<PlanifiedSalesOrderDocumentApiService>();
        services.AddScoped<PosMachineApiService>();
        services.AddScoped<PosMachineProfilApiService>();
        services.AddScoped<ProductAdjectiveApiService>();
        services.AddScoped<ProductApiService>();
        services.AddScoped<ProductCategoryApiService>();
        services.AddScoped<ProductItemApiService>();
        services.AddScoped<ProductPageApiService>();
        services.AddScoped<ProductSetApiService>();
        services.AddScoped<ProductSubCategoryApiService>();
        services.AddScoped<ProductSupplierApiService>();
        services.AddScoped<QuotationApiService>();
        services.AddScoped<RealTimeDataApiService>();
        services.AddScoped<RoleApiService>();
        services.AddScoped<SalesLocationApiService>();
        services.AddScoped<SalesLocationItemApiService>();
        services.AddScoped<SalesLocationDecorationApiService>();
        services.AddScoped<SalesOrderApiService>();
        services.AddScoped<SalesOrderDetailApiService>();
        services.AddScoped<SalesOrderPaymentApiService>();
        services.AddScoped<SalesTypeApiService>();
        services.AddScoped<StatApiService>();
        services.AddScoped<SupplierApiService>();
        services.AddScoped<SystemConfigurationStateApiService>();
        services.AddScoped<TaxApiService>();
        services.AddScoped<UserApiService>();
        services.AddScoped<UserTaskApiService>();
        // Registration order in this list does not matter for resolution. The container builds
        // constructor dependencies when a service is requested, not when it is added.
        services.AddScoped<ZReportApiService>();

        // Returning the collection lets callers chain further registrations.
        return services;
    }

    /// <summary>
    /// Mirrors AddApiServicesScoped entry for entry but with singleton lifetime, so every scope and
    /// every resolve shares one instance per root provider. A new API service has to be added to
    /// both lists. Otherwise it resolves under one lifetime only and fails under the other.
    /// </summary>
    public static IServiceCollection AddApiServicesSingleton(this IServiceCollection services)
    {
        // Plain Add calls are used rather than TryAdd. Calling this method and the scoped variant
        // on the same collection leaves two descriptors per type. GetService then returns the one
        // added last, while GetServices returns both.
        services.AddSingleton<UniversalApiService>();
        // Same forwarding as in the scoped method: the interface and the concrete class share the
        // single singleton instance instead of the container creating two.
        services.AddSingleton<IUniversalApiService>(sp => sp.GetRequiredService<UniversalApiService>());
        services.AddSingleton<AdvanceSettingsApiService>();
        services.AddSingleton<AiApiService>();
        services.AddSingleton<BillGroupApiService>();
        services.AddSingleton<BlobDataApiService>();
        services.AddSingleton<BrandApiService>();
        services.AddSingleton<BusinessEntityApiService>();
        services.AddSingleton<RenriLiaPlusConfigApiService>();
        services.AddSingleton<CashBookApiService>();
        services.AddSingleton<SalesOrderIssuesApiService>();
        services.AddSingleton<FactoryApiService>();
        services.AddSingleton<ConfigApiService>();
        services.AddSingleton<ProductConfigurationApiService>();
        services.AddSingleton<RecipeApiService>();
        services.AddSingleton<ReferenceDataApiService>();
        services.AddSingleton<CustomerAccountApiService>();
        services.AddSingleton<CustomerApiService>();
        services.AddSingleton<CustomerDisplayApiService>();
        services.AddSingleton<CustomerOptionApiService>();
        services.AddSingleton<DbSplitApiService>();
        services.AddSingleton<HealthApiService>();
        services.AddSingleton<StockApiService>();
        services.AddSingleton<DocumentApiService>();
        services.AddSingleton<ExportApiService>();
        services.AddSingleton<ExternalEditionApiService>();
        services.AddSingleton<FiscalArchiveApiService>();
        services.AddSingleton<GiftCardApiService>();
        services.AddSingleton<GroupDataApiService>();
        services.AddSingleton<ImageProcessingApiService>();
        services.AddSingleton<LabelApiService>();
        services.AddSingleton<LittleBillApiService>();
        services.AddSingleton<LogApiService>();
        services.AddSingleton<MailApiService>();
        services.AddSingleton<MessageApiService>();
        services.AddSingleton<OrderPreparationPrinterDocumentApiService>();
        services.AddSingleton<PaymentTypeApiService>();
        services.AddSingleton<SalesLockApiService>();
        services.AddSingleton<CloudBackupApiService>();
        services.AddSingleton<PlanifiedSalesOrderDocumentApiService>();
        services.AddSingleton<PosMachineApiService>();
        services.AddSingleton<PosMachineProfilApiService>();
        services.AddSingleton<ProductAdjectiveApiService>();
        services.AddSingleton<ProductApiService>();
        services.AddSingleton<ProductCategoryApiService>();
        services.AddSingleton<ProductItemApiService>();
        services.AddSingleton<ProductPageApiService>();
        services.AddSingleton<ProductSetApiService>();
        services.AddSingleton<ProductSubCategoryApiService>();
        services.AddSingleton<ProductSupplierApiService>();
        services.AddSingleton<QuotationApiService>();
        services.AddSingleton<RealTimeDataApiService>();
        services.AddSingleton<RoleApiService>();
        services.AddSingleton<SalesLocationApiService>();
        services.AddSingleton<SalesLocationItemApiService>();
        services.AddSingleton<SalesLocationDecorationApiService>();
        services.AddSingleton<SalesOrderApiService>();
        services.AddSingleton<SalesOrderDetailApiService>();
        services.AddSingleton<SalesOrderPaymentApiService>();
        services.AddSingleton<SalesTypeApiService>();
        services.AddSingleton<StatApiService>();
        services.AddSingleton<SupplierApiService>();
        services.AddSingleton<SystemConfigurationStateApiService>();
        services.AddSingleton<TaxApiService>();
        services.AddSingleton<UserApiService>();
        services.AddSingleton<UserTaskApiService>();
        // This list keeps the same order and membership as the scoped list, which makes the two
        // easier to compare when one of them changes.
        services.AddSingleton<ZReportApiService>();

        // Returning the collection lets callers chain further registrations.
        return services;
    }

    /// <summary>
    /// Registers all Business Services to the service collection with Scoped lifetime.
    /// Scoped lifetime means one instance per user session - required for multi-user MAUI applications.
    /// IMPORTANT: This should be used for applications that access external systems (API, databases).
    /// Singleton lifetime causes crashes in multi-user environments due to unsafe shared state and concurrent access.
    /// </summary>
    /// <param name="services">The service collection to add services to</param>
    /// <returns>The service collection for method chaining</returns>
    public static IServiceCollection AddBusinessServicesScoped(this IServiceCollection services)
    {
        // First register API services
        services.AddApiServicesScoped();

        // Then register Business Services
        services.AddScoped<AddressService>();
        // Business services are added only after the API services, though only the final contents
        // of the collection matter for resolution. What matters is the lifetime match: if any
        // business service takes an API service in its constructor, both being scoped avoids a
        // singleton capturing a scoped dependency, which scope validation rejects.
        services.AddScoped<BlobDataService>();
        services.AddScoped<BrandService>();
        services.AddScoped<BusinessEntityService>();
        services.AddScoped<CashDrawerReportService>();
        // ConfigDataStore does not follow the Service naming of its neighbours, but it is
        // registered the same way and shares the scope's lifetime with the rest.
        services.AddScoped<ConfigDataStore>();
        services.AddScoped<CustomerAccountService>();
        services.AddScoped<BillGroupService>();
        services.AddScoped<CustomerService>();
        services.AddScoped<DbSplitService>();
        services.AddScoped<KioskConfigBlobService>();
        services.AddScoped<PosConfigBlobService>();
        services.AddScoped<PadConfigBlobService>();
        services.AddScoped<LabelService>();
        services.AddScoped<AIService>();
        services.AddScoped<MailService>();
        services.AddScoped<MessageService>();
        services.AddScoped<PaymentTypeService>();
        services.AddScoped<PosMachineProfilService>();
        services.AddScoped<PosMachineService>();
        services.AddScoped<ProductAdjectiveService>();
        services.AddScoped<ProductCategoryService>();
        services.AddScoped<ProductItemService>();
        services.AddScoped<ProductPageService>();
        services.AddScoped<ProductService>();
        services.AddScoped<ProductSetService>();
        services.AddScoped<ProductSubCategoryService>();
        services.AddScoped<RoleService>();
        services.AddScoped<SalesLocationItemService>();
        services.AddScoped<SalesLocationService>();
        services.AddScoped<SalesOrderDetailService>();
        services.AddScoped<SalesOrderPaymentService>();
        services.AddScoped<SalesOrderService>();
        services.AddScoped<SalesTypeService>();
        services.AddScoped<SupplierService>();
        services.AddScoped<SystemConfigurationStateService>();
        services.AddScoped<TaxService>();
        services.AddScoped<UserService>();
        services.AddScoped<GiftCardService>();
        services.AddScoped<LittleBillService>();
        services.AddScoped<UserTaskService>();
        services.AddScoped<ZReportService>();
        services.AddScoped<AccountingExportService>();
        // Like the API services, each business service is registered only by its concrete class,
        // so it must be requested by that class name.
        services.AddScoped<FiscalArchiveService>();

        // The returned collection already holds both the API and business registrations, since the
        // API method ran first.
        return services;
    }

    /// <summary>
    /// Registers all Business Services to the service collection with Singleton lifetime.
    /// WARNING: NEVER use Singleton for MAUI applications - causes race conditions in multi-user mode!
    /// Always use AddBusinessServicesScoped() for client applications accessing external systems.
    /// Singleton is only suitable for stateless, read-only services or static configuration.
    /// </summary>
    /// <param name="services">The service collection to add services to</param>
    /// <returns>The service collection for method chaining</returns>
    public static IServiceCollection AddBusinessServicesSingleton(this IServiceCollection services)
    {
        // First register API services
        services.AddApiServicesSingleton();

        // Then register Business Services
        services.AddSingleton<AddressService>();
        // This list matches the scoped business list one to one. A business service added to only
        // one of the two methods is missing whenever the other method is used to configure the
        // container.
        services.AddSingleton<BlobDataService>();
        services.AddSingleton<BrandService>();
        services.AddSingleton<BusinessEntityService>();
        services.AddSingleton<CashDrawerReportService>();
        services.AddSingleton<ConfigDataStore>();
        services.AddSingleton<CustomerAccountService>();
        services.AddSingleton<BillGroupService>();
        services.AddSingleton<CustomerService>();
        services.AddSingleton<DbSplitService>();
        services.AddSingleton<KioskConfigBlobService>();
        services.AddSingleton<PosConfigBlobService>();
        services.AddSingleton<PadConfigBlobService>();
        services.AddSingleton<LabelService>();
        services.AddSingleton<AIService>();
        services.AddSingleton<MailService>();
        services.AddSingleton<MessageService>();
        services.AddSingleton<PaymentTypeService>();
        services.AddSingleton<PosMachineProfilService>();
        services.AddSingleton<PosMachineService>();
        services.AddSingleton<ProductAdjectiveService>();
        services.AddSingleton<ProductCategoryService>();
        services.AddSingleton<ProductItemService>();
        services.AddSingleton<ProductPageService>();
        services.AddSingleton<ProductService>();
        services.AddSingleton<ProductSetService>();
        services.AddSingleton<ProductSubCategoryService>();
        services.AddSingleton<RoleService>();
        services.AddSingleton<SalesLocationItemService>();
        services.AddSingleton<SalesLocationService>();
        services.AddSingleton<SalesOrderDetailService>();
        services.AddSingleton<SalesOrderPaymentService>();
        services.AddSingleton<SalesOrderService>();
        services.AddSingleton<SalesTypeService>();
        services.AddSingleton<SupplierService>();
        services.AddSingleton<SystemConfigurationStateService>();
        services.AddSingleton<TaxService>();
        services.AddSingleton<UserService>();
        services.AddSingleton<GiftCardService>();
        services.AddSingleton<LittleBillService>();
        services.AddSingleton<UserTaskService>();
        services.AddSingleton<ZReportService>();
        services.AddSingleton<AccountingExportService>();
        // Because these are singletons, any instance state held by these services is shared by
        // every caller of the provider for its whole lifetime.
        services.AddSingleton<FiscalArchiveService>();

        // Returning the collection lets callers chain further registrations after both API and
        // business singletons are in place.
        return services;
    }
}
