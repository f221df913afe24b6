using Brimera.BookTable.DTO;
using Brimera.BookTable.DTO.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    public static class ReservationRules
    {
        public const string WalkInIdPrefix = "passage-";

        /// <summary>
        /// Uses the local time of the booked instant, so all day and service checks here follow the
        /// till's time zone.
        /// </summary>
        public static DateTime GetDate(Booking booking) => booking.Infos.BookedFor.LocalDateTime;

        /// True pour une réservation en attente d'arrivée : sans statut, ou sans statut
        /// post-service et dont le statut d'avant-service est encore un statut d'attente.
        public static bool IsWaiting(Booking booking) =>
            booking.Status == null
            || (booking.Status.PostShow == null
                && booking.Status.PreShow switch
                {
                    null => true,
                    PreShowStatus.Pending or PreShowStatus.Expected or PreShowStatus.Late => true,
                    PreShowStatus s when s == PreShowStatus.Confirmed => true,
                    _ => false
                });

        /// <summary>
        /// LateDelay is in minutes. With a booking at 20:00 and LateDelay 15, the booking is late
        /// from 20:15:00 on, while it is still waiting.
        /// </summary>
        public static bool IsLate(Booking booking, ReservationConfig config, DateTime now)
            => IsWaiting(booking)
                && now >= GetDate(booking).AddMinutes(config.LateDelay);

        public static bool IsOrderedToSend(Booking booking)
            => booking != null
                && booking.Status != null
                && booking.Status.PreShow == PreShowStatus.Arrived
                && booking.Status.PostShow == null;

        // ------------------------------------------------------------------
        // Passages
        // ------------------------------------------------------------------

        public static bool IsWalkIn(Booking booking)
            => booking.Id != null && booking.Id.StartsWith(WalkInIdPrefix, StringComparison.Ordinal);

        /// <summary>
        /// The id prefix is how IsWalkIn later tells walk-ins from real bookings. The date and the
        /// creation event both use the same now.
        /// </summary>
        public static Booking NewWalkIn(string tableName, int guestCount, DateTime now)
            => new Booking
            {
                Id = WalkInIdPrefix + Guid.NewGuid().ToString("N"),
                Infos =
                {
                    BookedFor = new DateTimeOffset(now),
                    LocationName = tableName,
                    GuestCount = guestCount,
                    CustomerName = "PASSAGE",
                    Created = new BookingEvent
                    {
                        Type = BookingEventType.Created,
                        IssuedAt = new DateTimeOffset(now),
                        Source = "CarréPOS"
                    }
                },
                Status =
                {
                    PreShow = PreShowStatus.Arrived
                }
            };

        /// Passages à ouvrir (tickets sans numéro de réservation sur une table qui ne porte
        /// aucune réservation arrivée) et passages à clôturer (plus aucun ticket à leur table).
        public static WalkInChanges GetWalkInChanges(
            IEnumerable<Booking> bookings,
            IEnumerable<ActiveTicket> tickets,
            bool sendWalkIns)
        {
            var changes = new WalkInChanges();
            // With walk-in sending off, both lists come back empty, so nothing is opened or
            // closed.
            if (!sendWalkIns)
                return changes;
            // Only tickets with a table name count; they both mark tables as occupied and feed the
            // walk-ins to open, so a ticket with no table is ignored in both.
            var forever = tickets.Where(t => !string.IsNullOrEmpty(t.TableName)).ToList();
            var occupied = new HashSet<string>(
                forever.Select(t => t.TableName), StringComparer.InvariantCultureIgnoreCase);
            // Réservations arrivées (passages compris) encore à une table.
            var walkIns = bookings.Where(b => b.Status != null
                && b.Status.PreShow == PreShowStatus.Arrived
                && (b.Status.PostShow == null || b.Status.PostShow == PostShowStatus.Ordered)
                && !string.IsNullOrEmpty(b.Infos.LocationName)).ToList();
            var walkInTables = new HashSet<string>(
                walkIns.Select(b => b.Infos.LocationName), StringComparer.InvariantCultureIgnoreCase);

            // Only walk-ins are closed here; a booked party whose table has emptied is left for
            // GetFinishedToSend.
            changes.ToFinish.AddRange(
                walkIns.Where(b => IsWalkIn(b) && !occupied.Contains(b.Infos.LocationName)));
            // Tickets are grouped by table ignoring case, so "T1" and "t1" give one walk-in whose
            // guest count is the sum of both tickets.
            foreach (var g in forever.Where(t => string.IsNullOrEmpty(t.ReservationNumber))
                .GroupBy(t => t.TableName, StringComparer.InvariantCultureIgnoreCase))
                if (!walkInTables.Contains(g.Key))
                    changes.TablesToOpen[g.Key] = g.Sum(t => t.GuestCount);
            return changes;
        }

        /// Réservations arrivées dont le ticket actif (numéro → table) est à une autre table
        /// que la leur : renvoyées avec la table du ticket.
        public static List<KeyValuePair<Booking, string>> GetMovedToTable(
            IEnumerable<Booking> bookings, IEnumerable<KeyValuePair<string, string>> activeTickets)
        {
            // Keys are reservation numbers and values are table names; pairs with either part
            // empty are dropped. Grouping is case-sensitive on the number, unlike the table names.
            var byTable = activeTickets
                .Where(t => !string.IsNullOrEmpty(t.Key) && !string.IsNullOrEmpty(t.Value))
                .GroupBy(t => t.Key)
                .ToDictionary(g => g.Key, g => g.Select(t => t.Value).ToList());
            var moved = new List<KeyValuePair<Booking, string>>();
            foreach (var booking in bookings)
                if (booking.Status != null
                    && booking.Status.PreShow == PreShowStatus.Arrived
                    && (booking.Status.PostShow == null
                        || booking.Status.PostShow == PostShowStatus.Ordered)
                    && byTable.TryGetValue(booking.Id, out var tickets)
                    && !tickets.Any(t => string.Equals(t, booking.Infos.LocationName,
                        StringComparison.InvariantCultureIgnoreCase)))
                    moved.Add(new KeyValuePair<Booking, string>(booking, tickets[0]));
            return moved;
        }

        /// Réservations à clôturer : commandées, ou arrivées et déjà vues avec un ticket,
        /// dont le numéro n'est plus actif et dont la table n'est plus occupée.
        public static Booking[] GetFinishedToSend(
            IEnumerable<Booking> bookings, IEnumerable<string> activeReservationNumbers,
            IEnumerable<string> occupiedTableNames, ICollection<string> numbersSeenWithTicket = null)
        {
            // Reservation numbers are matched case-sensitively against booking ids, while table
            // names are matched ignoring case.
            var numbers = new HashSet<string>(
                activeReservationNumbers.Where(n => !string.IsNullOrEmpty(n)));
            var tables = new HashSet<string>(
                occupiedTableNames.Where(n => !string.IsNullOrEmpty(n)),
                StringComparer.InvariantCultureIgnoreCase);
            // An arrived booking with no post-show status is closed only if a caller has seen it
            // with a ticket. Without that set it is never closed here, so an arrival that never
            // got a ticket stays open.
            return bookings.Where(b => b.Status != null
                && (b.Status.PostShow == PostShowStatus.Ordered
                    || (b.Status.PostShow == null
                        && b.Status.PreShow == PreShowStatus.Arrived
                        && numbersSeenWithTicket != null && numbersSeenWithTicket.Contains(b.Id)))
                && !numbers.Contains(b.Id)
                && (string.IsNullOrEmpty(b.Infos.LocationName) || !tables.Contains(b.Infos.LocationName))).ToArray();
        }

        /// Vue par table : prochaine réservation en attente du service en cours
        /// et nombre de réservations en attente dans ce service.
        public static Dictionary<string, TableReservations> GroupWaitingByTable(
            IEnumerable<Booking> bookings, BusinessConfigurationData business, DateTime now)
        {
            var map = new Dictionary<string, TableReservations>(StringComparer.InvariantCultureIgnoreCase);
            // The earliest date is kept per group rather than reread from Next, so each booking's
            // date is read only once.
            var earliest = new Dictionary<TableReservations, DateTime>();
            foreach (var booking in bookings)
                if (IsWaiting(booking) && !string.IsNullOrWhiteSpace(booking.Infos.LocationName))
                {
                    var date = GetDate(booking);
                    if (!map.TryGetValue(booking.Infos.LocationName, out var group))
                        map.Add(booking.Infos.LocationName, group = new TableReservations());
                    // The count covers only bookings in the current service, and Next is picked
                    // among those same bookings, so a waiting booking from another day or service
                    // never hides one in the current service.
                    if (IsInCurrentService(booking, business, now))
                    {
                        // On equal dates the booking seen first stays as Next.
                        if (!earliest.TryGetValue(group, out var first) || date < first)
                        {
                            group.Next = booking;
                            earliest[group] = date;
                        }
                        group.WaitingInService++;
                    }
                }
            return map;
        }

        public static bool IsInCurrentService(Booking next, BusinessConfigurationData business, DateTime now)
            => next != null
                && GetDate(next).Date == now.Date
                && business.GetDayPart(GetDate(next)) == business.GetDayPart(now);

        /// Appartenance à un service (jour + créneau) pour une date quelconque.
        public static bool IsInService(Booking booking, DateTime day, int dayPart, BusinessConfigurationData business)
            => GetDate(booking).Date == day.Date && business.GetDayPart(GetDate(booking)) == dayPart;

        /// Une réservation occupe sa table tant qu'elle est en attente, ou arrivée
        /// sans être encore sortie du service.
        public static bool OccupiesTable(Booking booking)
            => !string.IsNullOrWhiteSpace(booking.Infos.LocationName)
                && (IsWaiting(booking)
                    || (booking.Status.PreShow == PreShowStatus.Arrived
                        && (booking.Status.PostShow == null
                            || booking.Status.PostShow == PostShowStatus.Ordered)));

        /// Proposition de tables : table libre de capacité suffisante la moins chargée,
        /// puis la plus petite, en tenant compte des réservations déjà placées.
        public static Dictionary<string, string> ProposeTables(
            IEnumerable<Booking> toPlace,
            IEnumerable<SalesLocationItem> tables,
            IEnumerable<Booking> placed,
            IEnumerable<string> occupiedTables)
        {
            var occupied = new HashSet<string>(occupiedTables, StringComparer.InvariantCultureIgnoreCase);
            // Tables with no capacity and tables already occupied are never proposed. Load counts
            // the bookings already set on each table.
            var load = tables.Where(t => t.Capacity > 0 && !occupied.Contains(t.Name))
                .ToDictionary(t => t, t => 0);
            foreach (var booking in placed.Where(OccupiesTable))
                foreach (var table in load.Keys.Where(t =>
                    string.Equals(t.Name, booking.Infos.LocationName, StringComparison.InvariantCultureIgnoreCase)).ToList())
                    load[table]++;
            var proposals = new Dictionary<string, string>();
            // Earlier bookings are placed first, and at the same time the larger party goes first,
            // so big groups get the big tables before small ones fill them.
            foreach (var booking in toPlace.OrderBy(GetDate)
                .ThenByDescending(b => b.Infos.GuestCount ?? 0))
            {
                // A booking with no guest count is treated as 0, so any table fits. Ties go to the
                // least loaded table, then the smallest, then by name, which makes the result
                // stable.
                var table = load.Keys.Where(t => t.Capacity >= (booking.Infos.GuestCount ?? 0))
                    .OrderBy(t => load[t]).ThenBy(t => t.Capacity).ThenBy(t => t.Name)
                    .FirstOrDefault();
                // Gives null when no table fits. Each proposal adds load, so later bookings spread
                // onto other tables.
                proposals[booking.Id] = table?.Name;
                if (table != null)
                    load[table]++;
            }
            return proposals;
        }

        /// Retour à la ligne d'un libellé trop long : on coupe sur l'espace le plus proche
        /// du centre, ou rien du tout.
        public static string SplitLabel(string label, int maxChars)
        {
            if (string.IsNullOrEmpty(label) || label.Length <= maxChars)
                return label;
            var middle = label.Length / 2;
            var best = -1;
            // On equal distance the first space wins. "ab cd ef" (middle 4) has spaces at 2 and 5;
            // 5 is closer, giving "ab cd\nef".
            for (var i = 0; i < label.Length; i++)
                if (label[i] == ' ' && (best < 0 || Math.Abs(i - middle) < Math.Abs(best - middle)))
                    best = i;
            // With no space, a label that is too long comes back whole.
            return best >= 0 ? label.Substring(0, best) + '\n' + label.Substring(best + 1) : label;
        }
    }

    public sealed class TableReservations
    {
        public Booking Next { get; internal set; }

        public int WaitingInService { get; internal set; }
    }

    public sealed class ActiveTicket
    {
        public string ReservationNumber { get; set; }

        public string TableName { get; set; }

        public int GuestCount { get; set; }
    }

    public sealed class WalkInChanges
    {
        /// Table → nombre de couverts des tickets sans numéro de réservation.
        public Dictionary<string, int> TablesToOpen { get; } =
            new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);

        public List<Booking> ToFinish { get; } = new List<Booking>();
    }
}
