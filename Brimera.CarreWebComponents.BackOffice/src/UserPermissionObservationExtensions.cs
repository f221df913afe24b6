/*
 * Reports a permission check to an IUserPermissionObserver when one is registered; with none
 * registered, the call does nothing.
 */
using Brimera.Objects.Permissions;
using Microsoft.Extensions.DependencyInjection;

namespace Brimera.CarreWebComponents.BackOffice;

public static class UserPermissionObservationExtensions
{
    public static void ObservePermission( this IServiceProvider services, UserPermission permission, bool currentAllowed, string action )
    => services.GetService<IUserPermissionObserver>()?.Observe( permission, currentAllowed, action );
}
