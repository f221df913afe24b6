/*
 * Registers the kiosk manager services in dependency injection.
 */
using Brimera.ApplicationObjects;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Brimera.CarreWebComponents.KioskManager.Services;

public static class ServiceCollectionExtensions
{
	public static IServiceCollection AddCarreWebKioskComponents(this IServiceCollection services, bool scoped = false)
	{
		// Last-resort fallback currency: a host that already registers its own
		// EstablishmentCurrency keeps it.
		services.TryAddScoped<EstablishmentCurrency>();

		// With scoped set, the state service and model get one instance per DI scope. Otherwise a
		// single instance is shared by every consumer of the container. WebPublishJsInterop is
		// scoped in both branches.
		if (scoped)
		{
			services.AddScoped<KioskConfigStateService>();
			services.AddScoped<KioskConfigBlazorModel>();
			services.AddScoped<Brimera.CarreWebComponents.KioskManager.KioskManager.WebPublishJsInterop>();
		}
		else
		{
			services.AddSingleton<KioskConfigStateService>();
			services.AddSingleton<KioskConfigBlazorModel>();
			services.AddScoped<Brimera.CarreWebComponents.KioskManager.KioskManager.WebPublishJsInterop>();
		}

		return services;
	}
}
