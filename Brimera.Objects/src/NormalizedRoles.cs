/*
 * Two sets of static rules. Of collapses a user into Admin, Manager or User, checking the Admin
 * conditions first so that the higher role wins. EntryLevelRules.Resolve picks the entry level
 * from the sales mode, an offset, the user's selection and an affected level.
 */
namespace Brimera.Objects
{
    using System.Collections.Generic;

    public static class NormalizedRoles
    {
        private const int ManagerApplicationFlag = 32;

        /// <summary>Normalise un utilisateur en un des trois rôles applicatifs.</summary>
        public static ENormalizedRole Of(User user)
        {
            // A null user gets the lowest role rather than an exception, and null UserRoles is
            // read as an empty list.
            if (user == null)
                return ENormalizedRole.User;

            var roles = user.UserRoles ?? new List<string>();
            if (user.IsSystem || roles.Contains(Role.Admin) || roles.Contains(Role.SysAdmin))
                return ENormalizedRole.Admin;
            // Bit 32 of UserApplications grants Manager even when no Manager role is listed.
            if (roles.Contains(Role.Manager) || ((int)user.UserApplications & ManagerApplicationFlag) == ManagerApplicationFlag)
                return ENormalizedRole.Manager;
            return ENormalizedRole.User;
        }
    }

    public static class EntryLevelRules
    {
        /// <summary>
        /// Returns 0 when level sales are off. Without a selection, computed mode gives affected
        /// plus offset (2 and 10 give 12) or the offset alone; plain mode gives a positive affected
        /// level, else the offset. With a selection in computed mode, a level below the offset is
        /// kept (5 with offset 10 stays 5), otherwise affected plus offset (12 with affected 3
        /// gives 13) or the selection. In plain mode a positive affected level overrides the
        /// selection.
        /// </summary>
        public static int Resolve(
            bool isLevelSales,
            int offsetLevel,
            int? selectedLevel,
            bool useComputedLevel,
            int? affectedLevel)
        {
            if (!isLevelSales)
                return 0;
            if (!selectedLevel.HasValue)
            {
                if (useComputedLevel)
                {
                    return affectedLevel.HasValue ? affectedLevel.Value + offsetLevel : offsetLevel;
                }
                return affectedLevel.HasValue && affectedLevel.Value > 0 ? affectedLevel.Value : offsetLevel;
            }

            int level = selectedLevel.Value;
            if (useComputedLevel)
            {
                if (level < offsetLevel)
                    return level;
                return affectedLevel.HasValue ? affectedLevel.Value + offsetLevel : level;
            }

            return affectedLevel.HasValue && affectedLevel.Value > 0 ? affectedLevel.Value : level;
        }

        /// <summary>
        /// Chooses the computed level in computed mode and the raw level otherwise.
        /// </summary>
        public static int SelectedLevel(int level, int computedLevel, bool useComputedLevel)
        {
            return useComputedLevel ? computedLevel : level;
        }
    }
}
