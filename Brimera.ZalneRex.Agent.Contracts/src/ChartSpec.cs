using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// What the client draws for part of an answer: a title, a unit, whether the bars lie
/// horizontally, and the labelled amounts.
/// </summary>
public sealed record ChartSpec(
    string Title,
    string Unit,
    bool Horizontal,
    IReadOnlyList<Point> Points);

/// <summary>
/// One stretch of an answer: markdown text, or a chart taken from a <c>graphique</c> block.
/// </summary>
public sealed record AnswerPart(string Markdown, ChartSpec? Chart);

/// <summary>
/// Splits an answer into its markdown stretches and the charts written in fenced
/// <c>graphique</c> blocks.
/// </summary>
public static partial class AnswerCharts
{
    /// <summary>
    /// Singleline lets the lazy body span lines and stop at the first closing fence, so two blocks
    /// never merge into one match.
    /// </summary>
    [GeneratedRegex(@"```[ \t]*graphique[ \t]*\r?\n(.*?)```", RegexOptions.Singleline | RegexOptions.IgnoreCase)]
    private static partial Regex ChartBlock();

    /// <summary>
    /// The table holds no strong reference to a turn, so cached parts go when the turn is
    /// collected, and a turn's text is split only once.
    /// </summary>
    private static readonly ConditionalWeakTable<ChatTurn, IReadOnlyList<AnswerPart>> S_Parts = new();

    /// <summary>
    /// The parts of a turn's text, kept per turn so a later render costs nothing.
    /// </summary>
    public static IReadOnlyList<AnswerPart> Parts(ChatTurn turn) =>
        S_Parts.GetValue(turn, t => Split(t.Text));

    /// <summary>
    /// The answer cut into markdown and charts; a block that holds no point is left as text.
    /// </summary>
    public static IReadOnlyList<AnswerPart> Split(string answer)
    {
        var blocks = ChartBlock().Matches(answer);
        if (blocks.Count is 0)
            return [new AnswerPart(answer, null)];

        var parts = new List<AnswerPart>();
        var at = 0;
        foreach (Match block in blocks)
        {
            // A block that yields no chart is skipped without moving "at", so its raw text stays
            // in the next markdown stretch.
            if (Parse(block.Groups[1].Value) is not { } chart)
                continue;

            var before = answer[at..block.Index];
            if (before.Trim().Length > 0)
                parts.Add(new AnswerPart(before, null));
            parts.Add(new AnswerPart("", chart));
            at = block.Index + block.Length;
        }
        var rest = answer[at..];
        // Adding the rest when no part was kept gives at least one part, even for empty text.
        if (rest.Trim().Length > 0 || parts.Count is 0)
            parts.Add(new AnswerPart(rest, null));
        return parts;
    }

    private static ChartSpec? Parse(string body)
    {
        var title = "";
        var unit = "€";
        var horizontal = false;
        var points = new List<Point>();
        foreach (var line in body.Split('\n'))
        {
            var part = line.Trim();
            if (part.Length is 0)
                continue;

            // The last "=" splits label from amount, so a label may itself hold "=": "a=b = 12"
            // gives label "a=b" and 12.
            var eq = part.LastIndexOf('=');
            if (eq > 0)
            {
                var label = part[..eq].Trim();
                // A line with "=" never counts as a setting, even when its amount does not parse.
                if (label.Length > 0 && Number(part[(eq + 1)..]) is { } numeric)
                    points.Add(new Point(label, numeric, 0));
                continue;
            }

            var colon = part.IndexOf(':');
            if (colon <= 0)
                continue;

            var key = AgentText.Flatten(part[..colon]);
            var value = part[(colon + 1)..].Trim();

            // Keys are compared flattened, so "Unité", "UNITE" and "unité :" all match "unite".
            if (key == "titre")
                title = value;
            else if (key == "unite")
                unit = value;
            else if (key == "sens")
                horizontal = AgentText.Flatten(value).StartsWith("barre", StringComparison.Ordinal);
        }
        if (points.Count <= 0)
            return null;

        return new ChartSpec(title, unit, horizontal, points);
    }

    // every digit, sign and separator of the text, commas read as decimal points
    private static decimal? Number(string text)
    {
        // Only digits, signs and separators are kept and commas become points, so "1 234,5 €"
        // reads as 1234.5; "1.234,5" gives "1.234.5", which fails to parse and drops the point.
        if (!decimal.TryParse(
                new string(text
                    .Where(static c => char.IsDigit(c) || c is ',' or '-' or '.')
                    .ToArray())
                    .Replace(',', '.'),
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out var n))
            return null;
        return n;
    }
}
