using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.TaskDraw
{
    // Contrat du message : panneau de présence -> /taches. Le décodage doit rester d'accord avec
    // le JavaScript de pages/taches.html ; un changement ici doit y être reproduit.
    public static class TaskDrawUrl
    {
        /// <summary>
        /// The page checks this value and TaskDrawMessage.TryParse rejects any reply whose "v"
        /// differs, so raising it invalidates links already shared.
        /// </summary>
        public const int Version = 2;
        public const int MaxParticipants = 60;

        // Un fragment d'URL doit tenir dans la barre d'adresse : au-delà, l'historique est tronqué d'abord.
        public const int MaxFragmentChars = 8000;

        /// <summary>
        /// Bit values packed into the third element of each "p" entry; a present and planned
        /// participant is sent as 3.
        /// </summary>
        public const int PresentFlag = 1;
        public const int PlannedFlag = 2;

        public static string ToBase64Url(string json)
        {
            // Base64url without padding: "+" and "/" become "-" and "_" and trailing "=" is
            // dropped, so the text stays intact inside a URL fragment.
            return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(json))
                .TrimEnd('=')
                .Replace('+', '-')
                .Replace('/', '_');
        }

        public static string FromBase64Url(string text)
        {
            string t = text.Replace('-', '+').Replace('_', '/');
            // Restores the padding removed by ToBase64Url; a 10-character input gets two "=" to
            // reach 12, and a length already divisible by four gets none.
            t = t.PadRight(t.Length + (4 - t.Length % 4) % 4, '=');
            return Encoding.UTF8.GetString(System.Convert.FromBase64String(t));
        }

        // Les absents de la salle restent désignables : la page le dit et on se les renvoie au
        // prochain tirage. Ce qu'il faut absolument exclure, c'est le double compte d'un même client.
        public static List<TaskDrawParticipant> Eligible(IEnumerable<TaskDrawParticipant> participants)
        {
            // Ids and names are cleaned and capped at 80 characters before grouping, so two ids
            // that differ only beyond that limit collapse into one. The first occurrence wins and
            // at most MaxParticipants are kept, in input order.
            return participants
                .Where(p => TaskDrawText.Clean(p.Id, 80).Length > 0 && TaskDrawText.Clean(p.Name, 80).Length > 0)
                .Select(p => new TaskDrawParticipant { Id = TaskDrawText.Clean(p.Id, 80), Name = TaskDrawText.Clean(p.Name, 80), IsPresent = p.IsPresent, IsPlanned = p.IsPlanned })
                .GroupBy(p => p.Id)
                .Select(g => g.First())
                .Take(MaxParticipants)
                .ToList();
        }

        // Les tâches du paramétrage, la tâche en cours en tête. Celle du message est incluse même si
        // elle n'y est plus : le message reste affichable d'un établissement à l'autre.
        public static List<string> Tasks(string task, TaskDrawSettings settings)
        {
            var tasks = settings.Tasks
                .Select(t => TaskDrawText.Clean(t, 80))
                .Where(t => t.Length > 0)
                .Distinct(System.StringComparer.CurrentCultureIgnoreCase)
                .ToList();
            string current = TaskDrawText.Clean(task, 80);
            // The requested task goes first only when it is missing; otherwise it keeps its place
            // in the settings order, and BuildJson finds it by name.
            if (current.Length > 0 && !tasks.Contains(current, System.StringComparer.CurrentCultureIgnoreCase))
                tasks.Insert(0, current);
            return tasks;
        }

        // L'historique utile au tirage : les désignations encore prises en compte par l'équilibrage.
        // Les coefficients ne voyagent jamais : ils se recalculent dans la page à partir des trois.
        public static string BuildJson(string establishment, string task, TaskDrawSettings settings,
            IList<TaskDrawParticipant> participants, IList<TaskDrawEntry> history,
            System.DateTime now, bool dark = false)
        {
            var eligible = Eligible(participants);
            var tasks = Tasks(task, settings);
            string first = tasks.FirstOrDefault(t => string.Equals(t, TaskDrawText.Clean(task, 80), System.StringComparison.CurrentCultureIgnoreCase))
                ?? tasks.FirstOrDefault() ?? string.Empty;
            // Keeps entries from the last settings.Days days plus one extra day, in minutes; with
            // Days = 14, that is 15 × 1440 = 21600 minutes before now.
            long since = TaskDrawHistory.MinutesOf(now) - settings.Days * 1440L - 1440L;
            var kept = history.Where(h => h.Minutes >= since).OrderBy(h => h.Minutes).ToList();

            // L'historique est ce qui pèse : on le raccourcit seulement s'il faut.
            string json;
            // Trim order: oldest history first, then tasks from the end other than the current
            // one, then participants from the end. If nothing is left to remove, the oversized
            // JSON is returned anyway.
            while (true)
            {
                json = Json(establishment, first, tasks, settings, eligible, kept, dark);
                if (ToBase64Url(json).Length <= MaxFragmentChars) return json;
                // History indexes are recomputed from the current lists on every pass, so removing
                // a task or participant also drops the entries that pointed to it.
                if (kept.Count > 0) kept.RemoveAt(0);
                else if (tasks.Count > 1) tasks.Remove(tasks.Last(t => t != first));
                else if (eligible.Count > 0) eligible.RemoveAt(eligible.Count - 1);
                else break;
            }
            return json;
        }

        private static string Json(string establishment, string task, List<string> tasks, TaskDrawSettings settings,
            List<TaskDrawParticipant> participants, List<TaskDrawEntry> history, bool dark)
        {
            var json = new JObject
            {
                ["v"] = Version,
                ["e"] = TaskDrawText.Clean(establishment, 80),
                ["t"] = task,
                ["k"] = new JArray(tasks),
                ["a"] = TaskDrawAnimation.Normalize(settings.Animation).ToString(),
                ["s"] = settings.Sound ? 1 : 0,
                ["b"] = TaskDrawBalance.Normalize(settings.Balance).ToString(),
                ["d"] = settings.Days >= 1 && settings.Days <= 365 ? settings.Days : 14,
                ["p"] = new JArray(participants.Select(p => new JArray(p.Id, p.Name, (p.IsPresent ? 1 : 0) + (p.IsPlanned ? 2 : 0)))),
                // [Moment, indice task, indice participant] : trois fois plus court qu'un objet.
                ["h"] = new JArray(Indexed(history, tasks, participants))
            };
            if (dark) json["o"] = 1;
            return json.ToString(Newtonsoft.Json.Formatting.None);
        }

        private static IEnumerable<JArray> Indexed(List<TaskDrawEntry> history, List<string> tasks, List<TaskDrawParticipant> participants)
        {
            foreach (var h in history)
            {
                int ti = tasks.FindIndex(t => string.Equals(t, TaskDrawText.Clean(h.Task, 80), System.StringComparison.CurrentCultureIgnoreCase));
                // Tasks match case-insensitively under the current culture, but user ids match
                // ordinally, the same comparisons TaskDrawRecorder uses.
                int pi = participants.FindIndex(p => string.Equals(p.Id, TaskDrawText.Clean(h.UserId, 80), System.StringComparison.OrdinalIgnoreCase));
                // Entries whose task or participant is no longer in the lists are dropped silently
                // rather than sent with a -1 index.
                if (ti >= 0 && pi >= 0) yield return new JArray(h.Minutes, ti, pi);
            }
        }

        public static string BuildUrl(string pageUrl, string establishment, string task, TaskDrawSettings settings,
            IList<TaskDrawParticipant> participants, IList<TaskDrawEntry> history,
            System.DateTime now, bool dark = false)
        {
            string url = pageUrl;
            int hash = url.IndexOf('#');
            // Any existing fragment is removed so the URL carries exactly one "#d=".
            if (hash >= 0) url = url.Substring(0, hash);
            return url + "#d=" + ToBase64Url(BuildJson(establishment, task, settings, participants, history, now, dark));
        }
    }
}
