using System;
using System.Collections.Generic;

namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>One prior chat turn, carried with the next turn's context.</summary>
/// <param name="ImageData">Bare base64 (no data-URL prefix) of an image attached to the turn.</param>
/// <param name="ImageMime">Pairs with <see cref="ImageData"/>.</param>
/// <param name="Model">The model that produced a bubble.</param>
/// <param name="Docs">Documents used for the turn.</param>
public sealed record ChatTurn(bool FromUser, string Text, string ImageData = null, string ImageMime = null, string Model = null, IReadOnlyList<DocHit> Docs = null);

/// <summary>The answer to a chat/ask turn.</summary>
/// <param name="CachedAt">Non-null when served from the answer cache rather than a fresh model call.</param>
/// <param name="Action">A device action the assistant proposed; null for a pure answer.</param>
/// <param name="Gesture">Tap coordinates as "x,y" when the reply describes a position on screen.</param>
/// <param name="Choices">Answers the reply asked the driver to pick between ("[CHOICES: deluxe | studio]"); null when it asked nothing.</param>
/// <param name="Docs">Non-null when this answer was retrieval-augmented against the user's documents.</param>
public sealed record AgentAnswer(string Text, DateTime? CachedAt = null, ProposedAction Action = null, string Gesture = null, IReadOnlyList<string> Choices = null, string Model = null, IReadOnlyList<DocHit> Docs = null);

/// <summary>Options that thread through an ask.</summary>
/// <param name="Provider">"byok:&lt;provider&gt;" or "bundled:&lt;model&gt;"; null = active.</param>
/// <param name="Gesture">Screen tap coordinates when this turn came from a tap; null otherwise.</param>
public sealed record AskOptions(bool VoiceMode = false, bool ForceFresh = false, string Provider = null, string Model = null, string Gesture = null);

/// <summary>Whether AI is available at all: document-backed answers and/or the bundled included LLM.</summary>
/// <param name="HasDocs">At least one usable document.</param>
/// <param name="IncludedEnabled">The bundled included LLM is enabled.</param>
/// <param name="IncludedModel">The display name of the included model, for the settings subtitle.</param>
/// <param name="Quota">Total/remaining of the bundled allowance.</param>
/// <param name="KeyedProviders">Providers with a stored BYOK key.</param>
/// <param name="QuotaIsEstablishment">Remaining count is the establishment pool rather than a per-device allowance.</param>
public sealed record AgentSetup(
    bool HasDocs,
    bool IncludedEnabled,
    string IncludedModel,
    LlmQuota Quota,
    IReadOnlyList<string> KeyedProviders,
    bool QuotaIsEstablishment = false)
{
    /// <summary>
    /// Empty placeholder: no documents, no included model, a zero quota, no keyed providers and a
    /// per-device quota flag. It is one shared instance, but as a record it can still be copied
    /// with changes through a with expression, leaving this instance as it was.
    /// </summary>
    public static readonly AgentSetup None = new(false, false, "", new LlmQuota(0, 0), Array.Empty<string>());
}
