/*
 * Builds JsonStringLocalizer instances that share this factory's environment and logger. The
 * resource files are named after either the type's short name or the given base name. Each Create
 * call constructs a new localizer, so the Resources files are read again each time.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace Brimera.Infrastructure.Web.Localization
{
    /// <summary>
    /// Factory pour créer des IStringLocalizer lisant les fichiers JSON.
    /// </summary>
    public class JsonStringLocalizerFactory : IStringLocalizerFactory
    {
        private readonly IWebHostEnvironment _Env;
        private readonly ILogger<JsonStringLocalizerFactory> _Logger;

        public JsonStringLocalizerFactory(IWebHostEnvironment env, ILogger<JsonStringLocalizerFactory> logger)
        {
            _Env = env;
            _Logger = logger;
        }

        public IStringLocalizer Create(Type resourceSource)
        {
            // Type.Name carries no namespace, so a type named Messages reads Messages.*.json.
            return new JsonStringLocalizer(_Env, _Logger, resourceSource.Name);
        }

        public IStringLocalizer Create(string baseName, string location)
        {
            return new JsonStringLocalizer(_Env, _Logger, baseName);
        }
    }
}
