/*
 * Reads single flags out of an EPosMachineFlags value; each helper is true only when all of that
 * flag's bits are set, whatever other flags the value holds.
 */
using System;

namespace Brimera.Objects;

public class PosMachineFlagHelper
{
    public static Boolean GetIsSuspended(EPosMachineFlags xFlags) => (xFlags & EPosMachineFlags.IsSuspended) == EPosMachineFlags.IsSuspended;

    public static Boolean GetGiftCardEgcMigrationDone(EPosMachineFlags xFlags) => (xFlags & EPosMachineFlags.GiftCardEgcMigrationDone) == EPosMachineFlags.GiftCardEgcMigrationDone;

    public static Boolean GetPrintsThroughMainMachine(EPosMachineFlags xFlags) => (xFlags & EPosMachineFlags.PrintsThroughMainMachine) == EPosMachineFlags.PrintsThroughMainMachine;
}
