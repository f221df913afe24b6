using Brimera.Objects;
using Brimera.Objects.Permissions;
using System;

namespace Brimera.Objects.Permissions
{
    /// <summary>
    /// Observation passive de la décision des portes aval : aucune modification de
    /// <see cref="IUserPermissions"/>, aucun effet métier.
    /// </summary>
    public interface IUserPermissionObserver
    {
        /// <summary>Observation avec contexte direct.</summary>
        void Observe(UserPermission permission, bool currentAllowed, string action, UserPermissionContext context = null);

        /// <summary>Observation avec fabrique de contexte paresseuse.</summary>
        void Observe(UserPermission permission, bool currentAllowed, string action, Func<UserPermissionContext> contextFactory);
    }
}
