using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel pour un groupe de tâches utilisateur (typiquement une session de travail).
/// Une session correspond à une période de travail d'un utilisateur sur un poste, contenant
/// plusieurs tâches exécutées par les collaborateurs.
///
/// Notes de conception :
/// - L'ordre des tâches dans la collection <see cref="UserTasks"/> est préservé tel que reçu en constructeur.
/// - Les dates et statuts du groupe sont calculés via LINQ à la construction,
///   puis à chaque appel à <see cref="Refresh"/> ; durées et montants sont calculés à la lecture.
/// - L'objet notifie ses changements via PropertyChanged.
/// </summary>
public partial class UserTaskModel : ObservableObject
{
    public UserTaskModel(IEnumerable<UserTask> userTasks, User user)
    {
        UserTasks = new ObservableCollection<UserTask>(userTasks);
        User = user;

        // The constructor expects at least one task. Min over the enum and DateTime values, and
        // LastOrDefault().TaskStatus, cannot produce a value from an empty sequence.
        TaskCode = UserTasks.Min(task => task.TaskCode) ?? string.Empty;
        UserTaskValidationStatus = UserTasks.Min(task => task.ValidationStatus);
        // The summary status is taken from the last task in the received order, so reordering the
        // input changes it.
        UserTaskStatus = UserTasks.LastOrDefault().TaskStatus;

        BeginDate = UserTasks.Min(task => task.BeginDate);
        // A null end on any task keeps the session open. Max would otherwise ignore the null
        // entries.
        EndDate = UserTasks.Any(task => task.EndDate == null)
            ? null
            : UserTasks.Max(t => t.EndDate);

        Name = UserTasks.FirstOrDefault()?.AffectedUserLogin ?? string.Empty;
        // "useranonym" is the image used when no user is attached.
        ImageSource = User == null ? "useranonym" : User.ImageSource;
    }

    /// <summary>Code de tâche (le plus bas dans l'ordre alphabétique du groupe)</summary>
    [ObservableProperty]
    private string? taskCode;

    /// <summary>Tâches regroupées dans cette session (ordre préservé tel que construit)</summary>
    [ObservableProperty]
    private ObservableCollection<UserTask> userTasks;

    /// <summary>Utilisateur contrôlé (peut être null)</summary>
    [ObservableProperty]
    private User? user;

    /// <summary>Indique si la session est sélectionnée côté UI</summary>
    [ObservableProperty]
    private bool isSelected;

    /// <summary>Nom affiché (login du collaborateur contrôlé)</summary>
    [ObservableProperty]
    private string? name;

    /// <summary>Chemin de l'image de profil</summary>
    [ObservableProperty]
    private string? imageSource;

    /// <summary>Date du début de la première tâche</summary>
    [ObservableProperty]
    private DateTime beginDate;

    /// <summary>Date de fin de la dernière tâche ; null si au moins une tâche est encore en cours</summary>
    [ObservableProperty]
    private DateTime? endDate;

    /// <summary>Statut de validation le plus bas du groupe</summary>
    [ObservableProperty]
    private EUserTaskValidationStatus userTaskValidationStatus;

    /// <summary>
    /// Statut de tâche résumé du groupe, calculé comme le statut de la dernière tâche de la collection.
    /// </summary>
    [ObservableProperty]
    private EUserTaskStatus userTaskStatus;

    /// <summary>Somme des durées de toutes les tâches du groupe (temps actif hors pauses)</summary>
    public TimeSpan TotalDuration
    {
        get
        {
            TimeSpan duration = TimeSpan.Zero;

            foreach (var task in UserTasks)
            {
                // Every task is summed, cancelled ones included.
                duration += task.Duration;
            }

            return duration;
        }
    }

    /// <summary>Représentation HHh MMm SSs de <see cref="TotalDuration"/>, avec jours cumulés en heures</summary>
    public string TotalDurationString
    {
        get
        {
            // Whole days are folded into the hour count, so 1 day 2h 5m 9s gives "26h 05m 09s".
            var hours = TotalDuration.Days * 24 + TotalDuration.Hours;
            var minutes = TotalDuration.Minutes;
            var seconds = TotalDuration.Seconds;

            return $"{hours:D2}h {minutes:D2}m {seconds:D2}s";
        }
    }

