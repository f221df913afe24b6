/*
 * Database split month states, numbered 0 (Planned) to 6 (Altered) in order.
 */
namespace Brimera.Objects;

public enum EDbSplitMonthState
{
    Planned,
    InProgress,
    Placed,
    Purged,
    Waiting,
    Missing,
    Altered
}
