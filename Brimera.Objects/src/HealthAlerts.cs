/*
 * Chooses which critical health points to email and keeps, for each code, the time it was last
 * mailed. Process copies the stored state and drops codes that are no longer critical. It then
 * selects critical points never mailed or last mailed at least ReminderDays ago, and stamps them
 * with now only if send reports success. StateToText and StateFromText store that state as one
 * tab-separated code and date line per entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects
{
    public static class HealthAlerts {
        public const string PropertyCode = "SanteAlertes";
        public const int ReminderDays = 7;

        public static Dictionary<string, DateTime> Process(
            HealthReport report, IDictionary<string, DateTime> lastMailed, DateTime now,
            Func<HealthPoint[], bool> send) {
            // Working on a copy leaves the caller's dictionary untouched. A failed send records
            // nothing, so the same points are selected again the next time this state is
            // processed.
            var state = new Dictionary<string, DateTime>(lastMailed);
            // Forgetting resolved codes first means a point that recovers and later turns critical
            // again is mailed at once, without waiting out its old reminder delay.
            ForgetResolved(report, state);
            var toMail = PointsToMail(report, state, now);
            if (toMail.Length > 0 && send(toMail)) MarkMailed(toMail, state, now);
            return state; }

        public static HealthPoint[] PointsToMail(
            HealthReport report, IDictionary<string, DateTime> lastMailed, DateTime now) {
            return (report == null || report.Points == null ? new HealthPoint[0] : report.Points)
                .Where(p => p != null && p.State == EHealthState.Critical)
                .Where(p => !lastMailed.ContainsKey(p.Code)
                         || (now - lastMailed[p.Code]).TotalDays >= ReminderDays)
                .ToArray(); }

        public static void ForgetResolved(HealthReport report, IDictionary<string, DateTime> lastMailed) {
            var critical = new HashSet<string>((report == null || report.Points == null
                ? new HealthPoint[0] : report.Points).Where(p => p != null && p.State == EHealthState.Critical)
                .Select(p => p.Code));
            foreach (string code in lastMailed.Keys.Where(code => !critical.Contains(code)).ToArray())
                lastMailed.Remove(code); }

        public static void MarkMailed(
            IEnumerable<HealthPoint> points, IDictionary<string, DateTime> lastMailed, DateTime now) {
            foreach (var point in points) lastMailed[point.Code] = now; }

        public static string StateToText(IDictionary<string, DateTime> lastMailed) {
            // Tabs and newlines in codes become spaces, so each entry stays one line with exactly
            // two fields. Dates use the round-trip "o" format.
            return string.Join("\n", lastMailed.Select(item =>
                item.Key.Replace('\t', ' ').Replace('\n', ' ') + "\t"
                + item.Value.ToString("o", CultureInfo.InvariantCulture))); }

        public static Dictionary<string, DateTime> StateFromText(string text) {
            var state = new Dictionary<string, DateTime>();
            foreach (string line in (text ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
                string[] fields = line.Split('\t');
                DateTime date;
                // Malformed lines are skipped instead of failing the whole load. RoundtripKind
                // keeps the date kind that "o" wrote.
                if (fields.Length != 2 || !DateTime.TryParse(fields[1], CultureInfo.InvariantCulture,
                        DateTimeStyles.RoundtripKind, out date)) continue;
                state[fields[0]] = date; }
            return state; } } }
