/*
 * An empty class, used as the type argument of the Stats string localizer.
 */
namespace Brimera.CarreWebComponents.BackOffice.Stats.Resources;

public sealed class StatsText { }
