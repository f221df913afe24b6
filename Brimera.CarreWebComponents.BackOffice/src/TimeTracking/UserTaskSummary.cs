/*
 * Condenses a set of user tasks into one summary row and derives dates, status, durations and
 * amounts from that list. Two static factories split a task list either by task code or by
 * assigned login, attaching the User whose login matches, or null. Every derived property
 * recomputes from the list on each read, and BeginDate and Status throw on an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.TimeTracking;

public sealed class UserTaskSummary
{
    public UserTaskSummary(IEnumerable<UserTask> userTasks, User? user)
    {
        UserTasks = userTasks.ToList();
        User = user;
    }

    public List<UserTask> UserTasks { get; }

    public User? User { get; }

    public string Name => UserTasks.FirstOrDefault()?.AffectedUserLogin ?? string.Empty;

    public string TaskCode => UserTasks.Min(task => task.TaskCode) ?? string.Empty;

    public DateTime BeginDate => UserTasks.Min(task => task.BeginDate);

    public DateTime? EndDate
    {
        get
        {
            // A single task with no end date keeps the whole summary open, so null is returned.
            return UserTasks.Any(task => !task.EndDate.HasValue)
                ? null
                : UserTasks.Max(task => task.EndDate);
        }
    }

    /// <summary>
    /// Status comes from the last task in list order, not the latest by date.
    /// </summary>
    public EUserTaskStatus Status => UserTasks.Last().TaskStatus;

    public EUserTaskValidationStatus ValidationStatus => UserTasks.Min(task => task.ValidationStatus);

    public bool IsWorking => Status != EUserTaskStatus.Post && Status != EUserTaskStatus.PostAuto;

    public bool IsFinish => UserTasks.All(task => task.IsFinish);

    public TimeSpan TotalDuration => UserTasks.Aggregate(TimeSpan.Zero, (total, task) => total + task.Duration);

    public TimeSpan TotalPauseDuration
    {
        get
        {
            // For example, begin 09:00, end 12:00 and durations summing to 2h30 give 30m of pause;
            // open summaries measure up to now, and a negative result becomes zero.
            var endTime = EndDate ?? DateTime.Now;
            var wallClock = (endTime < BeginDate ? BeginDate : endTime) - BeginDate;
            var pause = wallClock - TotalDuration;
            return pause < TimeSpan.Zero ? TimeSpan.Zero : pause;
        }
    }

    /// <summary>
    /// PostAuto tasks are left out of the amount.
    /// </summary>
    public decimal TotalCurrentAmount => UserTasks.Where(task => task.TaskStatus != EUserTaskStatus.PostAuto).Sum(task => task.CurrentAmount);

    public static string FormatDuration(TimeSpan duration, bool withSeconds = true)
    {
        // Hours come from TotalHours, so 1 day 2h 5m 3s prints as "26h 05m 03s".
        return withSeconds
            ? $"{(int)duration.TotalHours:D2}h {duration.Minutes:D2}m {duration.Seconds:D2}s"
            : $"{(int)duration.TotalHours:D2}h{duration.Minutes:D2}m";
    }

    public static List<UserTaskSummary> GroupByTaskCode(IEnumerable<UserTask> tasks, IReadOnlyCollection<User> users)
    {
        return tasks
            .GroupBy(task => task.TaskCode)
            .OrderBy(group => group.First().AffectedUserLogin)
            .Select(group => new UserTaskSummary(group, users.FirstOrDefault(user => user.Login == group.First().AffectedUserLogin)))
            .ToList();
    }

    public static List<UserTaskSummary> GroupByUser(IEnumerable<UserTask> tasks, IReadOnlyCollection<User> users)
    {
        return tasks
            .GroupBy(task => task.AffectedUserLogin)
            .Select(group => new UserTaskSummary(group, users.FirstOrDefault(user => user.Login == group.Key)))
            .ToList();
    }
}
