using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.Services;

namespace SelvoLio.Views.BlazorShared;

/// <summary>
/// The point of sale the shared components work for, as the app's business context knows it once the
/// configuration is loaded: the establishment's POS id and the server machine's name.
/// </summary>
public sealed class BusinessPosContext : IPosContext
{
    public string PosId => BusinessContext.Current.BusinessEntityPosId;

    public string ServerMachineName => BusinessContext.Current.ServerMachineName;
}
