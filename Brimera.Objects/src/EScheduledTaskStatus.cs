namespace Brimera.Objects;

/// <summary>
/// Status of a scheduled task message (Message.Type "ScheduledTask"). A task is posted as
/// Scheduled, 0, the status every new message is posted with.
/// </summary>
public enum EScheduledTaskStatus
{
    Scheduled = 0,
}
