namespace RenriLia.Plus.Contracts.FiscalArchives;

/// <summary>A parsed fiscal archive.</summary>
public sealed class ParsedFiscalArchive
{
    public string FileName { get; set; } = string.Empty;

    /// <summary>File-level key/value metadata.</summary>
    public Dictionary<string, string> Metadata { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The data rows of each section.</summary>
    public Dictionary<string, List<Dictionary<string, string>>> Sections { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The column headers of each section.</summary>
    public Dictionary<string, List<string>> SectionHeaders { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>The row widths of each section.</summary>
    public Dictionary<string, List<int>> SectionRowWidths { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// An archive counts as valid only when metadata was read. Sections alone do not make it valid.
    /// </summary>
    public bool IsValid => Metadata.Count > 0;

    /// <summary>
    /// A missing section gives a fresh empty list that is not stored, so adding rows to it leaves
    /// Sections unchanged.
    /// </summary>
    public List<Dictionary<string, string>> Rows(string sectionName)
        => Sections.TryGetValue(sectionName, out var rows) ? rows : [];
}
