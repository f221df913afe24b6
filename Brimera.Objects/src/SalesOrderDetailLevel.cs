/*
 * Represents one level of a sales order and builds its labels, with static helpers that turn a
 * level number into a name. A sales level uses a per-sale name from the shared LevelNames
 * dictionary when one is set. Otherwise it falls back to EN DIRECT for level 0 or A SUIVRE n. A
 * non-sales level becomes COUVERT n+1. The display helpers put the accent on the A SUIVRE prefix,
 * and the send-status and item-count properties raise change notifications only when their value
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public class SalesOrderDetailLevel : BaseObject
    {
        /// <summary>
        /// Dernier niveau nommé d'emblée (EN DIRECT + A SUIVRE 1..9).
        /// </summary>
        public const int MaxNamedLevel = 9;

        DateTime? _RequestDate;

        int _OverallMinSendStatus;

        int _OverallMaxSendStatus;

        int _OverallItemCount;

        public int Level { get; set; }

        public bool IsStartLevel { get; set; }

        public string Name => Level.ToString();

        public string DisplayName
        {
            get
            {
                // IsStartLevel adds a ">>" prefix, so sales level 2 marked as start shows ">>À
                // SUIVRE 2". Level, IsStartLevel and IsLevelSales raise no notification, so a
                // bound DisplayName does not refresh when they change.
                return IsStartLevel ? ">>" + GetLevelDisplayName(Level, IsLevelSales) : GetLevelDisplayName(Level, IsLevelSales);
            }
        }

        public decimal TotalDue { get; set; }

        public bool IsLevelSales { get; set; }

        public bool HasCompoFlag { get; set; }


        public string GuestName
        {
            get
            {
                // Gives the same text as DisplayName, without the start marker.
                return GetLevelDisplayName(Level, IsLevelSales);
            }
        }

        /// <summary>
        /// Noms des niveaux propres à la vente en cours.
        /// </summary>
        public static NameDictionary LevelNames { get; set; }

        public static string GetLevelName(int level, bool isLevelSales)
        {
            // Reads the static LevelNames at call time, so replacing it changes the labels of
            // every instance.
            return GetLevelName(level, isLevelSales, LevelNames);
        }

        /// <summary>
        /// Libellés des 10 niveaux de vente.
        /// </summary>
        public static System.Collections.Generic.List<string> GetLevelNames(NameDictionary names)
        {
            // Always yields 10 entries, levels 0 to 9, all treated as sales levels.
            return System.Linq.Enumerable.ToList(
                System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, 10), level => GetLevelName(level, true, names)));
        }

        public static string GetLevelName(int level, bool isLevelSales, NameDictionary names)
        {
            // Couvert : libellé synthétique
            if (!isLevelSales)
            {
                // A zero-based level gives a one-based label, so level 0 becomes "COUVERT 1". The
                // names dictionary is not consulted here.
                return $"COUVERT {level + 1}";
            }

            // le nom spécifique a la priorité sur le générique
            if (names != null && names.IsSet(level))
            {
                return names.Resolve(level);
            }

            return DefaultLevelName(level);
        }

        private static string DefaultLevelName(int level)
        {
            // Level 0 gives "EN DIRECT" and level 3 gives "A SUIVRE 3".
            return level == 0 ? "EN DIRECT" : $"A SUIVRE {level}";
        }

        /// <summary>
        /// Libellé affiché : "A SUIVRE 4" → "À SUIVRE 4". Le libellé interne
        /// reste sans accent — seul l'affichage prend le "À".
        /// </summary>
        public static string ToDisplayName(string levelName)
        {
            // Matches the prefix only, by ordinal comparison. A custom name from LevelNames that
            // starts with "A SUIVRE" is accented too, while null or any other name comes back
            // unchanged.
            return levelName != null && levelName.StartsWith("A SUIVRE", System.StringComparison.Ordinal)
                ? "À SUIVRE" + levelName.Substring("A SUIVRE".Length)
                : levelName;
        }

        public static string GetLevelDisplayName(int level, bool isLevelSales)
        {
            return ToDisplayName(GetLevelName(level, isLevelSales));
        }

        public static System.Collections.Generic.List<string> GetLevelDisplayNames(NameDictionary names)
        {
            return System.Linq.Enumerable.ToList(
                System.Linq.Enumerable.Select(GetLevelNames(names), ToDisplayName));
        }

        /// <summary>
        /// Noms par défaut des 10 niveaux (EN DIRECT + A SUIVRE 1..9).
        /// </summary>
        public static readonly System.Collections.Generic.IDictionary<int, string> LevelNameDefaults =
            System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Range(0, 10), level => level, DefaultLevelName);

        public DateTime? RequestDate
        {
            get
            {
                return _RequestDate;
            }

            set
            {
                // Stores and notifies only when the value differs, so assigning the same date
                // raises nothing.
                if (_RequestDate != value)
                {
                    _RequestDate = value;
                    NotifyPropertyChanged(nameof(RequestDate));
                }
            }
        }

        public int OverallMinSendStatus
        {
            get
            {
                return _OverallMinSendStatus;
            }

            set
            {
                if (_OverallMinSendStatus != value)
                {
                    _OverallMinSendStatus = value;
                    NotifyPropertyChanged(nameof(OverallMinSendStatus));
                }
            }
        }

        public int OverallMaxSendStatus
        {
            get
            {
                return _OverallMaxSendStatus;
            }

            set
            {
                if (_OverallMaxSendStatus != value)
                {
                    _OverallMaxSendStatus = value;
                    NotifyPropertyChanged(nameof(OverallMaxSendStatus));
                }
            }
        }

        public bool IsNewContext
        {
            get
            {
                // Only a level whose min and max are both 0 is a new context. With min 0 and max
                // 3, the level is neither a new context nor an add context.
                return OverallMinSendStatus == 0 && OverallMaxSendStatus == 0;
            }
        }


        public bool IsAddContext
        {
            get
            {
                return OverallMinSendStatus > 0;
            }
        }

        public bool IsRequested
        {
            get
            {
                // With min 1, IsAddContext is true but IsRequested is false; from min 2 upward
                // both are true.
                return OverallMinSendStatus >= 2;
            }
        }

        public int OverallItemCount
        {
            get
            {
                return _OverallItemCount;
            }

            set
            {
                if (_OverallItemCount != value)
                {
                    _OverallItemCount = value;
                    NotifyPropertyChanged(nameof(OverallItemCount));
                }
            }
        }
    }
}
