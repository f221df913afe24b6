/*
 * Registers the API client layer in a dependency injection container: two interface defaults that
 * are added only when absent, then a fixed list of concrete API service classes. Every
 * registration is scoped, so within one container scope each type resolves to one shared instance,
 * and a new scope gets new ones. A host can replace the request context or the universal API
 * service by registering its own implementation before calling this method.
 */
using Brimera.Objects.Services.ApiServices;
using Brimera.TechnicalServices;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Brimera.Objects.ApiClient.Extensions;

/// <summary>
/// Enregistre les services API + contexte de requête.
/// </summary>
public static class ApiClientServiceCollectionExtensions
{
    /// <summary>
    /// Call this during startup, before the service provider is built, because registrations added
    /// to the collection afterwards do not reach a provider that already exists.
    /// </summary>
    public static IServiceCollection AddBrimeraObjectsApiClient(this IServiceCollection services)
    {
        // TryAddScoped does nothing when an IApiClientRequestContext is already registered, so
        // EmptyApiClientRequestContext is only a fallback. A host that registers its own context
        // after this call adds a second descriptor instead, and resolving a single instance then
        // takes the last one.
        services.TryAddScoped<IApiClientRequestContext, EmptyApiClientRequestContext>();
        // The same fallback rule applies here: HttpClientUniversalApiService is used only if no
        // IUniversalApiService was registered earlier.
        services.TryAddScoped<IUniversalApiService, HttpClientUniversalApiService>();

        // The services below are registered under their own class types rather than interfaces,
        // and with AddScoped instead of TryAddScoped. Calling this method twice therefore adds
        // duplicate descriptors, and resolving an IEnumerable of one of these types would return
        // it twice.
        services.AddScoped<AiApiService>();
        services.AddScoped<BillGroupApiService>();
        services.AddScoped<BlobDataApiService>();
        services.AddScoped<BrandApiService>();
        services.AddScoped<BusinessEntityApiService>();
        services.AddScoped<RenriLiaPlusConfigApiService>();
        services.AddScoped<CashBookApiService>();
        services.AddScoped<FactoryApiService>();
        services.AddScoped<SalesOrderIssuesApiService>();
        services.AddScoped<ConfigApiService>();
        services.AddScoped<ProductConfigurationApiService>();
        services.AddScoped<RecipeApiService>();
        services.AddScoped<ReferenceDataApiService>();
        services.AddScoped<CustomerAccountApiService>();
        services.AddScoped<CustomerApiService>();
        services.AddScoped<CustomerDisplayApiService>();
        services.AddScoped<CustomerOptionApiService>();
        services.AddScoped<DbSplitApiService>();
        services.AddScoped<StockApiService>();
        services.AddScoped<DocumentApiService>();
        services.AddScoped<ExportApiService>();
        services.AddScoped<ExternalEditionApiService>();
        services.AddScoped<FiscalArchiveApiService>();
        services.AddScoped<GiftCardApiService>();
        services.AddScoped<GroupDataApiService>();
        services.AddScoped<HealthApiService>();
        services.AddScoped<ImageProcessingApiService>();
        services.AddScoped<LabelApiService>();
        services.AddScoped<LittleBillApiService>();
        services.AddScoped<LogApiService>();
        services.AddScoped<MailApiService>();
        services.AddScoped<MessageApiService>();
        services.AddScoped<OrderPreparationPrinterDocumentApiService>();
        services.AddScoped<PaymentTypeApiService>();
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
        services.AddScoped<RealTimeDataApiService>();
        services.AddScoped<RoleApiService>();
        services.AddScoped<SalesLocationApiService>();
        services.AddScoped<SalesLocationItemApiService>();
        services.AddScoped<SalesLocationDecorationApiService>();
        services.AddScoped<CashFundApiService>();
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
        services.AddScoped<ZReportApiService>();

        // Returns the same collection so that further registrations can be chained.
        return services;
    }
}
