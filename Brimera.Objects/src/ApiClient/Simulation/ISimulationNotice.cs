/*
 * Exposes one read-only Text string for a simulation notice.
 */
namespace Brimera.Objects.ApiClient.Simulation
{
    public interface ISimulationNotice
    {
        string Text { get; }
    }
}
