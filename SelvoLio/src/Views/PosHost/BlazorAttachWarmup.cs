using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using SelvoLio.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Pré-sollicitation JIT de la chaîne Blazor, lancée sur le thread pool :
/// sérialisation JSON de la forme du message <c>AttachPage</c> et fabrique
/// de la page hôte.
/// </summary>
public static class BlazorAttachWarmup
{
    /// <summary>
    /// Returns at once. The work runs on the thread pool and is never awaited, so callers cannot
    /// observe when it ends or whether it failed.
    /// </summary>
    public static void Start(ILogger logger)
    {
        Task.Run(() =>
        {
            StartupTrace.Mark("Prechauffage JIT : debut");
            try
            {
                var options = new JsonSerializerOptions(JsonSerializerDefaults.Web);

                // Tableau mixte avec les deux formes de dictionnaires imbriqués
                // Dictionary<string,string[]> et Dictionary<string,List<string>>.
                var doc = new object[] { 0, 1L, "a", null, null };
                doc[3] = new Dictionary<string, string[]> { ["a"] = new[] { "b" } };
                doc[4] = new Dictionary<string, List<string>> { ["a"] = new List<string> { "b" } };
                var json = JsonSerializer.Serialize(doc, options);
                // The result is discarded. Only running the deserialisation path matters.
                JsonSerializer.Deserialize<JsonElement[]>(
                    """["AttachPage","https://0.0.0.1/",0]""", options);

                // Fabrique de la page hôte.
                ActivatorUtilities.CreateFactory(typeof(PosHostApp), Type.EmptyTypes);
            }
            catch (Exception ex)
            {
                // Any failure is caught and only logged, so it never reaches the caller or
                // surfaces as an unobserved task exception.
                logger.LogWarning(ex, "[Demarrage] Prechauffage JIT en echec");
            }
            // This runs after the catch block, so the end mark is written on success and on
            // failure alike.
            StartupTrace.Mark("Prechauffage JIT : fin");
        });
    }
}
