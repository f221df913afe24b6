namespace Brimera.TechnicalServices
{
    /// <summary>
    /// Builds business-scoped cache keys so cached entries across branches never collide.
    /// </summary>
    public static class TenantCacheKey
    {
        /// <summary>Joins <paramref name="posId"/> with <paramref name="key"/> using a length prefix so no caller-supplied key can spoof a different <paramref name="posId"/>.</summary>
        public static string For(string posId, string key)
        {
            // Throws for a null, empty or whitespace posId; key is not checked.
            ArgumentException.ThrowIfNullOrWhiteSpace(posId);
            // For example, ("ab", "c:d") gives "2:ab:c:d"; the length fixes where posId ends even
            // when either part holds ':'.
            return $"{posId.Length}:{posId}:{key}";
        }

        /// <summary>
        /// Scopes <paramref name="key"/> to the current business context. Prefer passing
        /// <paramref name="accessor"/> explicitly; when omitted it falls back to
        /// <c>BusinessContext.Current</c>, which is an ambient singleton and therefore wrong
        /// for any handler that dispatches more than one tenant's work in one unit.
        /// </summary>
        public static string ForCurrent(string key, IBusinessContextAccessor? accessor = null)
        {
            // Through an accessor, a blank PosId throws in For.
            if (accessor is not null)
            {
                return For(accessor.PosId, key);
            }

            var businessContext = Brimera.ApplicationObjects.BusinessContext.Current;
            var posId = businessContext.UseWebApiConnection
                ? businessContext.WebApiPosId
                : businessContext.BusinessEntityPosId;
            // Without a PosId the key is returned unscoped and shared by every branch.
            return string.IsNullOrWhiteSpace(posId) ? key : For(posId, key);
        }
    }
}
