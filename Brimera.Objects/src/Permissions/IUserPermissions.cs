namespace Brimera.Objects.Permissions
{
    /// <summary>
    /// A null context means the check uses the current user.
    /// </summary>
    public interface IUserPermissions
    {
        /// <summary>
        /// Returns true when the context user can perform the permission.
        /// </summary>
        /// <param name="permission">Permission to check.</param>
        /// <param name="context">Optional context. If null, the execution current user is used.</param>
        bool Can(UserPermission permission, UserPermissionContext context = null);
    }
}
