/*
 * Holds a dated set of health points and converts them to and from a tab-separated text form.
 * WorstState is the highest state among non-null points, or Ok when there are none. ToText writes
 * one line per point with cleaned, truncated fields, and FromText parses that form back.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class HealthPoint {
        [DataMember] public string Code { get; set; }
        [DataMember] public string Label { get; set; }
        [DataMember] public EHealthState State { get; set; }
        [DataMember] public string Message { get; set; } }

    [DataContract]
    public class HealthReport {
        public const string PropertyCode = "SanteBilan";
        private const int MaxMessageLength = 150, MaxTextLength = 3900;
        [DataMember] public DateTime Date { get; set; }
        [DataMember] public HealthPoint[] Points { get; set; }

        public EHealthState WorstState {
            get { return Points == null ? EHealthState.Ok
                : Points.Where(p => p != null).Select(p => p.State).DefaultIfEmpty(EHealthState.Ok).Max(); } }

        public string ToText() {
            // Un checkup peut contenir beaucoup de messages d'erreur. On raccourcit les messages
            // si besoin pour que le bilan tienne dans la cote du resultat_*.
            string text = ToText(MaxMessageLength);
            // The second pass cuts messages to 60 characters. Codes and labels are not shortened
            // further, so the result can still exceed MaxTextLength.
            return text.Length <= MaxTextLength ? text : ToText(60); }

        private string ToText(int maxMessageLength) {
            return string.Join("\n", (Points ?? new HealthPoint[0]).Where(p => p != null).Select(p =>
                string.Join("\t", Clean(p.Code, 40), (int) p.State, Clean(p.Label, 60),
                    Clean(p.Message, maxMessageLength)))); }

        public static HealthReport FromText(DateTime date, string text) {
            var points = (text ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split('\t'))
                .Where(fields => fields.Length == 4)
                .Select(fields => new HealthPoint { Code = fields[0], State = (EHealthState) int.Parse(fields[1]),
                    Label = fields[2], Message = fields[3] })
                .ToArray();
            return new HealthReport { Date = date, Points = points }; }

        private static string Clean(string value, int maxLength) {
            string clean = (value ?? string.Empty).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
            return clean.Length <= maxLength ? clean : clean.Substring(0, maxLength); } }
}
