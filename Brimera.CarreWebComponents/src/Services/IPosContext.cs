/*
 * Supplies PosId and ServerMachineName. MachineName returns ServerMachineName unless an
 * implementer overrides it.
 */
using System;

namespace Brimera.CarreWebComponents.Services;

public interface IPosContext
{
    String PosId { get; }
    String ServerMachineName { get; }

    String MachineName => ServerMachineName;
}
