namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// La clé LLM envoyée par la caisse avec chaque demande (clé locale).
/// Repris tel qu'il vient en body de l'API serveur — mêmes clés wire que le client :
/// <c>apiKey</c>, <c>provider</c>, <c>model</c>, <c>included</c>.
///
/// <para>Record posé sur la wire : l'égalité de valeur tient par construction.</para>
/// </summary>
public sealed record LlmContext(
    string Provider,
    string ApiKey,
    string Model,
    bool Included = false)
{
    /// <summary>
    /// Au format OpenAI-compatible : OpenAI, Mistral, Gemini. Claude parle le
    /// format Anthropic — jamais mélanger les deux endpoints.
    /// </summary>
    public bool IsOpenAiCompatible => Provider is "openai" or "mistral" or "gemini";
}

/// <summary>
/// Les fournisseurs de la synthèse et leurs modèles — mêmes listes que
/// <c>LlmProviders.cs</c> côté client.
///
/// <para>Alias choisis pour un comptoir — jamais un modèle daté ; une option plus
/// grosse et une plus petite de chaque fournisseur.</para>
/// </summary>
public static class LlmProviders
{
    /// <summary>
    /// Le fournisseur de l'offre incluse, servi par le serveur. Jamais proposé en
    /// choix de modèle : il ne figure pas dans <see cref="All"/>.
    /// </summary>
    public const string IncludedId = "incluse";

    /// <summary>Libellé de l'offre incluse.</summary>
    public const string IncludedLabel = "Offre incluse";

    /// <summary>
    /// One provider entry: its id as sent on the wire and stored, the label shown to the merchant,
    /// and its models as id/label pairs in display order.
    /// </summary>
    public sealed record Provider(string Id, string Label,
        IReadOnlyList<(string Id, string Label)> Models);

    /// <summary>
    /// The order matters: the first provider is the fallback used by Models when an id is unknown.
    /// The included offer is deliberately absent, so choosing a model never proposes it.
    /// </summary>
    public static readonly Provider[] All =
    [
        new("anthropic", "Claude", [
            ("claude-haiku-4-5", "Haiku 4.5 — économique"),
            ("claude-sonnet-5", "Sonnet 5"),
            ("claude-opus-5", "Opus 5"),
        ]),
        new("openai", "OpenAI", [
            ("gpt-5.6-luna", "GPT-5.6 Luna — économique"),
            ("gpt-5.6-terra", "GPT-5.6 Terra"),
            ("gpt-5.6-sol", "GPT-5.6 Sol"),
        ]),
        new("mistral", "Mistral", [
            ("mistral-small-latest", "Small 4 — gratuit"),
            ("mistral-medium-latest", "Medium 3.5"),
            ("mistral-large-latest", "Large 3"),
        ]),
        new("gemini", "Gemini", [
            ("gemini-3.8-flash", "3.8 Flash"),
            ("gemini-3.5-flash-lite", "3.5 Flash Lite — économique"),
            ("gemini-3.1-pro-preview", "3.1 Pro (aperçu)"),
        ]),
    ];

    /// <summary>
    /// Returns null for a null, unknown or included-offer id; comparison is exact and
    /// case-sensitive.
    /// </summary>
    public static Provider? Find(string? id) =>
        All.FirstOrDefault(p => p.Id == id);

    /// <summary>
    /// Les fournisseurs qui savent transcrire la dictée : OpenAI (Whisper),
    /// Mistral (Voxtral) et Gemini.
    /// </summary>
    public static readonly string[] Transcribing = ["openai", "mistral", "gemini"];

    /// <summary>
    /// Never empty: an unknown or null provider falls back to the first entry's models, so callers
    /// get Claude's ids rather than nothing.
    /// </summary>
    public static string[] Models(string? provider) =>
        (Find(provider) ?? All[0]).Models.Select(m => m.Id).ToArray();
}
