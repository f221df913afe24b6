/*
 * Empty class used as the type argument that keys the report text localizer.
 */
namespace Brimera.CarreWebComponents.BackOffice.Reports.Resources;

public sealed class ReportsText;
