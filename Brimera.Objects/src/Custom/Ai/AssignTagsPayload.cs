/*
 * Payload pairing a list of products with the list of tags available.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Custom.Ai;

public class AssignTagsPayload
{
    public List<AiProductInput> Products { get; set; }
    public List<AiTagInput> AvailableTags { get; set; }
}
