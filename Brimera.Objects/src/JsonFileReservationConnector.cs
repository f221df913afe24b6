/*
 * Keeps bookings as one serialized Booking array in a single file, loading the whole file on each
 * call and rewriting it whole on each change. Every public method runs its read-modify-write under
 * the same static lock, so all instances in the process are serialized, even ones given different
 * paths. Read is the shared loader and is only called inside that lock.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Brimera.BookTable.DTO.Model;

namespace Brimera.Objects
{
    public sealed class JsonFileReservationConnector : IReservationConnector
    {
        /// <summary>
        /// Static rather than per instance, so two connectors over one file cannot interleave a
        /// read and a write.
        /// </summary>
        private static readonly object S_Lock = new();
        private readonly string _Path;

        public JsonFileReservationConnector(string path)
        {
            _Path = path;
        }

        public Booking[] GetBookings(DateTime day)
        {
            lock (S_Lock)
            {
                // BookedFor is converted to the machine's local time before its date is taken,
                // while day is used as given; a booking at 23:30 UTC on a machine at UTC+2 falls
                // on the next local day.
                return Read().Where(b => b.Infos.BookedFor.LocalDateTime.Date == day.Date).ToArray();
            }
        }

        public Booking Update(Booking booking)
        {
            lock (S_Lock)
            {
                Booking[] bookings = Read();
                Booking current = bookings.FirstOrDefault(b => b.Id == booking.Id);
                if (current == null) throw new InvalidOperationException("RÉSERVATION INTROUVABLE");
                // A null status on the incoming booking keeps the stored one, so a caller can send
                // only the field it wants to change.
                current.Status.PreShow = booking.Status.PreShow ?? current.Status.PreShow;
                current.Status.PostShow = booking.Status.PostShow ?? current.Status.PostShow;
                // When the incoming booking carries a BookedFor value, its location replaces the
                // stored one even when empty, which clears it to null; without a date, only a
                // non-empty location is copied.
                if (booking.Infos.BookedFor != default)
                    current.Infos.LocationName = string.IsNullOrEmpty(booking.Infos.LocationName) ? null : booking.Infos.LocationName;
                else if (!string.IsNullOrEmpty(booking.Infos.LocationName))
                    current.Infos.LocationName = booking.Infos.LocationName;
                // Writes the whole array back, including the modified entry, as UTF-8 without a
                // byte order mark.
                File.WriteAllText(_Path, ObjectHelper.SerializeObject(bookings), new UTF8Encoding(false));
                return current;
            }
        }

        public Booking Create(Booking booking)
        {
            lock (S_Lock)
            {
                Booking[] bookings = Read();
                Booking current = bookings.FirstOrDefault(b => b.Id == booking.Id);
                // Create is idempotent by Id: an existing booking is returned unchanged and the
                // file is not rewritten.
                if (current != null) return current;
                File.WriteAllText(_Path, ObjectHelper.SerializeObject(bookings.Concat([booking]).ToArray()), new UTF8Encoding(false));
                return booking;
            }
        }

        private Booking[] Read()
        {
            // A blank path or a missing file reads as no bookings, and a null deserialization
            // result also becomes an empty array, so callers never get null.
            if (string.IsNullOrWhiteSpace(_Path) || !File.Exists(_Path)) { return []; }
            return ObjectHelper.DeserializeObject<Booking[]>(File.ReadAllText(_Path)) ?? [];
        }
    }
}
