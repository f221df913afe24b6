namespace Brimera.Objects
{
    // Validation state of a UserTask by a manager.
    public enum EUserTaskValidationStatus
    {
        /// <summary>
        /// Independent of EUserTaskStatus: a task can be Ended and still Unpaid.
        /// </summary>
        Unpaid = 0,
        Paid = 1,
        Canceled = 2,
        // Names other versions give to these statuses.
        ValidationRequestNotReceived = Unpaid,
        ToComplete = Unpaid,
        ValidationAccepted = Paid,
        Valid = Paid,
        ValidationRefused = Canceled,
        Rejected = Canceled,
        NotValidated = Unpaid,
        // Names the mark-as-paid flow gives: a task awaiting validation, a task validated.
        IsWaitingForValidation = Unpaid,
        Validated = Paid,
    }
}
