/*
 * Paragraph of text items with visibility flags for each section and print state. Tag carries no
 * DataMember and DisplayedTextItems is computed, so neither is serialized.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ParagraphItem : BaseObject
{
    [DataMember] public List<TextItem> TextItems = new();

    public ParagraphItem()
    {
    }

    [DataMember] public bool IsHeaderVisible { get; set; } = true;
    [DataMember] public bool IsBodyVisible { get; set; } = true;
    [DataMember] public bool IsFooterVisible { get; set; } = true;
    

    /// <summary>
    /// Builds a new list on every read. An item whose section is not body, header or footer is
    /// never shown.
    /// </summary>
    public List<TextItem> DisplayedTextItems =>
        TextItems.Where(it =>
            (it.IsBodySection && IsBodyVisible) ||
            (it.IsHeaderSection && IsHeaderVisible) ||
            (it.IsFooterSection && IsFooterVisible)).ToList();

    [DataMember] public bool IsPrinted { get; set; }
    [DataMember] public bool WithPartialCut { get; set; }
    public object Tag { get; set; }
}