    /// <summary>
    /// Durée totale de pause tenue par le contrôlé pendant la session :
    /// (EndDate ?? Now) - BeginDate - TotalDuration.
    /// Borné inférieurement à zéro (peut devenir négatif si calcul issu de chevauchements ou de l'horloge).
    /// </summary>
    public TimeSpan TotalPauseDuration
    {
        get
        {
            TimeSpan total;
            var end = EndDate ?? DateTime.Now;

            // Garde-fou : si EndDate < BeginDate (horloge désynchronisée, données incohérentes),
            // on ramène l'intervalle à zéro pour éviter une durée négative.
            if (end < BeginDate)
                end = BeginDate;

            // Pause time is the elapsed span minus active time. For example, with BeginDate at
            // 08:00, end at 12:00 and TotalDuration of 3h30, the pause is 30m. While the session
            // is open, the value follows DateTime.Now but is only re-notified by Refresh.
            total = end - BeginDate - TotalDuration;

            // A negative pause happens when task durations add up to more than the session span,
            // as with overlapping tasks.
            if (total < TimeSpan.Zero)
                return TimeSpan.Zero;

            return total;
        }
    }

    /// <summary>Représentation texte de <see cref="TotalPauseDuration"/> (HHh MMm)</summary>
    public string TotalPauseDurationString
    {
        get
        {
            // Days are folded into hours as in TotalDurationString; seconds are dropped.
            var hours = TotalPauseDuration.Days * 24 + TotalPauseDuration.Hours;
            var minutes = TotalPauseDuration.Minutes;

            return $"{hours:D2}h{minutes:D2}m";
        }
    }

    /// <summary>Somme des montants actuels des tâches non annulées (status != Cancelled)</summary>
    public decimal TotalCurrentAmount
    {
        get
        {
            var total = 0m;

            foreach (var task in UserTasks)
            {
                // Cancelled tasks contribute no amount. Here they are excluded even when all tasks
                // are cancelled, unlike in Refresh.
                if (task.TaskStatus != EUserTaskStatus.Cancelled)
                    total += task.CurrentAmount;
            }

            return total;
        }
    }

    /// <summary>
    /// Vrai si toutes les tâches du groupe sont terminées.
    /// </summary>
    public bool IsFinish
    {
        get
        {
            foreach (var task in UserTasks)
            {
                if (!task.IsFinish)
                    return false;
            }

            // An empty group counts as finished.
            return true;
        }
    }

    /// <summary>
    /// Propage les notifications de montant aux tâches du groupe puis notifie les agrégats de montant et de durée.
    /// À appeler après toute modification du montant ou du statut des tâches sous-jacentes.
    /// </summary>
    public void NotifyAmountChanged()
    {
        foreach (var task in UserTasks)
        {
            task.NotifyAmountChanged();
        }

        // Only the amount and the duration text are re-notified here; pause values and dates wait
        // for Refresh.
        OnPropertyChanged(nameof(TotalCurrentAmount));
        OnPropertyChanged(nameof(TotalDurationString));
    }

    /// <summary>
    /// Recalcule l'ensemble des agrégats visibles (dates, durées, montants, statuts) à partir de la collection
    /// actuelle. Préserve le <see cref="Name"/> existant si aucune tâche ne fournit d'AffectedUserLogin.
    /// </summary>
    public void Refresh()
    {
        var validTasks = UserTasks.Where(t => t.TaskStatus != EUserTaskStatus.Cancelled).ToList();
        // Cancelled tasks are ignored unless every task is cancelled, so a fully cancelled group
        // still gets dates and statuses from its own tasks.
        var tasks = validTasks.Count > 0 ? validTasks : [.. UserTasks];

        // With an empty collection the previous values are kept and no change is notified.
        if (!tasks.Any())
        {
            return;
        }

        BeginDate = tasks.Min(t => t.BeginDate);
        // A null end on any task means the session is still open. Max alone would skip nulls and
        // report a finished end.
        EndDate = tasks.Any(t => t.EndDate == null) ? null : tasks.Max(t => t.EndDate);

        // The summary status depends on collection order: it is the last non-cancelled task's
        // status.
        UserTaskStatus = tasks.Last().TaskStatus;
        UserTaskValidationStatus = tasks.Min(t => t.ValidationStatus);
        // The current Name is kept when the first task has no login.
        Name = tasks.FirstOrDefault()?.AffectedUserLogin ?? Name;

        OnPropertyChanged(nameof(TotalDuration));
        OnPropertyChanged(nameof(TotalDurationString));
        OnPropertyChanged(nameof(TotalCurrentAmount));
        OnPropertyChanged(nameof(TotalPauseDuration));
        OnPropertyChanged(nameof(TotalPauseDurationString));
        OnPropertyChanged(nameof(IsFinish)); 
    }
}
