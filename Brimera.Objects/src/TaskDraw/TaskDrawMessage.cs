/*
 * Validates a draw result sent back by a client as JSON, records it, and replies with a JSON
 * acknowledgement. TaskDrawMessage.TryParse checks the size, type and version and cleans each text
 * to 80 characters. TaskDrawRecorder.Handle then resolves every id against the participants the
 * server sent, matches the task against the configured list, and calls the record callback. After
 * one success the recorder keeps the winner: the same winner again is acknowledged without
 * recording, and a different winner is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Brimera.Objects.TaskDraw
{
    public class TaskDrawAck
    {
        public bool Ok { get; set; }
        public string Message { get; set; }
        public Exception Error { get; set; }    // le détail technique n'est pas transmis dans l'accusé

        /// <summary>
        /// The acknowledgement carries type "accuse", the protocol version, ok and the message. A
        /// null Message is written as an empty string.
        /// </summary>
        public string ToJson()
        {
            return new JObject
            {
                ["type"] = "accuse",
                ["v"] = TaskDrawUrl.Version,
                ["ok"] = Ok,
                ["message"] = Message ?? string.Empty
            }.ToString(Newtonsoft.Json.Formatting.None);
        }
    }

    // Le message est jugé avec la configuration du moment d'établissement, pas avec celle du tirage.
    public class TaskDrawRecorder
    {
        /// <summary>
        /// A draw must name at least two distinct known participants.
        /// </summary>
        public const int MinParticipants = 2;

        private readonly IList<string> _Tasks;
        private readonly IList<TaskDrawParticipant> _Sent;
        private readonly Action<TaskDrawEntry> _Record;
        private readonly Func<DateTime> _Now;
        /// <summary>
        /// Stays null until _Record returns without throwing; IsRecorded reads it.
        /// </summary>
        private string _RecordedWinner;

        public TaskDrawRecorder(IList<string> tasks, IList<TaskDrawParticipant> sent, Action<TaskDrawEntry> record, Func<DateTime> now)
        {
            _Tasks = tasks;
            _Sent = sent;
            _Record = record;
            _Now = now;
        }

        public bool IsRecorded { get { return _RecordedWinner != null; } }

        private TaskDrawParticipant Sent(string id)
        {
            // Ids are compared ignoring case. If several sent ids differ only in case, the first
            // one wins.
            return _Sent.FirstOrDefault(p => string.Equals(p.Id, id, StringComparison.OrdinalIgnoreCase));
        }

        public TaskDrawAck Handle(string messageJson)
        {
            TaskDrawResult result;
            if (!TaskDrawMessage.TryParse(messageJson, out result))
                return new TaskDrawAck { Ok = false, Message = "MESSAGE ILLISIBLE" };

            // Présence et nom sont ceux du serveur : le client ne fait que répéter ce qui lui a été envoyé.
            TaskDrawParticipant winner = Sent(result.UserId);
            if (winner == null)
                return new TaskDrawAck { Ok = false, Message = "DÉSIGNÉ INCONNU" };

            var list = result.ParticipantIds.Select(Sent).ToList();
            // Refused when an id is unknown, when ids repeat ignoring case ("a1" and "A1"
            // collapse, so the counts differ), when fewer than MinParticipants remain, or when the
            // winner is not in the list.
            if (list.Any(p => p == null) || list.Select(p => p.Id).Distinct(StringComparer.OrdinalIgnoreCase).Count() != list.Count
                || list.Count < MinParticipants || !list.Contains(winner))
                return new TaskDrawAck { Ok = false, Message = "PARTICIPANTS INCONNUS" };

            // The task is matched ignoring case under the current culture, and the configured
            // spelling is the one recorded.
            string task = _Tasks.FirstOrDefault(t => string.Equals(t, result.Task, StringComparison.CurrentCultureIgnoreCase));
            if (task == null)
                return new TaskDrawAck { Ok = false, Message = "TÂCHE INCONNUE" };

            // This check comes after validation, so an invalid message still gets its own error
            // even once a draw is recorded.
            if (_RecordedWinner != null)
            {
                // Une seule saisie par ouverture : le second tirage ne change pas la donnée comptable.
                if (!string.Equals(_RecordedWinner, winner.Id, StringComparison.OrdinalIgnoreCase))
                    return new TaskDrawAck { Ok = false, Message = "UN AUTRE TIRAGE EST DÉJÀ ENREGISTRÉ" };
                return new TaskDrawAck { Ok = true, Message = "DÉJÀ ENREGISTRÉ" };
            }

            try
            {
                // Ids are taken from the server's participants, so the stored casing is the
                // server's and not the client's.
                _Record(new TaskDrawEntry
                {
                    Minutes = TaskDrawHistory.MinutesOf(_Now()),
                    Task = task,
                    UserId = winner.Id,
                    ParticipantIds = list.Select(p => p.Id).ToList()
                });
            }
            catch (Exception error)
            {
                // _RecordedWinner stays null, so a later retry can still record.
                return new TaskDrawAck { Ok = false, Message = "ENREGISTREMENT IMPOSSIBLE", Error = error };
            }

            _RecordedWinner = winner.Id;
            return new TaskDrawAck { Ok = true, Message = "ENREGISTRÉ" };
        }
    }

    public static class TaskDrawMessage
    {
        public static bool TryParse(string json, out TaskDrawResult result)
        {
            result = null;
            // Blank input, or input over 20000 characters, is rejected before any parsing.
            if (string.IsNullOrWhiteSpace(json) || json.Length > 20000) return false;
            try
            {
                var root = JToken.Parse(json) as JObject;
                // Any exception from parsing or from the casts is caught below and turned into
                // false.
                if (root == null || (string)root["type"] != "tirage" || (int?)root["v"] != TaskDrawUrl.Version) return false;

                string id = TaskDrawText.Clean((string)root["id"], 80);
                string task = TaskDrawText.Clean((string)root["tache"], 80);
                var list = root["participants"] as JArray;
                if (id.Length == 0 || task.Length == 0 || list == null) return false;

                result = new TaskDrawResult
                {
                    UserId = id,
                    Task = task,
                    ParticipantIds = list.Select(p => TaskDrawText.Clean((string)p, 80)).ToList()
                };
                return true;
            }
            catch (Exception) { return false; }
        }
    }
}
