namespace Brimera.Objects
{
    // Lifecycle of a row in the UserTask table.
    // - New: created by a manager, the user does not know about it yet.
    // - Confirmed: user accepted it, ready to start.
    // - Started: user is currently working on it.
    // - Paused: user stopped but did not finish (StartedAt cleared, StopedAt set).
    // - Ended: user finished normally (StopedAt set).
    // - Canceled: withdrawn before completion (by user or by a manager going through another flow).
    public enum EUserTaskStatus
    {
        /// <summary>
        /// Ordinal values are stored per UserTask row; reordering or renumbering changes the
        /// meaning of existing rows.
        /// </summary>
        New = 0,
        Confirmed = 1,
        Started = 2,
        Paused = 3,
        Ended = 4,
        Canceled = 5,
        // Names other versions give to these statuses.
        Created = New,
        Progress = Confirmed,
        InProgress = Started,
        PostAuto = Paused,
        Closed = Ended,
        Post = Ended,
        Done = Ended,
        Validated = Ended,
        Cancelled = Canceled,
        Deleted = Canceled,
        Rejected = Canceled,
        Running = Started,
        Terminated = Ended,
        Finished = Ended,
        SupervisorFinished = Ended,
    }
}
