/*
 * List of string dictionaries, one per item, plus one dictionary shared across them.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Custom.Ai;

public class TranslatePayload
{
    public List<Dictionary<string, string>> Items { get; set; }
    public Dictionary<string, string> SharedFields { get; set; }
}
