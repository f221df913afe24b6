using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace SelvoLio.ViewModels
{
    public partial class UserTaskGroupByDate : ObservableObject
    {
        /// <summary>
        /// Date du groupe.
        /// </summary>
        [ObservableProperty]
        public partial DateTime GroupDate { get; set; }

        /// <summary>
        /// Tâches du groupe pour cette date.
        /// </summary>
        [ObservableProperty]
        public partial ObservableCollection<UserTaskModel> UserTasks { get; set; } = new();

        /// <summary>
        /// Construit un groupe à partir d'une date de référence et d'une séquence de tâches.
        /// </summary>
        /// <param name="groupDate">Jour affiché dans l'en-tête du groupe.</param>
        /// <param name="userTasks">Tâches du groupe ; les éléments sont recopiés dans une <see cref="ObservableCollection{T}"/> pour la liaison XAML.</param>
        public UserTaskGroupByDate(DateTime groupDate, IEnumerable<UserTaskModel> userTasks)
        {
            // GroupDate is stored exactly as given, time part included. Only GroupDateDisplay
            // drops the time.
            GroupDate = groupDate;
            // The items are copied into a new collection, so later changes to the source sequence
            // are not reflected. TaskCount is computed but does not raise change notifications
            // when UserTasks changes.
            UserTasks = new ObservableCollection<UserTaskModel>(userTasks);
        }

        /// <summary>
        /// Date du groupe au format d'affichage « jour, jour mois année » (ex. « lundi, 4 novembre 2025 »).
        /// </summary>
        public string GroupDateDisplay => GroupDate.ToString("dddd, d MMMM yyyy");

        /// <summary>
        /// Nombre de tâches de <see cref="UserTasks"/>.
        /// </summary>
        public int TaskCount => UserTasks.Count;
    }
}
