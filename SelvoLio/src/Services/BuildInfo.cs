using System;
using System.Linq;
using System.Reflection;

namespace SelvoLio.Services
{
    /// <summary>
    /// Build-time informations, the configuration the assembly was compiled with.
    /// </summary>
    public static class BuildInfo
    {
        /// <summary>
        /// Read lazily and cached; concurrent first reads may read twice but get the same value.
        /// </summary>
        private static string? S_Configuration;

        /// <summary>
        /// Build configuration of the app, reflects a Debug or Release csproj compilation.
        /// </summary>
        public static string Configuration => S_Configuration ??= ReadConfiguration();

        /// <summary>
        /// True for a Debug build configuration.
        /// </summary>
        public static bool IsDebug => Configuration.StartsWith("Debug", StringComparison.Ordinal);

        private static string ReadConfiguration() => typeof(BuildInfo).Assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>()
            .FirstOrDefault(attribute => attribute.Key == "BuildConfiguration")?.Value ?? "?";
    }
}
