using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;

namespace Brimera.CarreWebComponents.BackOffice.Shell;

/// <summary>Accès à l'API de chacun des magasins du compte, pour les lectures multi-sites.</summary>
public interface IBackOfficeStoreApi
{
    IUniversalApiService ForStore(UserStore store);
}
