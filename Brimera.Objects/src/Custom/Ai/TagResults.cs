using System;
using System.Collections.Generic;

namespace Brimera.Objects.Custom.Ai;

/// <summary>
/// Answer of the tag generation: the tags created, the tag names given to each product (by
/// product id) and the errors of the batches.
/// </summary>
public class TagGenerationResult
{
    public List<string> NewTags { get; set; } = new List<string>();

    public Dictionary<Guid, List<string>> ProductTagNames { get; set; } = new Dictionary<Guid, List<string>>();

    public List<string> Errors { get; set; } = new List<string>();
}

/// <summary>
/// Answer of the tag assignment: the codes of existing tags given to each product (by product id)
/// and the errors of the batches.
/// </summary>
public class TagAssignmentResult
{
    public Dictionary<Guid, List<string>> Assignments { get; set; } = new Dictionary<Guid, List<string>>();

    public List<string> Errors { get; set; } = new List<string>();
}
