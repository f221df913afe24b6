/*
 * Declares an empty sealed class that has no members, state or behavior.
 */
namespace Brimera.CarreWebComponents.BackOffice.Machines.Resources;

public sealed class MachinesText { }
