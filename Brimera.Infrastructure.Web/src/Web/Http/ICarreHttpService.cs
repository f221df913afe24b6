using Brimera.TechnicalServices;

namespace Brimera.Infrastructure.Web.Http
{
    /// <summary>
    /// The HTTP service of the hub's REST client: a typed client of its own, so that it gets the hub's
    /// base address and the user-context handler.
    /// </summary>
    public interface ICarreHttpService : IHttpService
    {
    }
}
