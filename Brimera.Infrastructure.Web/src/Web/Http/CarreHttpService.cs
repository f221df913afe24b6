using Brimera.Infrastructure.Http;
using System.Net.Http;

namespace Brimera.Infrastructure.Web.Http
{
    /// <summary>
    /// Service HTTP du RenriLia Web
    /// </summary>
    public class CarreHttpService : HttpService, ICarreHttpService
    {
        /// <summary>
        /// Adds no behaviour of its own. It exposes HttpService through ICarreHttpService.
        /// </summary>
        public CarreHttpService(HttpClient client) : base(client)
        {
        }
    }
}
