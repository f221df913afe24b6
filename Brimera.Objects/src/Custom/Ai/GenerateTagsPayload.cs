/*
 * Product list plus a list of tag strings that already exist.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Custom.Ai;

public class GenerateTagsPayload
{
    public List<AiProductInput> Products { get; set; }

    public List<string> ExistingAccumulatedTags { get; set; }
}
