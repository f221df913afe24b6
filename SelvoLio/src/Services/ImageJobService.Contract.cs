/*
 * Image jobs are keyed by category and pass through preparation, crop, describe and assign steps.
 * Start returns a bool, and CancelAll takes a reason.
 */
namespace SelvoLio.Services;

public enum EImageJobStep
{
    Preparation,
    Crop,
    Describe,
    Assign
}

public interface IImageJobService
{
    ImageJobState? GetJob(string category);
    string? ConsumeReport(string category);
    bool Start(ImageJobRequest request);
    bool HasRunningJob { get; }
    void CancelAll(string reason);
}
