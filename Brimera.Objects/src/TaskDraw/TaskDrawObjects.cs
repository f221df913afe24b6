/*
 * Builds and reads two pipe-delimited text formats for a task draw: a history log of who drew
 * which task and when, and a settings block made of a header line followed by one task per line.
 * Free text passes through TaskDrawText.Clean before it is written, so '|', ',' and control
 * characters cannot break the field or list separators. TaskDrawHistory.Append parses the current
 * log, adds one entry and reformats it, dropping the oldest entries to stay within the entry and
 * character caps. TaskDrawSettings.Parse and Format round-trip the settings, replacing
 * out-of-range values with defaults and cutting tasks from the end when the text would be too
 * long.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Brimera.Objects.TaskDraw
{
 /// <summary>Politique d'équilibre du tirage. Toute valeur inconnue devient 'p'.</summary>
 public static class TaskDrawBalance
 {
  public const char LessChances = 'p';
  public const char EachInTurn = 't';
  public const char PureChance = 'h';
  public static char Normalize(char value) { return value == EachInTurn || value == PureChance ? value : LessChances; }
 }

 /// <summary>Animation de la phase de tirage. Toute valeur inconnue devient 'r'.</summary>
 public static class TaskDrawAnimation
 {
  public const char Wheel = 'r';
  public const char Slot = 'm';
  public const char Cascade = 'c';
  public static char Normalize(char value) { return value == Slot || value == Cascade ? value : Wheel; }
 }

 public class TaskDrawEntry
 {
  public long Minutes { get; set; }
  public string Task { get; set; }
  public string UserId { get; set; }
  public List<string> ParticipantIds { get; set; } = new List<string>();
 }
 public class TaskDrawParticipant
 {
  public string Id { get; set; }
  public string Name { get; set; }
  public bool IsPresent { get; set; }
  public bool IsPlanned { get; set; }
 }
 public class TaskDrawResult
 {
  public string UserId { get; set; }
  public string Task { get; set; }
  public List<string> ParticipantIds { get; set; } = new List<string>();
 }

 public static class TaskDrawText
 {
  public const int MaxText = 80;

  /// <summary>Supprime les caractères de protocole avant formatage ou stockage. Une valeur réduite à '=' est protégée.</summary>
  public static string Clean(string value, int max = MaxText)
  {
   if (string.IsNullOrEmpty(value)) return string.Empty;
   StringBuilder sanitized = new StringBuilder(value.Length);
   // Each '|', ',' or control character becomes a space rather than being removed, so neighbouring
   // words stay apart; the Trim that follows drops any spaces this leaves at the edges.
   foreach (char character in value) sanitized.Append(character == '|' || character == ',' || char.IsControl(character) ? ' ' : character);
   string result = sanitized.ToString().Trim();
   if (result.Length > max)
   {
    // With max 80, if index 79 holds a high surrogate the cut keeps 79 characters instead of 80.
    int length = char.IsHighSurrogate(result[max - 1]) ? max - 1 : max; // ne coupe pas une paire UTF-16
    result = result.Substring(0, length).TrimEnd();
   }
   // A lone '=' would read back as the history's "same participants as the previous line" marker,
   // which is why it is altered.
   return result == "=" ? "=_" : result;
  }
 }

 /// <summary>Journal persistant à champs séparés par '|': minutes depuis le 2026-01-01, tâche, identifiant et participants. Des participants identiques à la ligne précédente sont écrits '='.</summary>
 public static class TaskDrawHistory
 {
  public const int MaxEntries = 100;
  public const int MaxChars = 1300 * 3;
  static readonly DateTime Origin = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
  /// <summary>
  /// Whole minutes from the origin, rounded to the nearest minute; Math.Round's default rounds
  /// halves to even, so 30 seconds past the origin gives 0 and 90 seconds gives 2, and times before
  /// the origin give negative values.
  /// </summary>
  public static long MinutesOf(DateTime local)
  {
   // Les champs calendaires locaux sont l'unité de protocole, même en DST.
   return (long)Math.Round((DateTime.SpecifyKind(local, DateTimeKind.Unspecified) - Origin).TotalMinutes);
  }
  public static DateTime DateOf(long minutes) { return Origin.AddMinutes(minutes); } // reste Unspecified
  public static List<TaskDrawEntry> Parse(string text)
  {
   var result = new List<TaskDrawEntry>();
   var previousParticipants = new List<string>();
   if (string.IsNullOrEmpty(text)) return result;
   // The split drops empty lines, and the TrimEnd below strips '\r' so CRLF text parses the same
   // as LF text.
   foreach (string raw in text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
   {
    string[] fields = raw.TrimEnd('\r').Split('|');
    long minutes;
    // Lines with fewer than three fields, a non-integer minute count or an empty user id are
    // skipped silently; an empty task field is kept.
    if (fields.Length < 3 || !long.TryParse(fields[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out minutes) || fields[2].Length == 0) continue;
    // '=' reuses the list of the last kept line, so on the first kept line it yields an empty
    // list; an empty fourth field also gives an empty list.
    var participants = fields.Length > 3 && fields[3] == "=" ? previousParticipants : fields.Length > 3 && fields[3].Length > 0 ? fields[3].Split(',').ToList() : new List<string>();
    // Each entry gets its own copy, so editing one entry's list cannot change an entry whose list
    // was reused through '='.
    result.Add(new TaskDrawEntry { Minutes = minutes, Task = fields[1], UserId = fields[2], ParticipantIds = new List<string>(participants) });
    previousParticipants = participants;
   }
   return result;
  }
  /// <summary>
  /// A null list, or ids that all clean to empty, produce an empty string.
  /// </summary>
  static string Participants(TaskDrawEntry entry) { return string.Join(",", (entry.ParticipantIds ?? new List<string>()).Select(id => TaskDrawText.Clean(id)).Where(id => id.Length > 0)); }
  public static string FormatLine(TaskDrawEntry entry, TaskDrawEntry previous = null)
  {
   string participants = Participants(entry);
   // Only a non-empty list that matches the previous entry's cleaned list becomes '='; an empty
   // list is written empty.
   if (previous != null && participants.Length > 0 && participants == Participants(previous)) participants = "=";
   return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}", entry.Minutes, TaskDrawText.Clean(entry.Task), TaskDrawText.Clean(entry.UserId), participants);
  }
  /// <summary>
  /// The first line never uses '=', so the log stays readable on its own.
  /// </summary>
  static List<string> Lines(List<TaskDrawEntry> entries) { return entries.Select((entry, index) => FormatLine(entry, index == 0 ? null : entries[index - 1])).ToList(); }
  public static string Format(IEnumerable<TaskDrawEntry> entries)
  {
   var old = entries.ToList();
   if (old.Count > MaxEntries) old.RemoveRange(0, old.Count - MaxEntries);
   var lines = Lines(old);
   // Each removal rebuilds every line because the new first line must spell out its participants
   // instead of '='. At least one entry is always kept.
   while (old.Count > 1 && Length(lines) > MaxChars) { old.RemoveAt(0); lines = Lines(old); }
   // Reached only when one entry remains and its line alone is over MaxChars; it is rewritten
   // without participants.
   if (lines.Count == 1 && lines[0].Length > MaxChars)
   {
    TaskDrawEntry entry = old[0];
    // Abandonne les participants si la ligne seule dépasse le budget.
    lines = new List<string> { FormatLine(new TaskDrawEntry { Minutes = entry.Minutes, Task = entry.Task, UserId = entry.UserId }) };
   }
   return string.Join("\n", lines);
  }
  /// <summary>
  /// Counts the characters plus one newline between lines, e.g. three 10-character lines give 32.
  /// </summary>
  static int Length(List<string> lines) { return lines.Sum(l => l.Length) + Math.Max(0, lines.Count - 1); }
  public static string Append(string current, TaskDrawEntry entry)
  {
   // The whole log is parsed and rewritten, so malformed lines in current are dropped on every
   // append.
   var entries = Parse(current); entries.Add(entry); return Format(entries);
  }
 }

 public class TaskDrawSettings
 {
  public static readonly string[] UsualTasks = { "SORTIR LES POUBELLES", "NETTOYER LA MACHINE À CAFÉ", "FAIRE LA VAISSELLE", "PASSER LA SERPILLIÈRE", "NETTOYER LES TOILETTES", "RANGER LA RÉSERVE", "NETTOYER LA VITRINE", "FAIRE LA CAISSE" };
  public const int DefaultDays = 14, MaxDays = 365;
  public const int MaxChars = 3900;
  public char Balance { get; set; } = TaskDrawBalance.LessChances;
  public int Days { get; set; } = DefaultDays;
  public char Animation { get; set; } = TaskDrawAnimation.Wheel;
  public bool Sound { get; set; } = true;
  public List<string> Tasks { get; set; } = new List<string>();

  /// <summary>Ignore les doublons sans tenir compte de la casse. Retourne false si la limite empêche l'ajout.</summary>
  public bool TryAdd(string task)
  {
   string clean = TaskDrawText.Clean(task);
   // An empty result after cleaning, or a task already present ignoring case, counts as success
   // with no change.
   if (clean.Length == 0 || Tasks.Contains(clean, StringComparer.CurrentCultureIgnoreCase)) return true;
   Tasks.Add(clean);
   // The new task is last, so Format's size cap removes it first; if it does not survive a
   // Format/Parse round trip it is taken out again and false is returned.
   if (Parse(Format()).Tasks.Contains(clean, StringComparer.CurrentCultureIgnoreCase)) return true;
   Tasks.Remove(clean);
   return false;
  }

  public static TaskDrawSettings Parse(string text)
  {
   var result = new TaskDrawSettings();
   if (string.IsNullOrEmpty(text)) { result.Tasks = UsualTasks.ToList(); return result; }
   var lines = text.Split(new[] { '\n' }).Select(l => l.TrimEnd('\r')).ToList();
   var head = lines[0].Split(new[] { '|' });
   // The header is recognised only when the first field is exactly "1" and there are at least
   // three fields; otherwise the first line is read as a task.
   if (head.Length >= 3 && head[0] == "1")
   {
    result.Balance = TaskDrawBalance.Normalize(head[1].Length > 0 ? head[1][0] : TaskDrawBalance.LessChances);
    // An unparsable value or one outside 1..MaxDays falls back to DefaultDays, e.g. 0 or 400 give
    // 14.
    int days; result.Days = int.TryParse(head[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out days) && days > 0 && days <= MaxDays ? days : DefaultDays;
    result.Animation = TaskDrawAnimation.Normalize(head.Length > 3 && head[3].Length > 0 ? head[3][0] : TaskDrawAnimation.Wheel);
    // Sound is off only when a fifth field is exactly "0"; without that field it stays on.
    result.Sound = head.Length <= 4 || head[4] != "0";
    lines.RemoveAt(0);
   }
   // Duplicates are compared ignoring case in the current culture, keeping the first spelling;
   // blank lines vanish.
   result.Tasks = lines.Select(l => TaskDrawText.Clean(l)).Where(l => l.Length > 0).Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
   if (result.Tasks.Count == 0) result.Tasks = UsualTasks.ToList();
   return result;
  }
  public string Format()
  {
   var tasks = Tasks.Select(t => TaskDrawText.Clean(t)).Where(t => t.Length > 0).Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
   // The header is always written with all five fields and normalized values. Tasks are then
   // dropped from the end while the header plus each task with its newline exceeds MaxChars; that
   // sum equals the exact output length.
   string head = string.Format(CultureInfo.InvariantCulture, "1|{0}|{1}|{2}|{3}", TaskDrawBalance.Normalize(Balance), Days > 0 && Days <= MaxDays ? Days : DefaultDays, TaskDrawAnimation.Normalize(Animation), Sound ? 1 : 0);
   while (tasks.Count > 0 && head.Length + tasks.Sum(t => t.Length + 1) > MaxChars) tasks.RemoveAt(tasks.Count - 1);
   return tasks.Count == 0 ? head : head + "\n" + string.Join("\n", tasks);
  }
 }
}
